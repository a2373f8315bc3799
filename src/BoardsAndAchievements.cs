/*
 * Keeps one persistent object that signs the player into Google Play Games and reports
 * achievements and leaderboard scores through Unity's Social API. Start calls login, which
 * activates the Play Games platform and starts authentication. Score reports are gated by the
 * ready flag and by Social.localUser.authenticated. Achievement reports go through sentList, so
 * each ID is reported at most once while this object lives. Achieve needs Start to have run first,
 * because sentList is created there.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
 
//script for coordinating hi scores and achievements for the app
//this one is for google play games services
public class BoardsAndAchievements : MonoBehaviour {
 
    /// <summary>
    /// Set true only in Start, right after login() is called for a user who was not signed in. It
    /// is set whether or not authentication succeeds, so SendScore also checks authenticated.
    /// </summary>
    bool ready = false; //not ready yet
 
    //Use this for initialization
	public void Awake() {
        // The count below includes this object. A second copy arriving with a new scene sees two
        // and destroys its own GameObject, leaving the first one in place.
        DontDestroyOnLoad(this);
 
        //destroy any duplicates
        if (FindObjectsOfType(GetType()).Length > 1){
            Destroy(gameObject);
        }
    }
 
    /// <summary>
    /// Holds the IDs already reported, after name mapping. Achieve adds an ID before its report
    /// completes, so a report that fails is not retried while this object lives.
    /// </summary>
    List<string> sentList;
    
    void Start () {
        sentList = new List<string>();
        //login
        //if not currently logged in
        if (!Social.localUser.authenticated)
        {
            login();
            ready = true;
        }
    }
 
	void login() {
        Debug.Log("Request to login");
 
        //activate the play games platform
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        //now that we've activate we can use Social.*
 
        //when play games serivce is active then new call becomes social.localuser.authenticate()
 
        Social.localUser.Authenticate(success =>
        {
            //if authentication successful
            if (success)
            {
                Debug.Log("Authentication successful");
 
                //debug info
                string userInfo = "Username: " + Social.localUser.userName +
                    "\nUser ID: " + Social.localUser.id +
                    "\nIsUnderage: " + Social.localUser.underage;
                Debug.Log(userInfo);
 
                // Both loads run only after a successful sign-in and only write to the log.
                // Nothing else in the class uses their results.
                Social.LoadAchievementDescriptions(descriptions =>
                {
                    //if we get descriptions
                    if (descriptions.Length > 0)
                    {
                        Debug.Log("Got " + descriptions.Length + " achievement descriptions");
                        string desc = "Achievement Descriptions:\n";
                        foreach (IAchievementDescription ad in descriptions)
                        {
                            desc += "\t" +
                                ad.id + " " +
                                ad.title + " " +
                                ad.unachievedDescription +
                                "\n";
                        }
                        Debug.Log(desc);
                    }
                    else
                    {
                        Debug.Log("Failed to load achievement descriptions");
                    }
                });
 
                Social.LoadAchievements(achievements =>
                {
                    //if we actually got some acheivements
                    if (achievements.Length == 0)
                    {
                        Debug.Log("Error: no achievements found");
                    }
                    else
                    {
                        Debug.Log("Got " + achievements.Length + " achievements");
                    }
                });

            }
            else
            {
                Debug.Log("Authentication failed");
            }
        });
    }
 
    /// <summary>
    /// Maps a game-side name to the ID string passed to ReportProgress. The checks are exact and
    /// case-sensitive, and a name with no match is used unchanged, so passing ACHIEVEMENT_ID_FIGHT
    /// directly gives the same key as passing fight.
    /// </summary>
    public void Achieve(string a) {
        Debug.Log("Request for achievement: " + a);
        if (a == "showoff") a = "ACHIEVEMENT_ID_SHOWOFF";
        if (a == "NOShame") a = "ACHIEVEMENT_ID_NOSHAME";
        if (a == "grubsup") a = "ACHIEVEMENT_ID_GRUBSUP";
        if (a == "Theyjustdontstop") a = "ACHIEVEMENT_ID_THEYJUSTDONTSTOP";
        if (a == "luckyihavea3Dprinter") a = "ACHIEVEMENT_ID_LUCKYIHAVEA3DPRINTER";
        if (a == "FameAtLast") a = "ACHIEVEMENT_ID_FAMEATLAST";
        if (a == "Cheatcodeentered50") a = "ACHIEVEMENT_ID_CHEATCODEENTERED50";
        if (a == "SuperCheatcodeentered") a = "ACHIEVEMENT_ID_SUPERCHEATCODEENTERED";
        if (a == "Cantijustwinonce") a = "ACHIEVEMENT_ID_CANTIJUSTWINONCE";
        if (a == "fight") a = "ACHIEVEMENT_ID_FIGHT";
        if (a == "letitbegin") a = "ACHIEVEMENT_ID_LETITBEGIN";
        if (a == "Thisiseasy") a = "ACHIEVEMENT_ID_THISISEASY";
        if (a == "justgettingusedtoit") a = "ACHIEVEMENT_ID_JUSTGETTINGUSEDTOIT";
        if (a == "Imgonnaregretthis") a = "ACHIEVEMENT_ID_IMGONNAREGRETTHIS";
        if (a == "help") a = "ACHIEVEMENT_ID_HELP";
        if (a == "Itcantgetanyharder") a = "ACHIEVEMENT_ID_ITCANTGETANYHARDER";
        if (a == "hardcore") a = "ACHIEVEMENT_ID_HARDCORE";
        if (a == "DamnImgood") a = "ACHIEVEMENT_ID_DAMNIMGOOD";
        if (a == "Nobodycanbeatthat") a = "ACHIEVEMENT_ID_NOBODYCANBEATTHAT";
        if (a == "iamawesome") a = "ACHIEVEMENT_ID_IAMAWESOME";
        // always report once per session

		if (!sentList.Contains(a)) {
   			// add to list
       		sentList.Add(a);
        	// making the report
        	Social.ReportProgress(a, 100.0f, showAchievementResult);
        } else {
        	// Example: calling Achieve("fight") twice reports ACHIEVEMENT_ID_FIGHT at 100 the
        	// first time and lands here the second time, because the mapped ID is already in
        	// sentList.
        	Debug.Log("Already sent this achievement");        	
        }
    }
 
    /// <summary>
    /// This is the ReportProgress callback. It only logs, so a failure does not remove the ID from
    /// sentList.
    /// </summary>
    void showAchievementResult(bool result)
    {
        if (result)
        {
            Debug.Log("Successfully reported achievement");
        }
        else
        {
            Debug.Log("Failed to report achievement");
        }
    }
 
    public void NormalScore(int s){
    	SendScore("LEADERBOARD_ID_NORMAL",s);
    }
    public void HardScore(int s){
    	SendScore("LEADERBOARD_ID_HARD",s);
    }
    
    
    /// <summary>
    /// Reports only when ready is set and the local user is signed in. Otherwise only a log line is
    /// written.
    /// </summary>
    void SendScore(string board, int s){
        //check that we are authenticated before we try to report a socre
        if (ready){
            if (Social.localUser.authenticated)
            {

                // The callback captures s and board, so the log names the score and leaderboard
                // each result belongs to.
                Social.ReportScore(s, board, success =>
                {
                    if (success)
                    {
                        Debug.Log("reported score ok: " + s.ToString() + " on board: " + board + "\n");
                    }
                    else
                    {
                        Debug.Log("reported score Failed: " + board + "\n");
                    }
                });
            }else{
                Debug.Log("Trying to send score when not authenticated\n");
            }
        }
        else{
            Debug.Log("Trying to send score when not ready, saving it for later.\n");
        }
    }
    
    public void ShowNormalHiScores(){
    	// Goes through PlayGamesPlatform.Instance to open one named board, because
    	// Social.ShowLeaderboardUI takes no board ID.
    	PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_NORMAL");
    }    
    public void ShowHardHiScores(){
    	PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_HARD");
    }

    public void ShowAchievements(){
    	Social.ShowAchievementsUI();
    }

    public void ShowGameCenter(){
    }
}
