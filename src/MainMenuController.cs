/*
 * Runs the title menu as a per-frame state machine. Start sets sound volumes, picks which title
 * and hard-mode sprites are visible and stores the menu's rest height. Update then drops the menu
 * in, waits for clicks, and slides the menu or the services panel in and out by stepping animFrame
 * through two shared offset tables. A click counts only on the frame the left button goes down
 * after a frame with it up, and a button is hit when its Collider2D equals the collider found at
 * the clicked world point. Starting play hides the menu, switches ControllerScript to Playing and
 * destroys this component.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	/// <summary>
	/// Starts false, so a button already held when the menu appears is ignored until it is
	/// released; each click branch clears it, and only a frame without the button sets it again.
	/// </summary>
	private bool mouseWasUp;
	public GameObject Menu;
	public GameObject ServicesMenuSprite, CreditsSprite;
	private AudioSource[] sounds;
	private AudioSource menuOnSound, menuOffSound;

	/// <summary>
	/// animFrame indexes the offset tables and is reset to 0 whenever an animation finishes; the
	/// two offsets are rest heights that the table values are measured from.
	/// </summary>
	private int animFrame, offsetY, servicesOffsetY;

	/// <summary>
	/// Read only at indices 0 to 19: index 0 puts the panel 1000 units above rest, it reaches rest
	/// at index 5, then bounces up 150 and then 40 units before settling at 0 on index 19.
	/// </summary>
	int[] menuInY = { -1000,-800,-600,-400,-200,0,-80,-120,-140,-150,-150,-140,-120,-80,0,-30,-40,-40,-30,0,0,0 };
	/// <summary>
	/// Exit offsets for indices 0 to 19: the panel rises slowly, then faster, reaches 1060 units
	/// above rest at index 15 and holds there.
	/// </summary>
	int[] menuOutY = { 0,-10,-20,-40,-70,-110,-160,-220,-290,-370,-460,-560,-670,-790,-920,-1060,-1060,-1060,-1060,-1060,-1060 };

	/// <summary>
	/// comingIn is the default value, so the menu animates in from the first Update; every state
	/// except Normal has its own case, so Normal runs in the default branch.
	/// </summary>
	private enum myState {
		comingIn,
		Normal,
		GoingOut,
		ServicesComingIn,
		Services,
		ServicesGoingOut,
		CreditsOpening,
		Credits
	};
	private myState state;

	public void Setup(GameObject mm,GameObject sm, GameObject cs){
		Menu = mm;
		ServicesMenuSprite = sm;
		CreditsSprite = cs;
	}

	// Use this for initialization
	void Start () {
		// Menu needs at least two AudioSources: the first plays when a panel opens, the second on
		// exits and credits.
		sounds = Menu.GetComponents<AudioSource>();
		menuOnSound = sounds[0];
		menuOffSound = sounds[1];

		menuOnSound.volume = Settings.GetInstance().GetSoundVolume();
		menuOffSound.volume = Settings.GetInstance().GetSoundVolume();

		Menu.SetActive(true);
		offsetY = Settings.GetInstance().GetMenuY();
		servicesOffsetY = offsetY;

		// Only one of the game-over and title sprites is enabled; on game over the letitbegin
		// achievement is also reported.
		if (Settings.GetInstance().ShouldShowGameOver())
		{
			GameObject BoardsAndAchievements = GameObject.Find("BoardsAndAchievementsHolder");
			BoardsAndAchievements.
				GetComponentInChildren<BoardsAndAchievements>().Achieve("letitbegin");
			GameObject o = GameObject.Find("gameovertext");
			o.GetComponentInChildren<SpriteRenderer>().enabled = true;
			o = GameObject.Find("maxxtext");
			o.GetComponentInChildren<SpriteRenderer>().enabled = false;
		}
		else
		{
			GameObject o = GameObject.Find("gameovertext");
			o.GetComponentInChildren<SpriteRenderer>().enabled = false;
			o = GameObject.Find("maxxtext");
			o.GetComponentInChildren<SpriteRenderer>().enabled = true;
		}

		// The click handler checks the unlock setting again, so the hard-mode collider alone does
		// not start hard mode.
		if (Settings.GetInstance().GetHardUnlocked())
		{
			GameObject o = GameObject.Find("HardModeSprite");
			o.GetComponentInChildren<SpriteRenderer>().enabled = true;
			o = GameObject.Find("HardModeLockedSprite");
			o.GetComponentInChildren<SpriteRenderer>().enabled = false;
		}
		else{
			GameObject o = GameObject.Find("HardModeSprite");
			o.GetComponentInChildren<SpriteRenderer>().enabled = false;
			o = GameObject.Find("HardModeLockedSprite");
			o.GetComponentInChildren<SpriteRenderer>().enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
		switch(state)
		{
		case myState.comingIn:
			// The sound plays on the first frame only; after 20 frames animFrame returns to 0 so
			// the next animation starts at the top of its table.
			if (animFrame==0)
				menuOnSound.Play();
			MoveMenu(menuInY[animFrame]);
			if (++animFrame==20)
			{
				state = myState.Normal;
				animFrame = 0;
			}
			break;
		case myState.GoingOut:
			MoveMenu(menuOutY[animFrame]);
			if (++animFrame==20)
			{
				// Destroy removes only this component, so the menu state machine stops once play
				// begins.
				Menu.SetActive(false);
				GameObject ControllerScriptHolder = GameObject.Find("ControllerScriptHolder");
				ControllerScriptHolder.
					GetComponentInChildren<ControllerScript>().SetState(ControllerScript.GameState.Playing);
				Destroy(this);
			}
			break;

		case myState.ServicesComingIn:
			MoveServicesMenu(menuInY[animFrame]);
			if (++animFrame==20)
			{
				state = myState.Services;
				animFrame = 0;
			}
			break;

		case myState.ServicesGoingOut:
			MoveServicesMenu(menuOutY[animFrame]);
			if (++animFrame==20)
			{
				state = myState.Normal;
				animFrame = 0;
				ServicesMenuSprite.SetActive(false);
			}
			break;

		case myState.Credits:
			if (Input.GetMouseButton(0))
			{
				if (mouseWasUp)
				{
					mouseWasUp = false;

					Vector3 p = Input.mousePosition;
					Vector3 p2 = Camera.main.ScreenToWorldPoint(p);
					// have to manually convert the vector3 to a vector 2 
					// because screentoworldpoint would need 3d information 
					// (camera distance from object) for 3d conversion
					
					Vector2 point = new Vector2(p2.x, p2.y);
					
					GameObject o = GameObject.Find("LeaveCreditsColliderHolder");
						if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
						{
							menuOffSound.Play();
							state = myState.Normal;
							CreditsSprite.SetActive(false);
							// Frees the texture and sprite and clears the sprite, so that credits are
							// rebuilt from the resource the next time they open.
							Sprite old = CreditsSprite.GetComponent<SpriteRenderer>().sprite;
							Destroy(old.texture);
							Destroy(old);
							CreditsSprite.GetComponent<SpriteRenderer>().sprite = null;
						}
				}
			}
			else
			{
				mouseWasUp = true;
			}
			break;

		case myState.Services:
			if (Input.GetMouseButton(0))
			{
				if (mouseWasUp)
				{
					mouseWasUp = false;
					// Starts true, so a click that hits none of the three service buttons closes
					// the panel.
					bool quitService=true;
					Vector3 p = Input.mousePosition;
					Vector3 p2 = Camera.main.ScreenToWorldPoint(p);
					// have to manually convert the vector3 to a vector 2 
					// because screentoworldpoint would need 3d information 
					// (camera distance from object) for 3d conversion
					
					Vector2 point = new Vector2(p2.x, p2.y);
					
					GameObject o = GameObject.Find("LeaderboardNormalSprite");
					if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
					{
						quitService = false;
						GameObject BoardsAndAchievements = GameObject.Find("BoardsAndAchievementsHolder");
						BoardsAndAchievements.
							GetComponentInChildren<BoardsAndAchievements>().ShowNormalHiScores();
					}
					
					o = GameObject.Find("LeaderboardHardSprite");
					if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
					{
						quitService = false;
						GameObject BoardsAndAchievements = GameObject.Find("BoardsAndAchievementsHolder");
						BoardsAndAchievements.
							GetComponentInChildren<BoardsAndAchievements>().ShowHardHiScores();
					}
					
					o = GameObject.Find("AchievementsSprite");
					if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
					{
						quitService = false;
						GameObject BoardsAndAchievements = GameObject.Find("BoardsAndAchievementsHolder");
						BoardsAndAchievements.
							GetComponentInChildren<BoardsAndAchievements>().ShowAchievements();
					}
										
					if (quitService)
					{
						animFrame = 0;
						state = myState.ServicesGoingOut;
						menuOffSound.Play();
					}
				}
			}
			else
			{
				mouseWasUp = true;
			}
			break;
		
		case myState.CreditsOpening:
			// This state lasts one frame. LoadImage decodes the stored bytes and resizes the
			// texture to the image's own size, and the sprite uses one pixel per world unit with a
			// centred pivot.
			TextAsset bindata= Resources.Load ("credits", typeof(TextAsset)) as TextAsset; 
			Texture2D tex = new Texture2D (1920, 1080);
			tex.LoadImage(bindata.bytes);
			Rect rec = new Rect(0, 0, tex.width, tex.height);
			CreditsSprite.GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f), 1);
			CreditsSprite.SetActive(true);
			GameObject am = GameObject.Find("BoardsAndAchievementsHolder");
			am.GetComponentInChildren<BoardsAndAchievements>().Achieve("FameAtLast");
			// The click that opened credits left mouseWasUp false, so the button must be released
			// before a click can leave credits.
			state = myState.Credits;
			animFrame = 0;
			break;

		default:
			if (Input.GetMouseButton(0))
			{
				if (mouseWasUp)
				{
					mouseWasUp = false;
					Vector3 p = Input.mousePosition;
					Vector3 p2 = Camera.main.ScreenToWorldPoint(p);
					// have to manually convert the vector3 to a vector 2 
					// because screentoworldpoint would need 3d information 
					// (camera distance from object) for 3d conversion
					
					Vector2 point = new Vector2(p2.x, p2.y);
					
		
					GameObject o = GameObject.Find("PlayButtonSprite");
						if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
						{
							// animFrame is already 0 here, because every animation that ends in
							// Normal resets it, so the exit starts at index 0.
							Settings.GetInstance().SetHardChosen(false);
							state = myState.GoingOut;
							menuOffSound.Play();
						}
		
						o = GameObject.Find("HardModeSprite");
						if ((o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point)) 
							&& Settings.GetInstance().GetHardUnlocked())
						{
							Settings.GetInstance().SetHardChosen(true);
							state = myState.GoingOut;
							menuOffSound.Play();
						}
		
						o = GameObject.Find("ServicesButtonSprite");
						if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
						{
							ServicesMenuSprite.SetActive(true);
							state = myState.ServicesComingIn;
							animFrame = 0;
							menuOnSound.Play();
						}
						
						o = GameObject.Find("CreditsButtonSprite");
						if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
						{
							menuOffSound.Play();
							state = myState.CreditsOpening;
							animFrame = 0;
						}

						o = GameObject.Find("HelpButtonSprite");
						if (o.GetComponent<Collider2D>() == Physics2D.OverlapPoint(point))
						{
							// Switches to the IntroCards scene at once, with no exit animation or
							// sound.
							Application.LoadLevel("IntroCards");
						}

				}
			}
			else
			{
				mouseWasUp = true;
			}
			break;
		}
	}

	/// <summary>
	/// Only y changes: with offsetY 0 and y -1000 the menu sits at height 1000.
	/// </summary>
	void MoveMenu(int y)
	{
		Vector3 pos = Menu.transform.position;
		pos.y = offsetY-y;
		Menu.transform.position = pos;
	}
	/// <summary>
	/// Same as MoveMenu for the services panel; Start sets servicesOffsetY equal to offsetY.
	/// </summary>
	void MoveServicesMenu(int y)
	{
		Vector3 pos = ServicesMenuSprite.transform.position;
		pos.y = servicesOffsetY-y;
		ServicesMenuSprite.transform.position = pos;
	}
}
