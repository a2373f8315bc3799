/*
 * Slides a pause and settings menu down onto the screen and back off again, using per-frame height
 * tables. While the menu is at rest, it handles mouse presses on a resume button and on two volume
 * sliders. Nothing in this class enters comingIn, so showing the menu depends on SetState; Update
 * then goes comingIn to normal, and on resume goes goingOut to done. Start places each slider from
 * the volumes stored in Settings. Dragging a slider writes the new volume back to Settings, and
 * resuming saves it with Settings.write.
 */
using UnityEngine;

public class PauseAndSettingsMenuScript : MonoBehaviour {

	/// <summary>
	/// Index into menuInY or menuOutY; it goes back to 0 when an animation ends.
	/// </summary>
	private int animFrame;
	/// <summary>
	/// Starts false, so a button already held down when the menu reaches normal does not count as a
	/// press until it has been released once.
	/// </summary>
	private bool mouseWasUp;
	public enum State {comingIn, normal, goingOut, done};

	private AudioSource[] sounds;
	private AudioSource menuOnSound;
	private AudioSource menuOffSound;

	/// <summary>
	/// MoveMenu subtracts each entry from offsetY, so -1000 gives y 1400 and -80 gives 480;
	/// negative entries sit above the rest height. Update reads entries 1 to 20, and Start uses
	/// entry 0.
	/// </summary>
	private int[] menuInY = {-1000,-800,-600,-400,-200,0,-80,-120,-140,-150,-150,-140,-120,-80,0,-30,-40,-40,-30,0,0,0};
	/// <summary>
	/// Update reads entries 1 to 20; the last one leaves the menu at y 1460.
	/// </summary>
	private int[] menuOutY = {0,-10,-20,-40,-70,-110,-160,-220,-290,-370,-460,-560,-670,-790,-920,-1060,-1060,-1060,-1060,-1060,-1060};
	private int offsetY = 400;

	/// <summary>
	/// Starts done, so the menu does nothing until SetState is called.
	/// </summary>
	private State currentState = State.done;

	// Use this for initialization
	void Start () {

		// Needs at least two AudioSources on this object, in the order: open sound, then close
		// sound.
		sounds = GetComponents<AudioSource>();
		menuOnSound = sounds[0];
		menuOffSound = sounds[1];
		menuOnSound.volume= Settings.GetInstance().GetSoundVolume();
		menuOffSound.volume= Settings.GetInstance().GetSoundVolume();

		// Parks the menu 1000 units above its rest height.
		MoveMenu(menuInY[0]);

		GameObject fxCollider = GameObject.Find("FXColliderHolder");
		float sliderX = fxCollider.transform.position.x+fxCollider.GetComponent<BoxCollider2D>().offset.x;
		// Maps volume 0 to 1 across the collider width around its centre. For example, width 200
		// and volume 0.75 gives centre plus 50, and volume 0 gives the left edge.
		sliderX = sliderX+(fxCollider.GetComponent<BoxCollider2D>().size.x*(Settings.GetInstance().GetSoundVolume()-0.5f));
		GameObject fxVolumeSliderSprite= GameObject.Find("FXVolumeSliderSprite");
		Vector3 fxVolSwitchVec = fxVolumeSliderSprite.transform.position;
		fxVolSwitchVec.x = sliderX;
		fxVolumeSliderSprite.transform.position = fxVolSwitchVec;
		
		GameObject musicCollider = GameObject.Find("MusicColliderHolder");
		sliderX = musicCollider.transform.position.x + musicCollider.GetComponent<BoxCollider2D>().offset.x;
		sliderX = sliderX+(musicCollider.GetComponent<BoxCollider2D>().size.x*(Settings.GetInstance().GetMusicVolume()-0.5f));
		GameObject musicVolumeSliderSprite= GameObject.Find("MusicVolumeSliderSprite");
		Vector3 musicVolSwitchVec = musicVolumeSliderSprite.transform.position;
		musicVolSwitchVec.x = sliderX;
		musicVolumeSliderSprite.transform.position = musicVolSwitchVec;
	}

	public State GetState() {
		return currentState;
	}

	public void SetState(State s) {
		currentState = s;
	}

