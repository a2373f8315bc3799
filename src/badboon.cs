/*
 * Enemy that approaches x = 0 horizontally, moving each frame by speed plus backDX. Wake starts
 * the walk; within POUNCE of centre it pounces. While it pounces, InRange can mark it to die, and
 * HasGotMax reports a catch inside KILLZONE. A doomed enemy plays its hit eight Updates later and
 * then rises until the animator reaches the dead state. If it crosses x = 0 in its direction of
 * travel, it also becomes dead without a hit.
 */
using UnityEngine;

public class badboon : MonoBehaviour {

	public enum state { waiting, walkingIn, pouncing, goingToDie, buggeringOff, dead};

	/// <summary>
	/// Both are distances from x = 0.
	/// </summary>
	private const int KILLZONE = 150;
	private const int POUNCE = 378;

	private Animator anim;
	/// <summary>
	/// Compared against the animator's shortNameHash.
	/// </summary>
	private static int deadHash = Animator.StringToHash("dead");

	public float speed;

	public int backDX;
	private AudioSource[] sounds;
	private AudioSource enterSound;
	private AudioSource pounceSound;
	private AudioSource buggerOffSound;

	private bool paused;
	
	private state currentState = badboon.state.waiting;
	/// <summary>
	/// Counted in Updates, not seconds, and never reset.
	/// </summary>
	private int framesUntilHit = 8;

	// Use this for initialization
	void Start () {
		// Needs three AudioSources, in the order: enter, pounce, bugger-off.
		sounds = GetComponents<AudioSource>();
		enterSound = sounds[0];
		pounceSound = sounds[1];
		buggerOffSound = sounds[2];
		enterSound.volume = Settings.GetInstance().GetSoundVolume();
		pounceSound.volume = Settings.GetInstance().GetSoundVolume();
		buggerOffSound.volume = Settings.GetInstance().GetSoundVolume();
		anim = GetComponent<Animator>();
	}

	public void SetBackDX(int dx) {
		backDX = dx;
	}

	public void Pause() {
		paused = true;
		anim.enabled = false;
	}
	public void Resume() {
		paused = false;
		anim.enabled = true;
		enterSound.volume = Settings.GetInstance().GetSoundVolume();
		pounceSound.volume = Settings.GetInstance().GetSoundVolume();
		buggerOffSound.volume = Settings.GetInstance().GetSoundVolume();
	}


	public void Wake() {
		anim.enabled = true;
		GetComponent<SpriteRenderer>().enabled = true;
		enterSound.Play();
		currentState = badboon.state.walkingIn;
	}

	// Update is called once per frame
	void Update () {
		if (!paused) {
			if (currentState != badboon.state.waiting) {
				if (currentState != badboon.state.buggeringOff) {
					// The sign of the sum sets the direction.
					transform.position += Vector3.right * Time.deltaTime * (speed + backDX);
				} else {
					transform.position += Vector3.up * Time.deltaTime * 5f;
				}

				if (currentState == badboon.state.walkingIn) {
					// For example, an enemy at -400 keeps walking, while at -377 it pounces.
					if (Mathf.Abs (transform.position.x) < POUNCE) {
						anim.SetTrigger ("pounceTrigger");
						currentState = badboon.state.pouncing;
						pounceSound.Play ();
					}
				}

				if (currentState == badboon.state.goingToDie) {
					framesUntilHit--;
					if (framesUntilHit == 0) {
						anim.SetTrigger ("hitTrigger");
						currentState = badboon.state.buggeringOff;
						buggerOffSound.Play ();
						// With speed at 0, the crossing checks below no longer apply.
						speed = 0f;
					}

				}

				if (currentState == badboon.state.buggeringOff) {
					// Pause then stops all further Update work.
					if (anim.GetCurrentAnimatorStateInfo (0).shortNameHash == badboon.deadHash) {
						GetComponent<SpriteRenderer> ().enabled = false;
						currentState = badboon.state.dead;
						Pause ();
					}
				}

				// Only speed, not backDX, decides which crossing counts.
				if (speed < 0f) {
					if (transform.position.x < 0f) {
						GetComponent<SpriteRenderer> ().enabled = false;
						currentState = badboon.state.dead;
					}
				}

				if (speed > 0f) {
					if (transform.position.x > 0f) {
						GetComponent<SpriteRenderer> ().enabled = false;
						currentState = badboon.state.dead;
					}
				}
			}
		}
	}

	/// <summary>
	/// Succeeds at most once, because it moves the state out of pouncing; the enemy must be on the
	/// side Maxx faces.
	/// </summary>
	public bool InRange(bool maxxFacingRight) {
		if (maxxFacingRight) {
			if (transform.position.x > 0f) {
				if (currentState == badboon.state.pouncing) {
					currentState = badboon.state.goingToDie;
					return true;
				}
			}
		}
		else {
			if (transform.position.x < 0f) {
				if (currentState == badboon.state.pouncing) {
					currentState = badboon.state.goingToDie;
					return true;
				}
			}
		}
		return false;
	}

	public bool HasGotMax() {
		// While pouncing, x = -120 returns true; once goingToDie, it returns false.
		return(currentState ==badboon.state.pouncing && Mathf.Abs(transform.position.x)<KILLZONE);
	}

	public bool IsDead() {
		return currentState == badboon.state.dead;
	}

	public int GetX() {
		// Truncates toward zero.
		return (int)transform.position.x;
	}
}
