/*
 * Animates the player character from sprite objects, one per pose or body part, each driven by a
 * MultiFrame whose frame is set every Update. Start spawns them all, and SetState hides every one,
 * then shows the ones for the new state, sets the background scroll speed and plays that state's
 * sound. Update steps the frame counters: legsFrame loops 0 to 29 while running, torsoFrame
 * follows it or runs a punch to its end, and turns step eight frames while the scroll speed
 * crosses over. Timed states return to running through SetState, and SetPositions sets the torso
 * height used for the running bob.
 */
using UnityEngine;
using System;
 
public class MaxxScript : MonoBehaviour {

	/// <summary>
	/// LastState is not a pose: passing it to SetState restores the most recent running direction.
	/// </summary>
	public enum state{ 
		RunningRight=0, RunningLeft, PunchingRight, PunchingLeft, 
		PunchingHitRight, PunchingHitLeft,
		BeatUp, TurningL2R, TurningR2L, Standing,
		LastState};
	
	int legsFrame, torsoFrame;
	backgroundscript back;
	bool paused;
	/// <summary>
	/// Indices used: 0 step, 1 punch, 2 turn, 3 to 5 random fight sounds in BeatUp, 6 KO, so this
	/// object needs at least seven AudioSources.
	/// </summary>
	AudioSource[] sounds;
	AudioSource stepSound, punchSound, turnSound,koSound;
	/// <summary>
	/// False while a punch owns torsoFrame; it becomes true again when legsFrame wraps to 0, and
	/// from then on torsoFrame copies legsFrame.
	/// </summary>
	bool torsoFrameMatched=true;
	/// <summary>
	/// fightSoundCountdown counts the frames left to play fight sounds in BeatUp; nextFightSound
	/// counts the frames until the next one.
	/// </summary>
	int fightSoundCountdown, nextFightSound;

	public GameObject torsoRunRightPrefab;
	public GameObject torsoPunchRightPrefab;
	public GameObject legsRunRightPrefab;
	public GameObject standingPrefab;
	public GameObject torsoRunLeftPrefab;
	public GameObject legsRunLeftPrefab;
	public GameObject left2RightPrefab;
	public GameObject right2LeftPrefab;
	public GameObject torsoPunchLeftPrefab;
	public GameObject torsoPunchRightHitPrefab;
	public GameObject torsoPunchLeftHitPrefab;
	public GameObject koPrefab;
	
	GameObject torsoRunRightInstance;
	MultiFrame torsoRunRightInstanceMF;
	GameObject legsRunRightInstance;
	MultiFrame legsRunRightInstanceMF;
	GameObject torsoPunchRightInstance;
	MultiFrame torsoPunchRightInstanceMF;
	GameObject standingInstance;
	MultiFrame standingInstanceMF;
	GameObject torsoRunLeftInstance;
	MultiFrame torsoRunLeftInstanceMF;
	GameObject legsRunLeftInstance;
	MultiFrame legsRunLeftInstanceMF;
	GameObject left2RightInstance;
	MultiFrame left2RightInstanceMF;
	GameObject right2LeftInstance;
	MultiFrame right2LeftInstanceMF;
	GameObject torsoPunchLeftInstance;
	MultiFrame torsoPunchLeftInstanceMF;
	GameObject torsoPunchRightHitInstance;
	MultiFrame torsoPunchRightHitInstanceMF;
	GameObject torsoPunchLeftHitInstance;
	MultiFrame torsoPunchLeftHitInstanceMF;
	GameObject koInstance;
	MultiFrame koInstanceMF;
		
	/// <summary>
	/// Recorded by SetState whenever it leaves RunningLeft or RunningRight.
	/// </summary>
	state lastState;
	/// <summary>
	/// Torso bob added to torsoY, indexed by legsFrame while running and by torsoFrame during
	/// punches: two 15-frame humps peaking at 17, one per step.
	/// </summary>
	int[] monkeyTopYRight=new int[] { 
	 0,3,7,10,13,15,16,17,17,16,15,13,10,7,3,
	 0,3,7,10,13,15,16,17,17,16,15,13,10,7,3,
	 3,3,3};