	// Update is called once per frame
	void Update () {
		switch(currentState) {
		case State.comingIn:
			if(animFrame==0) {
				menuOnSound.Play();
			}
			animFrame++;
			// animFrame is incremented before it is read, so the entries used are 1 to 20, one per
			// Update rather than per unit of time.
			MoveMenu(menuInY[animFrame]);
			if(animFrame==20) {
				currentState = State.normal;
				animFrame = 0;
			}
			break;

		case State.goingOut:
			animFrame++;
			MoveMenu(menuOutY[animFrame]);
			if(animFrame==20) {
				currentState = State.done;
				animFrame = 0;
			}
			break;

		case State.normal:
			// True on every held frame, so the sliders follow a drag while resume reacts only to
			// the first frame of a press.
			if(Input.GetMouseButton(0))	{
				Vector3 mousePos = Input.mousePosition;
				Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
				Vector2 pos = new Vector2(worldPos.x, worldPos.y);

				if(mouseWasUp) {
					mouseWasUp = false;

					// Only one collider is returned, so where colliders overlap just one of them
					// can match.
					Collider2D col = Physics2D.OverlapPoint(pos);

					GameObject resumeButtonObject = GameObject.Find("ResumeButtonObject");
					Collider2D resumeButtonCol = resumeButtonObject.GetComponent<Collider2D>();
					if(resumeButtonCol == col) {
						Debug.Log ("Hit the resume collider");
						currentState = State.goingOut;
						// Saves before the volumes are refreshed, so the close sound already plays
						// at the newly chosen level.
						Settings.GetInstance().write();
						menuOnSound.volume= Settings.GetInstance().GetSoundVolume();
						menuOffSound.volume= Settings.GetInstance().GetSoundVolume();
						menuOffSound.Play();
					}
					
				}
				
				// Runs on every held frame, including the press frame itself.
				GameObject fxCollider = GameObject.Find("FXColliderHolder");
				Collider2D fxCol = fxCollider.GetComponent<Collider2D>();
				if(fxCol == Physics2D.OverlapPoint(pos)){
					GameObject fxVolumeSliderSprite= GameObject.Find("FXVolumeSliderSprite");
					Vector3 fxVolSwitchVec = fxVolumeSliderSprite.transform.position;
					Debug.Log("In FXCollider Banana X: "+fxVolSwitchVec.x.ToString());
					fxVolSwitchVec.x = pos.x;
					fxVolumeSliderSprite.transform.position = fxVolSwitchVec;
					float fxVol = pos.x-(fxCollider.transform.position.x+fxCollider.GetComponent<BoxCollider2D>().offset.x);
					// Inverse of the mapping in Start. For example, a point 50 right of centre on
					// a width of 200 gives 0.75.
					fxVol = fxVol/fxCollider.GetComponent<BoxCollider2D>().size.x+0.5f;
					Debug.Log("In FX Collider Pos: "+fxVol);
					// Stored as a truncated whole percent.
					Settings.GetInstance().SetsoundVolume(fxVol);
				}
				
				GameObject musicCollider = GameObject.Find("MusicColliderHolder");
				Collider2D musicCol = musicCollider.GetComponent<Collider2D>();
				if(musicCol == Physics2D.OverlapPoint(pos)){
					GameObject musicVolumeSliderSprite= GameObject.Find("MusicVolumeSliderSprite");
					Vector3 musicVolSwitchVec = musicVolumeSliderSprite.transform.position;
					Debug.Log("In FXCollider Banana X: "+musicVolSwitchVec.x.ToString());
					musicVolSwitchVec.x = pos.x;
					musicVolumeSliderSprite.transform.position = musicVolSwitchVec;
					float musicVol = pos.x-(musicCollider.transform.position.x+musicCollider.GetComponent<BoxCollider2D>().offset.x);
					musicVol = musicVol/musicCollider.GetComponent<BoxCollider2D>().size.x+0.5f;
					Debug.Log("In MUSIC Collider Pos: "+musicVol);
					Settings.GetInstance().SetMusicVolume(musicVol);
				}
			}
			else {
				mouseWasUp = true;
			}
			break;

		case State.done:
			break;
		}// switch state
	}

	/// <summary>
	/// Changes only y; x and z are kept.
	/// </summary>
	void MoveMenu(int y) {
		Vector3 menuPos = transform.position;
		menuPos.y = offsetY-y;
		transform.position = menuPos;
	}
}
