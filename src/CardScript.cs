/*
 * Plays a five-card intro: each card image is read from a Resources text asset into the sprite of
 * the object named card. Update advances on a click or a frame timer, then shows LoadingText and
 * loads the Maxxmanic scene.
 */
using UnityEngine;

public class CardScript : MonoBehaviour {

	enum state{card1, card2, card3, card4, card5, closing};
	state myState;
	bool mouseWasUp = false;
	/// <summary>
	/// Starting at 60 means the first card advances after 120 frames with no press, and later cards
	/// after 180.
	/// </summary>
	int cardDelay = 60;

	void Start () {
    	Settings.GetInstance();
		GameObject card;
    	card = GameObject.Find("card");
        card.GetComponentInChildren<SpriteRenderer>().enabled = true;
		LoadCard("card1");
	}

    void LoadCard(string name)
    {
        //load texture
        TextAsset textAsset = (TextAsset)Resources.Load(name, typeof(TextAsset));
        // LoadImage replaces this 1920x1080 size with the decoded image's own size. The sprite
        // covers the whole texture, with a centred pivot and 100 pixels per unit.
        Texture2D texture = new Texture2D(1920, 1080);
        texture.LoadImage(textAsset.bytes);
        //create sprite
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        GameObject cardGO;
        cardGO = GameObject.Find("card");
        cardGO.GetComponentInChildren<SpriteRenderer>().enabled = false;
        cardGO.GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, rect,
                               new Vector2(0.5f, 0.5f), 100.0f);
        cardGO.GetComponentInChildren<SpriteRenderer>().enabled = true;
    }

	// Update is called once per frame
	void Update () {
		// While the button is held, || skips ++cardDelay, so the timer only counts frames with no
		// press. A press or a timeout resets it to 0.
		if ((Input.GetMouseButton(0)) || (++cardDelay == 180)) {
			cardDelay = 0;
			// A press on the very first frame is ignored, because mouseWasUp starts false.
			if (mouseWasUp){
				mouseWasUp = false;
				switch (myState){
				case state.card1:
					LoadCard("Card2");
					myState++;
					break;
				case state.card2:
					LoadCard("Card3");
					myState++;
					break;
				case state.card3:
					LoadCard("Card4");
					myState++;
					break;
				case state.card4:
					LoadCard("Card5");
					myState++;
					break;
				case state.card5:
					GameObject cardGO;
					cardGO = GameObject.Find("card");
			        cardGO.GetComponentInChildren<SpriteRenderer>().enabled = false;
					myState++;
					cardGO = GameObject.Find("LoadingText");
					cardGO.GetComponentInChildren<UnityEngine.UI.Text>().enabled = true;
					Application.LoadLevel("Maxxmanic");
					break;
				default:
					break;
				}
			
			}
		}else{
			//mouseWasUp will be set to true just one frame after the mouse is released
			//this helps prevent immediate skipping of the next card
			//if you hold the button down
			mouseWasUp = true;
		}
	}
}
