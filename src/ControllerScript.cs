/*
 * Drives the top-level game flow. SetState only records a requested state, and Update applies it
 * by adding a GameController for Playing or a MainMenuController for GameOver, each set up with
 * objects assigned in the inspector. Start lays out positions that depend on screen height, then
 * requests GameOver.
 */
using UnityEngine;
 
public class ControllerScript : MonoBehaviour {

	public enum GameState {Dummy = 0, Loading = 1, GameOver = 2, Playing = 3, Settings = 4, AboutUs = 5}

	public GameObject MainMenu;
	public GameObject Chip;
	public GameObject ServicesMenuSprite;
	public GameObject CreditsSprite;
	public GameObject PauseMenuSprite;

	/// <summary>
	/// currentState starts at Dummy, the enum's zero value. The GameOver request made in Start
	/// therefore differs from it and is applied on the first Update, after Settings has been read.
	/// </summary>
	GameState currentState;
	GameState newState;

	// Use this for initialization
	void Start () {
		SetVerticalPositions();
		SetState(GameState.GameOver);
        Settings.GetInstance().read();
	}

	public void SetState(GameState state)
	{
		newState = state;
	}

	// Update is called once per frame
	void Update () {
		if (newState != currentState)
		{
            Debug.Log("Changing state");
			switch (newState)
			{
			case GameState.Playing:
				Settings.GetInstance().SetShowGameOver(true);
				Settings.GetInstance().LoadAdIfNeeded();
            	transform.gameObject.AddComponent<GameController>().Setup(Chip, PauseMenuSprite);
				break;
			case GameState.GameOver:
				Settings.GetInstance().ShowAdIfTime();
            	transform.gameObject.AddComponent<MainMenuController>().Setup(MainMenu, ServicesMenuSprite, CreditsSprite);
				break;
			default:
				break;
			}
			// Other states are only recorded. Each Playing or GameOver that is applied adds a new
			// component, and nothing in this class removes earlier ones.
			currentState = newState;
		}
	}

	void SetVerticalPositions()
	{
		// Example: at 1920x1080, T = -1024/1920*1080 = -576. That gives btnback y -446, backlayer1
		// y 36, pausebutton y 415 and a menu Y of 344.
		float T = (-1024.0f / Screen.width) * Screen.height;
		SetY("btnback", T + 130);
		SetY("backlayer1", -T - 540);
		SetY("pausebutton", -T - 161);
		SetY("btnback", T + 130);
		SetY("finalScore", T + 100);
		Settings.GetInstance().SetMenuY((int)T + 920);
		SetY("score", -T - 24);
		SetY("MaxxHolder", T + 420);
		//Set up the Maxxes too using the new T value for the height
        GameObject MaxxHolder = GameObject.Find("MaxxHolder");
        MaxxHolder.GetComponentInChildren<MaxxScript>().SetPositions();
		Settings.GetInstance().SetBadboonY((int)T + 470);
		Vector3 vec = Chip.transform.position;
		vec.y = T + 400;
		Chip.transform.position = vec;
		MaxxHolder = GameObject.Find("LeftButton");
        vec = MaxxHolder.transform.position;
        vec.z = 1;
        MaxxHolder.transform.position = vec;
		MaxxHolder = GameObject.Find("RightButton");
        vec = MaxxHolder.transform.position;
        vec.z = 1;
        MaxxHolder.transform.position = vec;
	}
	/// <summary>
	/// A name that finds no object is skipped. The MaxxHolder and button lookups above have no such
	/// check and assume their objects exist.
	/// </summary>
	void SetY(string s, float y)
	{
		GameObject go = GameObject.Find(s);
		if (go)
		{
			Vector3 vec = go.transform.position;
			vec.y = y;
			go.transform.position = vec;
		}
	}
}