	/// <summary>
	/// Scroll deltas for the eight turn frames, falling by 90 from 270 to -360, which bridges
	/// running left (+360) to running right (-360); TurningR2L uses the negated values.
	/// </summary>
	int[] dxl2r=new int[]{ 270,180,90,0,-90,-180,-270,-360};

	int torsoY;
	state currentState=state.Standing;

	// Use this for initialization
	void Start () {
		sounds = GetComponents<AudioSource>();
		stepSound = sounds[0];
		punchSound = sounds[1];
		turnSound = sounds[2];
		// koSound gets its volume in PlayKOSound, each time it plays.
		koSound = sounds[6];
		
		// Each piece spawns at x 0 and this object's height; SetPositions gives the final layout.
		torsoRunRightInstance = Instantiate(torsoRunRightPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoRunRightInstanceMF = torsoRunRightInstance.GetComponentInChildren<MultiFrame>();
		legsRunRightInstance = Instantiate(legsRunRightPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		legsRunRightInstanceMF = legsRunRightInstance.GetComponentInChildren<MultiFrame>();
		torsoPunchRightInstance = Instantiate(torsoPunchRightPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoPunchRightInstanceMF = torsoPunchRightInstance.GetComponentInChildren<MultiFrame>();
		standingInstance = Instantiate(standingPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		standingInstanceMF = standingInstance.GetComponentInChildren<MultiFrame>();
		
		legsRunLeftInstance = Instantiate(legsRunLeftPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		legsRunLeftInstanceMF = legsRunLeftInstance.GetComponentInChildren<MultiFrame>();
		torsoRunLeftInstance = Instantiate(torsoRunLeftPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoRunLeftInstanceMF = torsoRunLeftInstance.GetComponentInChildren<MultiFrame>();
		left2RightInstance = Instantiate(left2RightPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		left2RightInstanceMF = left2RightInstance.GetComponentInChildren<MultiFrame>();
		right2LeftInstance = Instantiate(right2LeftPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		right2LeftInstanceMF = right2LeftInstance.GetComponentInChildren<MultiFrame>();
		torsoPunchLeftInstance = Instantiate(torsoPunchLeftPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoPunchLeftInstanceMF = torsoPunchLeftInstance.GetComponentInChildren<MultiFrame>();
		torsoPunchRightHitInstance = Instantiate(torsoPunchRightHitPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoPunchRightHitInstanceMF = torsoPunchRightHitInstance.GetComponentInChildren<MultiFrame>();
		torsoPunchLeftHitInstance = Instantiate(torsoPunchLeftHitPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		torsoPunchLeftHitInstanceMF = torsoPunchLeftHitInstance.GetComponentInChildren<MultiFrame>();
		koInstance = Instantiate(koPrefab, new Vector3(0,transform.position.y,0), Quaternion.identity) as GameObject;
		koInstanceMF = koInstance.GetComponentInChildren<MultiFrame>();
		// This runs before back is looked up below, which is why the Standing and BeatUp cases
		// test back before using it.
		SetState(state.Standing);

		stepSound.volume = Settings.GetInstance().GetSoundVolume();
		punchSound.volume = Settings.GetInstance().GetSoundVolume();
		turnSound.volume = Settings.GetInstance().GetSoundVolume();

		GameObject bbs = GameObject.Find("background script holder");
		back = bbs.GetComponentInChildren<backgroundscript>();
		back.SetDeltaX(0);
	}

	/// <summary>
	/// Legs and KO sit at this object's position, torso pieces 119 higher after truncation (y 10.7
	/// gives torsoY 129), and the standing and turn sprites 45 higher. Update uses torsoY as the
	/// base of the torso bob.
	/// </summary>
	public void SetPositions()
	{
		Vector3 pos = transform.position;
		legsRunRightInstance.transform.position = pos;
		legsRunLeftInstance.transform.position = pos;
		koInstance.transform.position = pos;
		torsoY = (int)pos.y+119;
		pos.y=torsoY;
		torsoRunRightInstance.transform.position = pos;
		torsoPunchRightInstance.transform.position = pos;
		torsoRunLeftInstance.transform.position = pos;
		torsoPunchLeftInstance.transform.position = pos;
		torsoPunchRightHitInstance.transform.position = pos;
		torsoPunchLeftHitInstance.transform.position = pos;
		pos.y = transform.position.y + 45;
		standingInstance.transform.position = pos;
		left2RightInstance.transform.position = pos;
		right2LeftInstance.transform.position = pos;
	}
	public void StartMusic()
	{
		back.StartMusic();
	}
	public void StopMusic()
	{
		back.StopMusic();
	}

	public void PlayKOSound()
	{
		koSound.volume = Settings.GetInstance().GetSoundVolume();
		koSound.Play();
	}

	public void Pause()
	{
		paused = true;
		back.Pause();
	}
	
	/// <summary>
	/// Volumes are re-read from settings for step, punch and turn; fight and KO sounds read the
	/// setting when they play.
	/// </summary>
	public void Resume()
	{
		paused = false;
		back.Resume();
		stepSound.volume = Settings.GetInstance().GetSoundVolume();
		punchSound.volume = Settings.GetInstance().GetSoundVolume();
		turnSound.volume = Settings.GetInstance().GetSoundVolume();		
	}

	public state GetState()
	{
		return currentState;
	}
	/// <summary>
	/// True only while running in either direction; CanTakeInput tests the same condition.
	/// </summary>
	public bool CanPunch()
	{
		return (currentState == state.RunningLeft || 
		        currentState == state.RunningRight ) ? true : false;
	}

	/// <summary>
	/// LastState is resolved before the current state is recorded: leaving RunningLeft for BeatUp
	/// and later asking for LastState gives RunningLeft. All pieces are hidden first, so only the
	/// new state's pieces stay visible.
	/// </summary>
	public void SetState(state s)
	{
		if (s==state.LastState)
			s = lastState;
		if (currentState == state.RunningLeft || currentState == state.RunningRight)
			lastState = currentState;
		currentState = s;
		
		legsRunRightInstance.SetActive(false);
		torsoRunRightInstance.SetActive(false);
		standingInstance.SetActive(false);
		torsoPunchRightInstance.SetActive(false);
		legsRunLeftInstance.SetActive(false);
		torsoRunLeftInstance.SetActive(false);
		left2RightInstance.SetActive(false);
		right2LeftInstance.SetActive(false);
		torsoPunchLeftInstance.SetActive(false);
		torsoPunchRightHitInstance.SetActive(false);
		torsoPunchLeftHitInstance.SetActive(false);
		koInstance.SetActive(false);

		switch (currentState)
		{			
		case state.RunningRight:
			// Running right scrolls the background by -360 and running left by +360.
			back.SetDeltaX(-360);
			legsRunRightInstance.SetActive(true);
			torsoRunRightInstance.SetActive(true);
			break;
		case state.RunningLeft:
			back.SetDeltaX(360);
			torsoRunLeftInstance.SetActive(true);
			legsRunLeftInstance.SetActive(true);
			break;
		case state.Standing:
			if (back)
				back.SetDeltaX(0);
			standingInstance.SetActive(true);
			break;

		case state.PunchingRight:
			// Punches restart the torso at frame 0 and unsync it from the legs, while legsFrame
			// keeps counting.
			torsoFrame=0;
			torsoFrameMatched=false;
			legsRunRightInstance.SetActive(true);
			torsoPunchRightInstance.SetActive(true);
			punchSound.Play();
			break;
		case state.PunchingLeft:
			torsoFrame=0;
			torsoFrameMatched=false;
			legsRunLeftInstance.SetActive(true);
			torsoPunchLeftInstance.SetActive(true);
			punchSound.Play();
			break;		
		case state.PunchingHitRight:
			torsoFrame=0;
			torsoFrameMatched=false;
			legsRunRightInstance.SetActive(true);
			torsoPunchRightHitInstance.SetActive(true);
			punchSound.Play();
			break;
		case state.PunchingHitLeft:
			torsoFrame=0;
			torsoFrameMatched=false;
			legsRunLeftInstance.SetActive(true);
			torsoPunchLeftHitInstance.SetActive(true);
			punchSound.Play();
			break;
		
		case state.TurningL2R:
			left2RightInstance.SetActive(true);
			// Turns own legsFrame: it restarts at 0, and the shared increment in Update skips
			// turning states.
			legsFrame=0;
			turnSound.Play();
			break;
			
		case state.TurningR2L:
			right2LeftInstance.SetActive(true);
			legsFrame=0;
			turnSound.Play();
			break;
		
		case state.BeatUp:
			if (back)
				back.SetDeltaX(0);
			koInstance.SetActive(true);
			// 90 frames of fight sounds; nextFightSound 0 makes the first one play on the next
			// Update.
			fightSoundCountdown = 90;
			nextFightSound = 0;
			break;
		
		default:
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		// Pausing stops the per-state work below; the legsFrame step after this block sits outside
		// the check.
		if (!paused)
		{
			Vector3 pos = transform.position;
			switch (currentState)
			{
			case state.RunningRight:
				legsRunRightInstanceMF.SetFrame(legsFrame);
				torsoRunRightInstanceMF.SetFrame(torsoFrame);	
				// Bob follows the legs: legsFrame 7 lifts the torso 17 above torsoY. Steps sound
				// at frames 0 and 16 with pitches 0.9 and 1.
				pos.y= torsoY + monkeyTopYRight[legsFrame];
				torsoRunRightInstance.transform.position = pos;
				if (legsFrame==0)
				{
					stepSound.pitch = 0.9f;
					stepSound.Play ();
				}
				if (legsFrame==16)
				{
					stepSound.pitch = 1f;				
					stepSound.Play ();	
				}
				break;
			case state.RunningLeft:
				legsRunLeftInstanceMF.SetFrame(legsFrame);
				torsoRunLeftInstanceMF.SetFrame(torsoFrame);
				pos.y= torsoY + monkeyTopYRight[legsFrame];
				torsoRunLeftInstance.transform.position = pos;				
				if (legsFrame==0)
				{
					stepSound.pitch = 0.9f;
					stepSound.Play ();
				}
				if (legsFrame==16)
				{
					stepSound.pitch = 1f;				
					stepSound.Play ();	
				}
				break;

			case state.PunchingRight:
				legsRunRightInstanceMF.SetFrame(legsFrame);
				pos.y= torsoY + monkeyTopYRight[torsoFrame];
				torsoPunchRightInstance.transform.position = pos;
				torsoPunchRightInstanceMF.SetFrame(torsoFrame);
		
				// Ten punch frames (0 to 9), then running resumes in the same direction;
				// torsoFrame stays 0 until legsFrame next wraps.
				if (++torsoFrame>9)
				{
					torsoFrame=0;
					torsoFrameMatched=false;
					SetState(state.RunningRight);
				}
				break;
			case state.PunchingLeft:
				legsRunLeftInstanceMF.SetFrame(legsFrame);
				pos.y= torsoY + monkeyTopYRight[torsoFrame];
				torsoPunchLeftInstance.transform.position = pos;
				torsoPunchLeftInstanceMF.SetFrame(torsoFrame);
				
				if (++torsoFrame>9)
				{
					torsoFrame=0;
					torsoFrameMatched=false;
					SetState(state.RunningLeft);
				}
				break;
			
			case state.PunchingHitRight:
				legsRunRightInstanceMF.SetFrame(legsFrame);
				pos.y= torsoY + monkeyTopYRight[torsoFrame];
				torsoPunchRightHitInstance.transform.position = pos;
				torsoPunchRightHitInstanceMF.SetFrame(torsoFrame);
				
				// This punch runs 16 frames (0 to 15); the other punches run 10.
				if (++torsoFrame>15)
				{
					torsoFrame=0;
					torsoFrameMatched=false;
					SetState(state.RunningRight);
				}
				break;
			case state.PunchingHitLeft:
				legsRunLeftInstanceMF.SetFrame(legsFrame);
				pos.y= torsoY + monkeyTopYRight[torsoFrame];
				torsoPunchLeftHitInstance.transform.position = pos;
				torsoPunchLeftHitInstanceMF.SetFrame(torsoFrame);
				
				if (++torsoFrame>9)
				{
					torsoFrame=0;
					torsoFrameMatched=false;
					SetState(state.RunningLeft);
				}
				break;

			case state.TurningL2R:
				left2RightInstanceMF.SetFrame(legsFrame);
				// Frame 0 gives 270 and frame 7 gives -360, the speed RunningRight sets next.
				back.SetDeltaX(dxl2r[legsFrame]);
				if (++legsFrame>7)
				{
					legsFrame=0;
					SetState(state.RunningRight);
				}
				break;
			case state.TurningR2L:
				right2LeftInstanceMF.SetFrame(legsFrame);
				back.SetDeltaX(-dxl2r[legsFrame]);
				if (++legsFrame>7)
				{
					legsFrame=0;
					SetState(state.RunningLeft);
				}
				break;
			
			case state.Standing:
				break;

			case state.BeatUp:
				// Post-decrement: the body runs while the count was above 0, so 90 frames after
				// SetState(BeatUp).
				if (fightSoundCountdown-->0)
				{
					if (nextFightSound--<=0)
					{
						// Integer Random.Range excludes the max: gaps of 10 to 14 frames and sound
						// index 3 to 5. Index 5 is rerolled once, so it comes up with chance 1/9,
						// against 4/9 each for 3 and 4.
						nextFightSound = UnityEngine.Random.Range(10,15);
						int next = UnityEngine.Random.Range(3,6);
						if (next==5)
							next = UnityEngine.Random.Range(3,6);
						// Pitch and volume factor each fall between 0.75 and 1.25; the volume is
						// also scaled by the sound setting.
						sounds[next].pitch = (float)(0.75+ UnityEngine.Random.value/2);		
						sounds[next].volume = (float)(0.75+ UnityEngine.Random.value/2)*Settings.GetInstance().GetSoundVolume();
						sounds[next].Play();
					}
				}
				break;
				
			default:
				break;
			}
		}
		// Turning states advance legsFrame in their own case, so the shared 30-frame loop skips
		// them.
		if (currentState != state.TurningL2R && currentState != state.TurningR2L)
		{
			if (++legsFrame>=30)
				legsFrame=0;
		}
		// After a punch, torsoFrame holds 0 until legsFrame wraps to 0, then copies legsFrame
		// every frame.
		if (currentState==state.RunningLeft||currentState==state.RunningRight)
		{
			if (legsFrame==0)
				torsoFrameMatched = true;
			if (torsoFrameMatched)
				torsoFrame = legsFrame;
		}
	}

	public bool CanTakeInput()
	{
		return (currentState == state.RunningLeft || currentState == state.RunningRight)?true:false;
	}

	public void TurnLeft()
	{
		SetState(state.TurningR2L);
	}
	public void Turnright()
	{
		SetState(state.TurningL2R);
	}

	/// <summary>
	/// Direction comes from the current state: only RunningLeft gives a left punch, and every other
	/// state gives a right one.
	/// </summary>
	public void Punch(bool hit)
	{
		if (currentState == state.RunningLeft)
		{
			if (hit)
				SetState(state.PunchingHitLeft);
			else
				SetState(state.PunchingLeft);
		}
		else
		{
			if (hit)
				SetState(state.PunchingHitRight);
			else
				SetState(state.PunchingRight);
		}
	}

	public bool GoingLeft()
	{
		return (currentState==state.RunningLeft)?true:false;
	}

}
