/*
 * Drives the game through its scenes with the helpers inherited from GameTest. Each test taps
 * objects or screen points, waits, and then checks what is shown, the hero's state, private game
 * fields read by reflection, the save file and what the stub services recorded. Control runs from
 * the menu into play through StartGame or a tapped button, and back through WaitForMenu or
 * Restart. Settings.GetInstance is the shared state most tests both change and read, so writing it
 * and then restarting checks that it persists. Reported yields the achievement ids, and output
 * holds the text the stub views print.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job in shared/jobs.md, through the host's scenes.
/// </summary>
public class JobTests : GameTest {

	[Fact]
	public void StartSlidesInTheMenuWithTitleAndLockedHardButton() {
		// The menu must already rest at the height Settings gives for menus. The hard-mode button
		// shows its locked sprite until hard mode is unlocked, as the hard-mode test below does.
		Assert.Equal(Settings.GetInstance().GetMenuY(), Find("MainMenu").transform.position.y);
		Assert.True(Shown("maxxtext"));
		Assert.False(Shown("gameovertext"));
		Assert.True(Shown("HardModeLockedSprite"));
		Assert.False(Shown("HardModeSprite"));
	}

	[Fact]
	public void PlayShowsScoreAndCardThenRunsAndSendsEnemiesIn() {
		Tap("PlayButtonSprite");
		WaitUntil(() => Game != null);
		// Wait(2) lets the game start before the checks. The play button is gone, the score reads
		// 0, and only the easy level board shows, since the first wave's difficulty is 1.
		Wait(2);
		Assert.Null(Find("PlayButtonSprite"));
		Assert.Equal("Score: 0", Text("score"));
		Assert.True(Shown("EasyLevelBoard"));
		Assert.False(Shown("ExtremeLevelBoard"));
		WaitUntil(() => GameState == "Playing");
		// Once Playing, the card is gone, the hero runs right, the background's delta is -360 and
		// the music plays.
		Assert.Null(Find("Chip"));
		Assert.Equal(MaxxScript.state.RunningRight, Maxx.GetState());
		Assert.Equal(-360, Find("background script holder").GetComponent<backgroundscript>().GetDeltaX());
		Assert.True(Find("background script holder").GetComponent<AudioSource>().isPlaying);
		WaitUntil(() => Badboons.Any(b => b.GetComponent<SpriteRenderer>().enabled));
		badboon e = Badboons.First(b => b.GetComponent<SpriteRenderer>().enabled);
		// The enemy's distance from x = 0 and a tile's x are taken now. After Wait(5) the enemy
		// must be closer to the centre and the tiles must have moved.
		float x = Mathf.Abs(e.transform.position.x), tile = Find("tile(Clone)").transform.position.x;
		Wait(5);
		Assert.True(Mathf.Abs(e.transform.position.x) < x);
		Assert.NotEqual(tile, Find("tile(Clone)").transform.position.x);
	}

	[Fact]
	public void TapsTurnTheHeroAndPunchThePouncingEnemy() {
		StartGame();
		// A tap at x -500 while running right starts the turn to the left. The buttons switch to
		// Banana on the left and Arrow on the right, and after Wait(10) the hero goes left.
		TapAt(-500, 0);
		Assert.Equal(MaxxScript.state.TurningR2L, Maxx.GetState());
		Assert.Equal("Banana", Find("LeftButton").GetComponent<Animator>().stateName);
		Assert.Equal("Arrow", Find("RightButton").GetComponent<Animator>().stateName);
		Wait(10);
		Assert.True(Maxx.GoingLeft());

		WaitUntil(() => Badboons.Any(b => b.GetComponent<Animator>().stateName == "pounce"));
		badboon e = Badboons.First(b => b.GetComponent<Animator>().stateName == "pounce");
		// side is the tap x on the pouncing enemy's half: 500 for an enemy at positive x, -500
		// otherwise. If the hero faces away, one tap turns him and Wait(9) lets the turn end. The
		// next tap on that side scores 1 and kills the enemy.
		float side = e.transform.position.x > 0 ? 500 : -500;
		if (Maxx.GoingLeft() != side < 0) {
			TapAt(side, 0);
			Wait(9);
		}
		TapAt(side, 0);
		Assert.Equal("Score: 1", Text("score"));
		WaitUntil(() => e.IsDead());
	}

	[Fact]
	public void ClearingEveryEnemyOfAWaveStartsTheNext() {
		StartGame();
		// Play runs until the private wave counter reaches 2. Every wave has at least four enemies
		// (see the counts in RuleTests), so the score is then at least 4 and the state is Chip
		// again.
		Play(() => (int)Get(Game, "wave") == 2);
		Assert.True((int)Get(Game, "score") >= 4);
		Assert.Equal("Chip", GameState);
	}

	[Fact]
	public void CaughtStartsTheFightThenSavesAndReturnsToTheMenu() {
		StartGame();
		// With no taps the hero is caught. The fight stops the music, hides the pause button and
		// the score canvas, and the final text shows both scores as 0.
		WaitUntil(() => GameState == "Fight");
		Assert.False(Find("background script holder").GetComponent<AudioSource>().isPlaying);
		Assert.False(Shown("pausebutton"));
		Assert.False(Find("score").GetComponent<Canvas>().enabled);
		Assert.Equal("Score: 0     High Score: 0", Text("finalScore"));
		WaitUntil(() => Find("badboonWin(Clone)") != null);
		Wait(1);
		Assert.True(Find("badboonWin(Clone)").GetComponent<AudioSource>().isPlaying);

		// After the return, the save file exists, both achievements were reported, the menu shows
		// the game-over title instead of the normal one, and no controller remains.
		WaitForMenu();
		Assert.True(System.IO.File.Exists(Prefs));
		Assert.Contains("ACHIEVEMENT_ID_NOSHAME", Reported());
		Assert.Contains("ACHIEVEMENT_ID_LETITBEGIN", Reported());
		Assert.True(Shown("gameovertext"));
		Assert.False(Shown("maxxtext"));
		Assert.Null(Game);
	}

	[Fact]
	public void PauseFreezesPlayAndResumeSavesTheNewVolumes() {
		StartGame();
		Tap("pausebutton");
		Assert.Equal("Paused", GameState);
		Assert.True((bool)Get(Maxx, "paused"));
		Assert.False(Find("background script holder").GetComponent<AudioSource>().isPlaying);
		float x = Find("tile(Clone)").transform.position.x;
		// The tile keeps its x through Wait(25), which shows that scrolling stops while paused.
		// The pause menu sits at y 400.
		Wait(25);
		Assert.Equal(x, Find("tile(Clone)").transform.position.x);
		Assert.Equal(400, Find("PauseMenuSprite").transform.position.y);

		// x 245 and -155 lie 5 past the slider positions 240 and -160 that RuleTests ties to 0.8
		// and 0.3, and the test expects exactly those volumes.
		TapAt(245, Find("FXColliderHolder").transform.position.y);
		TapAt(-155, Find("MusicColliderHolder").transform.position.y);
		Assert.Equal(0.8f, Settings.GetInstance().GetSoundVolume());
		Assert.Equal(0.3f, Settings.GetInstance().GetMusicVolume());
		// Resume writes the save. Once Playing again, the music and the hero's sound source use
		// the new volumes.
		Tap("ResumeButtonObject");
		Assert.True(System.IO.File.Exists(Prefs));
		WaitUntil(() => GameState == "Playing");
		Assert.Null(Find("PauseMenuSprite"));
		Assert.False((bool)Get(Maxx, "paused"));
		AudioSource music = Find("background script holder").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal(0.3f, music.volume);
		Assert.Equal(0.8f, Find("MaxxHolder").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void HardModeOnceUnlockedPlaysHardWavesWithItsOwnScores() {
		// While locked, tapping the hard button starts no game, even after Wait(30). The unlock is
		// then written, and Restart rebuilds the menu from the save.
		Tap("HardModeSprite");
		Wait(30);
		Assert.Null(Game);
		Settings.GetInstance().SetHardUnlocked(true);
		Settings.GetInstance().write();
		Restart();
		Assert.True(Shown("HardModeSprite"));
		Assert.False(Shown("HardModeLockedSprite"));

		// Hard mode starts at difficulty 3 or more and reports its achievement. One kill makes the
		// final text and the hard high score read 1, the normal high score stays 0, and the hard
		// board's view lists 1.
		StartGame("HardModeSprite");
		Assert.True((int)Get(Game, "difficulty") >= 3);
		Assert.Contains("ACHIEVEMENT_ID_IMGONNAREGRETTHIS", Reported());
		Play(() => (int)Get(Game, "score") == 1);
		WaitUntil(() => GameState == "Fight");
		Assert.StartsWith("Hard Mode Score: 1", Text("finalScore"));
		Assert.Equal(1, Settings.GetInstance().GetHiScore(true));
		Assert.Equal(0, Settings.GetInstance().GetHiScore(false));
		Boards.ShowHardHiScores();
		Assert.Contains("Leaderboard LEADERBOARD_ID_HARD: 1", output.ToString());
	}

	[Fact]
	public void ServicesPanelOpensTheViewsAndATapElsewhereClosesIt() {
		Tap("ServicesButtonSprite");
		// After Wait(25) the panel rests at the menu height. Each view tap prints to output while
		// the panel stays, and a tap at (0, -500) removes the panel within Wait(20).
		Wait(25);
		Assert.Equal(Settings.GetInstance().GetMenuY(), Find("ServicesMenuSprite").transform.position.y);
		Tap("LeaderboardNormalSprite");
		Tap("LeaderboardHardSprite");
		Tap("AchievementsSprite");
		Assert.Contains("Leaderboard LEADERBOARD_ID_NORMAL", output.ToString());
		Assert.Contains("Leaderboard LEADERBOARD_ID_HARD", output.ToString());
		Assert.Contains("Achievements: ", output.ToString());
		Assert.NotNull(Find("ServicesMenuSprite"));
		TapAt(0, -500);
		Wait(20);
		Assert.Null(Find("ServicesMenuSprite"));
	}

	[Fact]
	public void CreditsOpenFromTheirResourceAndTheLeaveButtonClosesThem() {
		Tap("CreditsButtonSprite");
		Wait(1);
		// The credits load as a 1920-wide sprite and report an achievement. The leave collider
		// removes them at once.
		Assert.Equal(1920, Find("CreditsSprite").GetComponent<SpriteRenderer>().sprite.rect.width);
		Assert.Contains("ACHIEVEMENT_ID_FAMEATLAST", Reported());
		Tap("LeaveCreditsColliderHolder");
		Assert.Null(Find("CreditsSprite"));
	}

	[Fact]
	public void HelpShowsFiveCardsThenLoadsTheMainScene() {
		Tap("HelpButtonSprite");
		CardScript cards = Find("CardScriptHolder").GetComponent<CardScript>();
		// Each tap on the card advances myState. card2 becomes card3 on its own after Wait(180),
		// and two more taps reach card5. The next tap shows the loading text and loads the main
		// scene with exactly one BoardsAndAchievements.
		Assert.Equal(1080, Find("card").GetComponent<SpriteRenderer>().sprite.rect.height);
		Tap("card");
		Assert.Equal("card2", Get(cards, "myState").ToString());
		Wait(180);
		Assert.Equal("card3", Get(cards, "myState").ToString());
		Tap("card");
		Tap("card");
		Assert.Equal("card5", Get(cards, "myState").ToString());
		UnityEngine.UI.Text loading = Find("LoadingText").GetComponent<UnityEngine.UI.Text>();
		Tap("card");
		Assert.True(loading.enabled);
		Assert.NotNull(Find("ControllerScriptHolder"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BoardsAndAchievements)));
	}

	[Fact]
	public void SaveKeepsUnlockVolumesScoresDeathsAndKillsAcrossARestart() {
		Settings s = Settings.GetInstance();
		s.SetHardUnlocked(true);
		s.SetsoundVolume(0.4f);
		s.SetMusicVolume(0.6f);
		// FinalScore is called once per game. Games scoring 12 (normal) and 5 (hard) count two
		// deaths and 12 + 5 = 17 kills, and all of it must survive write and Restart.
		s.FinalScore(12, false);
		s.FinalScore(5, true);
		s.write();
		Restart();
		s = Settings.GetInstance();
		Assert.True(s.GetHardUnlocked());
		Assert.Equal(0.4f, s.GetSoundVolume());
		Assert.Equal(0.6f, s.GetMusicVolume());
		Assert.Equal(12, s.GetHiScore(false));
		Assert.Equal(5, s.GetHiScore(true));
		Assert.Equal(2, (int)Get(s, "totalDeaths"));
		Assert.Equal(17, (int)Get(s, "totalKilled"));
		Assert.True(Shown("HardModeSprite"));
	}

	[Fact]
	public void SignInReportsEachAchievementOnceAndScoresToTheirBoard() {
		// Achieving showoff twice must leave exactly one report of its id. The normal board lists
		// 9, 7, highest first.
		Assert.True(Social.localUser.authenticated);
		Boards.Achieve("showoff");
		Boards.Achieve("showoff");
		Assert.Single(Reported(), "ACHIEVEMENT_ID_SHOWOFF");
		Boards.NormalScore(7);
		Boards.NormalScore(9);
		Boards.ShowNormalHiScores();
		Assert.Contains("Leaderboard LEADERBOARD_ID_NORMAL: 9, 7", output.ToString());
	}

	[Fact]
	public void AnAdIsShownOnEveryThirdReturnToTheMenu() {
		StartGame();
		// The interstitial stays the same object across the first return to the menu. After two
		// returns exactly one "Interstitial ad shown" line has been printed, and the next game
		// holds a new, already loaded interstitial.
		object ad = Get(Settings.GetInstance(), "interstitial");
		WaitForMenu();
		StartGame();
		Assert.Same(ad, Get(Settings.GetInstance(), "interstitial"));
		WaitForMenu();
		Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("Interstitial ad shown"));
		StartGame();
		GoogleMobileAds.Api.InterstitialAd next = (GoogleMobileAds.Api.InterstitialAd)Get(Settings.GetInstance(), "interstitial");
		Assert.NotSame(ad, next);
		Assert.True(next.IsLoaded());
	}

	[Fact]
	public void DeathsAndKillsReachTheirLifetimeAchievements() {
		// Nine one-point games are not enough for JUSTGETTINGUSEDTOIT, though Bananas is reported
		// by then. The tenth game reports it together with GRUBSUP, while FIGHT is not reported.
		for (int i = 0; i < 9; i++)
			Settings.GetInstance().FinalScore(1, false);
		Assert.DoesNotContain("ACHIEVEMENT_ID_JUSTGETTINGUSEDTOIT", Reported());
		Assert.Contains("Bananas", Reported());
		Settings.GetInstance().FinalScore(1, false);
		Assert.Contains("ACHIEVEMENT_ID_JUSTGETTINGUSEDTOIT", Reported());
		Assert.Contains("ACHIEVEMENT_ID_GRUBSUP", Reported());
		Assert.DoesNotContain("ACHIEVEMENT_ID_FIGHT", Reported());
	}
}
