/*
 * Runs one round of a lane-based punching game as a small state machine that Unity's per-frame
 * Update drives. Start wires up the buttons, score text, music and a badboons component, then
 * NewWave picks a difficulty and enemy count and slides the Chip board across the screen. Once the
 * board leaves, play begins: enemies spawn on a timer, and taps on the left or right side make
 * Maxx punch or turn. When any enemy reaches Maxx, StartFight shows the final score, and
 * UpdateFight scrolls a KO sprite before saving, granting achievements and handing off to the game
 * over menu. Start reaches Chip through NewWave, so Setup has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Phases that Update dispatches on: Chip while the wave board slides across, Playing for
    /// normal play, Fight after an enemy has reached Maxx, and Paused while the pause menu is open.
    /// </summary>
    private enum state {

        Chip,

        Playing,
        Fight,
        GameOver,
        Paused

    };

    /// <summary>
    /// p must hold a PauseAndSettingsMenuScript on itself or a child, and c is the board object
    /// that InitializeChip moves and shows at the start of each wave.
    /// </summary>
    public void Setup ( GameObject c , GameObject p ) {
        PauseMenuSprite = p;
        PauseMenuScript = p.GetComponentInChildren<PauseAndSettingsMenuScript> ();
        Chip = c;
    }



	// Use this for initialization
	void Start () {
        // The pause button is shown at the start of each game, and StartFight hides it again, so
        // the game cannot be paused during the fight.
        GameObject.Find ( "pausebutton" ).GetComponent<SpriteRenderer> ().enabled = true;
        this.gameObject.SetActive ( true );

        // The enemy list is added at runtime to this same object and initialised before NewWave
        // asks it to pre-spawn anything.
        badboonList = this.gameObject.AddComponent<badboons> ();
        badboonList.Init ();

        // Hard mode is read once here and stays fixed for the whole game. It drives wave
        // difficulty, the achievement below and which final score is shown.
        hardMode = Settings.GetInstance ().GetHardChosen ();

        var bandA = GameObject.Find ( "BoardsAndAchievementsHolder" );
        if (hardMode) {
            bandA.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "Imgonnaregretthis" );
        }

        //get control buttons
        var button = GameObject.Find ( "LeftButton" );
        leftButtonAnimator = button.GetComponent<Animator>();
        var buttonPos = button.transform.position;
        // Start puts both control buttons at z -1 and StartFight moves them to +1, so together
        // these two steps decide how the buttons layer against the fight sprites.
        buttonPos.z = -1.0f;
        button.transform.position = buttonPos;
        button = GameObject.Find ( "RightButton" );
        rightButtonAnimator = button.GetComponent<Animator>();
        buttonPos = button.transform.position;
        buttonPos.z = -1.0f;
        button.transform.position = buttonPos;


        button = GameObject.Find ( "finalScore" );
        // Both final score canvases stay hidden until StartFight fills them in.
        button.GetComponent<Canvas> ().enabled = false;
        button = GameObject.Find ( "finalScoreShadow" );
        button.GetComponent<Canvas> ().enabled = false;


        Debug.Log ( "Starting Game" );

        //starting tiem
        Maxx = GameObject.Find ( "MaxxHolder" ).GetComponentInChildren<MaxxScript> ();
        pauseButton = GameObject.Find ( "pausebutton" );
        // The running score has a main text and a shadow text. Every score change writes the same
        // string to both, so they always match.
        score = 0;
        GameObject scoreText = GameObject.Find ( "score" );
        scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
        scoreText.GetComponent<Canvas> ().enabled = true;

        scoreText = GameObject.Find ( "scoreShadow" );
        scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
        scoreText.GetComponent<Canvas> ().enabled = true;

        Maxx.GetComponentInChildren<AudioSource> ().volume = Settings.GetInstance ().GetSoundVolume ();

        Maxx.StartMusic ();

        // The first call raises wave from 0 to 1 and sets the state to Chip.
        NewWave ();
	}

    //update wave number, and do stuff for chip
    void NewWave () {
        Maxx.SetState ( MaxxScript.state.Standing );

        //difficulty grows with the wave count
        difficulty = 1 + Random.Range ( 0 , wave / 3 );
        // Uses the wave number from before the increment. Random.Range with int arguments excludes
        // the upper bound and returns 0 when both bounds are 0. Example: previous wave 9 gives 9/3
        // = 3, so the roll is 0..2 and difficulty is 1..3; previous wave 15 gives up to 5, which
        // the cap turns into 4.
        if (difficulty > 4) {
            difficulty = 4;
        }

        // The switch below sees the new wave number and forces fixed values: waves 1 and 2 get 1,
        // wave 4 gets 2, wave 7 gets 3 and wave 10 gets 4. Other waves keep the random roll, so
        // waves 5 and 6 (previous 4 and 5, 4/3 = 5/3 = 1, Range(0,1) = 0) fall back to difficulty
        // 1.
        wave++;

        //Setup settings for this wave
        switch (wave) {
            case 0:
            case 1:
            case 2:
                difficulty = 1;
                break;
            case 4:
                difficulty = 2;
                break;
            case 7:
                difficulty = 3;
                break;
            case 10:
                difficulty = 4;
                break;
            default:
                break;

        }

        // In hard mode this replaces everything above with an even chance of difficulty 3 or 4,
        // whatever the wave number.
        if (hardMode) {
            //can't have easy or medium waves on hard mode
            if (Random.value >= 0.5) {
                difficulty = 3;
            }
            else {
                difficulty = 4;
            }
        }


        //make the wave
        switch (difficulty) {
            // Enemy counts per difficulty, with the exclusive upper bound: 1 gives 4–5, 2 gives
            // 4–6, 3 gives 5–7 and 4 gives 8–10.
            case 1:
                badboonsThisLevel = 4 + Random.Range ( 0 , 2 );
                break;
            case 2:
                badboonsThisLevel = 4 + Random.Range ( 0 , 3 );
                break;
            case 3:
                badboonsThisLevel = 5 + Random.Range ( 0 , 3 );
                break;
            case 4:

                badboonsThisLevel = 8 + Random.Range ( 0 , 3 );
                break;
            default:
                badboonsThisLevel = 10;
                break;
        }

        // The same count becomes the number UpdatePlaying still has to spawn, and it is counted
        // down by one for each spawn that succeeds.
        badboonList.preSpawn (badboonsThisLevel);


        // Update now runs UpdateChip each frame, and enemies do not spawn until the board has
        // crossed the screen.
        currentState = state.Chip;
        InitializeChip ( difficulty );
    }

    /// <summary>
    /// Puts the board at x = -1200, where UpdateChip starts moving it, and turns on exactly one of
    /// the four level boards, the one that matches diff.
    /// </summary>
    void InitializeChip ( int diff ) {
        Vector3 chipPos = Chip.transform.position;
        chipPos.x = -1200;
        Chip.transform.position = chipPos;
        Chip.SetActive ( true );
        var boardObject = GameObject.Find ( "EasyLevelBoard" );
        boardObject.GetComponentInChildren<SpriteRenderer> ().enabled = (diff==1);

        boardObject = GameObject.Find ( "MediumLevelBoard" );
        boardObject.GetComponentInChildren<SpriteRenderer> ().enabled = (diff == 2);

        boardObject = GameObject.Find ( "HardLevelBoard" );
        boardObject.GetComponentInChildren<SpriteRenderer> ().enabled = ( diff == 3 );

        boardObject = GameObject.Find ( "ExtremeLevelBoard" );
        boardObject.GetComponentInChildren<SpriteRenderer> ().enabled = ( diff == 4 );

    }



    // Update is called once per frame
    void Update () {

        //main update to divert to state
        switch (currentState) {
            // Only one phase handler runs per frame. While Paused, the play and spawn logic is
            // skipped, and the game only waits for the menu to close.
            case state.Chip:
                UpdateChip ();
                break;
            case state.Playing:
                UpdatePlaying ();
                break;
            case state.Fight:
                UpdateFight ();
                break;
            case state.Paused:
                // When the pause menu reports done, the menu is hidden, play continues, and the
                // enemies and Maxx are resumed in the reverse of the order used when pausing.
                if (PauseMenuScript.GetState () == PauseAndSettingsMenuScript.State.done) {
                    PauseMenuSprite.SetActive ( false );
                    currentState = state.Playing;

                    badboonList.Resume ();
                    Maxx.Resume ();
                }
                break;
            default:
                break;
        }

        //If a key is down, update inputs
        if (Input.GetKeyDown ( KeyCode.LeftArrow )) {
            // Arrow keys reach ProcessTap in every state, and ProcessTap itself only checks
            // Maxx.CanTakeInput. Because of the else-if, the left arrow wins if both arrows go
            // down in the same frame.
            ProcessTap ( 0 );
        }

        else if (Input.GetKeyDown ( KeyCode.RightArrow )) {
            ProcessTap ( 1 );
        }

        //if its a mouse tap, and we weren't holding that mouse button before, find out what it was
        if (Input.GetMouseButton ( 0 )) {
            // mouseWasUp makes a held button count as one tap. It starts false, so a press only
            // registers after at least one frame with the button up.
            if (mouseWasUp) {
                mouseWasUp = false;
                var mousePosition = Input.mousePosition;
                var worldMousePosition = Camera.main.ScreenToWorldPoint ( mousePosition );
                // Only x and y are kept, so the point can be tested against 2D colliders and split
                // into lanes.
                var realMousePosition = new Vector2 ( worldMousePosition.x , worldMousePosition.y );

                //pause the game if the pause button was tapped
                if (pauseButton.GetComponent<Collider2D> () == Physics2D.OverlapPoint ( realMousePosition ) && currentState == state.Playing) {
                    // Pausing is only possible from Playing, and only when the collider
                    // OverlapPoint finds at the tap is the pause button's own collider. Any other
                    // tap during Playing becomes a lane: (x + 1024) / 1024 truncated to an int, so
                    // x = -300 gives 0 (left) and x = 500 gives 1 (right). A value of 2 or more is
                    // ignored by ProcessTap.
                    currentState = state.Paused;
                    PauseMenuSprite.SetActive ( true );
                    PauseMenuScript.SetState ( PauseAndSettingsMenuScript.State.comingIn );

                    badboonList.Pause ();
                    Maxx.Pause ();

                }
                else {
                    //taps on the left or right half of the screen are controls if we are playing
                    if (currentState == state.Playing) { ProcessTap ( (int)((realMousePosition.x + 1024) / 1024 ) ); }
                    
                }

            }

        }
        else {
            // Any frame without the button held re-arms the next tap.
            mouseWasUp = true;
        }
	}

    //Tick up the chip
    void UpdateChip () {
        // Moves the board by a tenth of its distance from x = 0, with a minimum of 4 per frame.
        // From -1200 it steps by 120, then 108, and so on, slowing near the centre and speeding up
        // again to the right. The speed depends on the frame rate, because Time.deltaTime is not
        // used.
        Vector3 chipPos = Chip.transform.position;
        float v = chipPos.x;
        if (v<0) {
            v=-v;
        }
        if (v<40) {
            v = 40;
        }
        chipPos.x+=v/10;
        Chip.transform.position = chipPos;

        // Once past x = 1200, the board is hidden and play starts.
        if (chipPos.x > 1200) {
            Chip.SetActive ( false );
            StartPlaying ();
        }
    }

    //move to stage where player moves avout
    void StartPlaying () {
        // NewWave set Maxx to Standing, and this puts back whatever state Maxx had before that.
        currentState = state.Playing;
        Maxx.SetState ( MaxxScript.state.LastState );

    }

    //continue playing
    void UpdatePlaying () {
        // spawnTime starts at 0, so the first spawn is immediate. If Spawn returns false, neither
        // the timer nor the count changes, and it is retried next frame. The delay between spawns
        // shrinks with difficulty: 1.0, 0.75, 0.5 and 0.25 seconds.
        if (Time.time > spawnTime && badboonsThisLevel>0) {
            switch (difficulty) {
                case 1:
                    if (badboonList.Spawn ( 420 , 420 )) {
                        spawnTime = Time.time + 1.0f;
                        badboonsThisLevel--;
                    }
                    break;
                case 2:
                    if (badboonList.Spawn ( 420 , 480 )) {
                        spawnTime = Time.time + 0.75f;
                        badboonsThisLevel--;
                    }
                    break;
                case 3:
                    if (badboonList.Spawn ( 480 , 660 )) {
                        spawnTime = Time.time + 0.5f;
                        badboonsThisLevel--;
                    }
                    break;
                case 4:
                    if (badboonList.Spawn ( 540 , 900 )) {
                        spawnTime = Time.time + 0.25f;
                        badboonsThisLevel--;
                    }
                    break;
                default:
                    break;
            }

        }

        //wave end when out of badboons
        if (badboonList.GetCount()==0 && badboonsThisLevel==0) {

            //unlock hard mode for beating extreme
            if (difficulty == 4 && Settings.GetInstance().GetHardUnlocked() == false) {
                // Clearing any difficulty 4 wave unlocks hard mode, and the setting is only
                // written while it is still locked.
                Settings.GetInstance ().SetHardUnlocked ( true );
            }

            // Each cleared wave of difficulty 2, 3 or 4 grants its own achievement, and difficulty
            // 1 grants none.
            var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
            if (difficulty == 2) {
                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "Itcantgetanyharder" );
            }
            if (difficulty==3) {
                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "help" );
            }
            if (difficulty == 4) {
                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "iamawesome" );
            }

            // The enemies are cleared before NewWave pre-spawns the next set, and NewWave puts the
            // state back to Chip so the next board plays.
            badboonList.RemoveAll ();
            NewWave ();
        }

        //set the state to attacked
        if (badboonList.AnyGotMaxx ()) {
            // Checked every Playing frame after the wave-end test. One enemy reaching Maxx is
            // enough to end play.
            StartFight ();

        }
    }

    //switch to game over menu, if this gets called then they lost
    void SwitchToGameOverMenu () {
        // Destroy(this) removes only this component, so Update stops while the GameObject and the
        // added badboons component remain.
        var gameC = GameObject.Find ( "ControllerScriptHolder" );
        gameC.GetComponentInChildren<ControllerScript> ().SetState ( ControllerScript.GameState.GameOver );
        Destroy ( this );

    }

    //respond to a player "tap"
    void ProcessTap ( int pos ) {
        // pos 0 is left and 1 is right, and other values do nothing. Tapping the side Maxx faces
        // tries a punch in that direction; tapping the other side turns him. A hit adds one to the
        // score, updates both texts and bounces that button. A miss extends a streak that grants
        // achievements at exactly 25 and 50, so each fires once per streak, and any hit resets it.
        if (Maxx.CanTakeInput()) {
            if (pos == 0) {
                if (Maxx.GoingLeft ()) {
                    if (Maxx.CanPunch ()) {
                        bool hit =  badboonList.AnyInRange ( false );
                        Maxx.Punch ( hit );
                        if (hit) {
                            score++;
                            var scoreText = GameObject.Find ( "score" );
                            scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
                            scoreText = GameObject.Find ( "scoreShadow" );
                            scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
                            leftButtonAnimator.SetTrigger ( "bounce" );

                            punchMissCount = 0;
                        }
                        else {
                            punchMissCount++;
                            if (punchMissCount == 25) {
                                var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
                                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "Cheatcodeentered50" );

                            }
                            if (punchMissCount == 50) {
                                var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
                                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "SuperCheatcodeentered" );

                            }

                        }

                    }

                }
                else {
                    Maxx.TurnLeft ();

                    //button flippybar
                    if (rightButtonAnimator.GetCurrentAnimatorStateInfo ( 0 ).shortNameHash == bananaHash) {
                        rightButtonAnimator.SetTrigger ( "FlipToArrow" );
                    }
                    if (leftButtonAnimator.GetCurrentAnimatorStateInfo ( 0 ).shortNameHash == arrowHash) {
                        leftButtonAnimator.SetTrigger ( "FlipToBanana" );
                    }

                }
            }
            else if (pos == 1) {
                if (!Maxx.GoingLeft ()) {
                    if (Maxx.CanPunch ()) {
                        bool hit = badboonList.AnyInRange ( true );
                        Maxx.Punch ( hit );
                        if (hit) {
                            score++;
                            var scoreText = GameObject.Find ( "score" );
                            scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
                            scoreText = GameObject.Find ( "scoreShadow" );
                            scoreText.GetComponentInChildren<Text> ().text = "Score: " + score.ToString ();
                            rightButtonAnimator.SetTrigger ( "bounce" );
                            punchMissCount = 0;
                        }
                        else {
                            punchMissCount++;
                            if (punchMissCount == 25) {
                                var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
                                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "Cheatcodeentered50" );

                            }
                            if (punchMissCount == 50) {
                                var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
                                bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "SuperCheatcodeentered" );

                            }
                        }

                    }

                }
                else {
                    // The same flip as for turning left, with the two buttons swapped.
                    Maxx.Turnright ();

                    //button flippybar
                    if (leftButtonAnimator.GetCurrentAnimatorStateInfo ( 0 ).shortNameHash == bananaHash) {
                        leftButtonAnimator.SetTrigger ( "FlipToArrow" );
                    }
                    if (rightButtonAnimator.GetCurrentAnimatorStateInfo ( 0 ).shortNameHash == arrowHash) {
                        rightButtonAnimator.SetTrigger ( "FlipToBanana" );
                    }
                }

            }

        }
    }

    //FAAAAAAAIGHT!
    void StartFight () {

        // Stops music, hides the pause button, knocks Maxx down and speeds up the remaining
        // enemies. It then places the fight prefab 50 units above MaxxHolder.
        Maxx.StopMusic ();
        GameObject.Find ( "pausebutton" ).GetComponent<SpriteRenderer> ().enabled = false;
        Maxx.SetState ( MaxxScript.state.BeatUp );
        badboonList.SpeedAllUp ();

        currentState = state.Fight;
        //spawn in fight splosion prefab
        var maxxHolder = GameObject.Find ( "MaxxHolder" );
        var MaxxPosition = maxxHolder.transform.position;
        MaxxPosition.y += 50;
        fightObject = (GameObject)Instantiate ( Resources.Load ( "fightPrefab" ) , MaxxPosition , Quaternion.identity );
        // spawnTime is reused as the fight timer: the KO sprite appears 1.5 seconds after the
        // fight starts.
        spawnTime = Time.time + 1.5f;

        //Move control buttons up so that the fight doesnt cover them :(
        var button = GameObject.Find ( "LeftButton" );
        var buttonPos = button.transform.position;
        buttonPos.z = +1.0f;
        button.transform.position = buttonPos;
        button = GameObject.Find ( "RightButton" );
        buttonPos = button.transform.position;
        buttonPos.z = +1.0f;
        button.transform.position = buttonPos;

        //show final score
        Settings.GetInstance ().FinalScore ( score , hardMode );
        var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
        if (hardMode) {
            bAnda.GetComponentInChildren<BoardsAndAchievements> ().HardScore ( score );
            button = GameObject.Find ( "finalScore" );
            button.GetComponent<Canvas> ().enabled = true;
            button.GetComponentInChildren<Text> ().text = "Hard Mode Score: " + score.ToString () + "     High Score: " + Settings.GetInstance ().GetHiScore ( hardMode ).ToString ();

            button = GameObject.Find ( "finalScoreShadow" );
            button.GetComponent<Canvas> ().enabled = true;
            button.GetComponentInChildren<Text> ().text = "Hard Mode Score: " + score.ToString () + "     High Score: " + Settings.GetInstance ().GetHiScore ( hardMode ).ToString ();
        }
        else {
            bAnda.GetComponentInChildren<BoardsAndAchievements> ().NormalScore ( score );
            button = GameObject.Find ( "finalScore" );
            button.GetComponent<Canvas> ().enabled = true;
            button.GetComponentInChildren<Text> ().text = "Score: " + score.ToString () + "     High Score: " + Settings.GetInstance ().GetHiScore ( hardMode ).ToString ();

            button = GameObject.Find ( "finalScoreShadow" );
            button.GetComponent<Canvas> ().enabled = true;
            button.GetComponentInChildren<Text> ().text = "Score: " + score.ToString () + "     High Score: " + Settings.GetInstance ().GetHiScore ( hardMode ).ToString ();
        }
        // The running score is hidden while the final score is shown.
        var scorec = GameObject.Find ( "score" );
        scorec.GetComponent<Canvas> ().enabled = false;
        scorec = GameObject.Find ( "scoreShadow" );
        scorec.GetComponent<Canvas> ().enabled = false;
    }

    void UpdateFight () {

        //spawn in the badboon win sprite
        if (Time.time > spawnTime) {
            // Moving the timer a day ahead makes this block run only once per fight.
            spawnTime += 86400.0f;
            var maxxHolder = GameObject.Find ( "MaxxHolder" );
            var MaxxPosition = maxxHolder.transform.position;
            MaxxPosition.y += 50;
            MaxxPosition.x -= 75;
            badboonWinObject = (GameObject)Instantiate ( Resources.Load ( "badboonWinPrefab" ) , MaxxPosition , Quaternion.identity );

            badboonList.RemoveAll ();

            Maxx.PlayKOSound ();

            badboonWinObject.GetComponentInChildren<badboonWinScript> ().EnableNoise ();
        }

        // The KO sprite starts 75 units left of Maxx and moves left at 300 units per second. This
        // part is time-scaled, unlike the board.
        if (badboonWinObject) {

            //Scroll the KO across the screen
            Vector3 pos = badboonWinObject.transform.position;
            pos.x -= (300.0f * Time.deltaTime);
            badboonWinObject.transform.position = pos;

            //destroy it when offscreen
            if (pos.x<-1200) {
                Destroy ( fightObject );
                Destroy ( badboonWinObject );
                // Clearing the reference stops this block from running again, because Destroy only
                // takes effect at the end of the frame.
                badboonWinObject = null;

                //save game stats
                Settings.GetInstance ().write ();

                //achievement
                var bAnda = GameObject.Find ( "BoardsAndAchievementsHolder" );
                // The score achievements add up: a score of 120 grants both the 50 and the 100
                // achievements, and only a score of exactly 0 grants the first one.
                if (score==0) {
                    bAnda.GetComponentInChildren<BoardsAndAchievements> ().Achieve ( "NOShame" );
                }
                if (score >= 50) {
                    bAnda.GetComponentInChildren<BoardsAndAchievements>().Achieve ( "Thisiseasy" );
                }
                if (score >= 100) {
                    bAnda.GetComponentInChildren<BoardsAndAchievements>().Achieve ( "DamnImgood" );
                }
                if (score >= 150) {
                    bAnda.GetComponentInChildren<BoardsAndAchievements>().Achieve ( "Nobodycanbeatthat" );
                }
                if (score >= 200) {
                    bAnda.GetComponentInChildren<BoardsAndAchievements>().Achieve ( "hardcore" );
                }

                //Game over menu!
                SwitchToGameOverMenu ();
            }
        }
    }
    /// <summary>
    /// Added and initialised in Start, and used for spawning, range checks, pause and clearing.
    /// </summary>
    badboons badboonList;

    GameObject Chip;
    MaxxScript Maxx;
    /// <summary>
    /// True after a frame with mouse button 0 up, and cleared when a press is taken as a tap.
    /// </summary>
    bool mouseWasUp = false;
    GameObject pauseButton;
    GameObject fightObject;
    GameObject badboonWinObject;

    PauseAndSettingsMenuScript PauseMenuScript;
    GameObject PauseMenuSprite;

    /// <summary>
    /// Raised at the start of each wave, so it is 1 during the first wave.
    /// </summary>
    int wave = 0;     ///< current wave
    /// <summary>
    /// Always 1 to 4 after NewWave, and it picks spawn settings, board and achievements.
    /// </summary>
    int difficulty;
    int score; ///< hold da scurr

    int badboonsThisLevel; ///< how many left to spawn?

    /// <summary>
    /// During Playing this is the time of the next allowed spawn, and during Fight the time the KO
    /// sprite appears.
    /// </summary>
    float spawnTime; ///< keep track of spawn timing


    bool hardMode; ///< difficulty

    /// <summary>
    /// It carries over between waves, because only a hit resets it.
    /// </summary>
    int punchMissCount; ///< missed punches in a row

    /// <summary>
    /// Compared against shortNameHash of layer 0, so the animator states must use these exact
    /// names.
    /// </summary>
    static int arrowHash = Animator.StringToHash ( "Arrow" );
    static int bananaHash = Animator.StringToHash ( "Banana" );

    Animator leftButtonAnimator;
    Animator rightButtonAnimator;
    /// <summary>
    /// The enum default is Chip until NewWave sets it in Start.
    /// </summary>
    state currentState;
}
