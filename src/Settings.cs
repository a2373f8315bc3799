/*
 * Lazily created singleton that keeps settings, high scores, lifetime death and kill totals, menu
 * positions and an ad counter in memory. read and write persist part of that state to PlayerPrefs
 * as one fixed-layout string, encrypted with AES under a key derived from the device identifier.
 * FinalScore updates the totals and reports achievements through a BoardsAndAchievements component
 * found by object name. ShowAdIfTime expects LoadAdIfNeeded to have created the interstitial;
 * after it shows an ad, it raises loadAdd so the next LoadAdIfNeeded builds a fresh one.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;

// keep track of stuff that needs to be persisted as the app runs, singleton
public class Settings  {
	private static Settings instance;
	private bool hardUnlocked;
	private int hiScoreHard;
	private int hiScoreNormal;
	/// <summary>
	/// Volumes are kept as whole percentages; 100 reads back as 1.0.
	/// </summary>
	private int musicPercent=100;
	private int soundPercent=100;
	private bool hardChosen;
	private int totalDeaths;
	private int totalKilled;
	/// <summary>
	/// This field, MenuY and BadboonY live only in memory; write does not save them.
	/// </summary>
	private bool ShowGameOverMenu;
	private int MenuY;
	private int BadboonY;
	private GoogleMobileAds.Api.InterstitialAd interstitial;
	private int levelCount=0;
	/// <summary>
	/// True means LoadAdIfNeeded should create and load a new interstitial.
	/// </summary>
	private bool loadAdd = true;
	
	public static Settings GetInstance () {
		if (instance == null) {
			instance = new Settings();
		}
		return instance;
	}

	/*
	 * This called whenever the character dies with the score we got, whether we are on hard mode, and whether
	 * it is a new high
	 */

	public void  FinalScore(int score, bool hard) {
		// See if we made a new high score
		totalDeaths++;
		// The score is added into totalKilled.
		totalKilled += score;

		if (hard) {
			if (score > hiScoreHard) {
				hiScoreHard = score;
			}
		}
		else {
			if (score > hiScoreNormal) {
				hiScoreNormal = score;
			}
		}

		// Every threshold is checked on each call, so Achieve is called again for an achievement
		// on every later death.
		GameObject boards = GameObject.Find("BoardsAndAchievementsHolder");
		if(totalDeaths>=10) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("justgettingusedtoit");
		}
		if(totalDeaths>=50) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("fight");
		}
		if(totalDeaths>=100) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("Cantijustwinonce");
		}
		if(totalKilled>=5) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("Bananas");
		}
		if(totalKilled>=10) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("grubsup");
		}
		if(totalKilled>=100) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("Theyjustdontstop");
		}
		if(totalKilled>=1000) {
			boards.GetComponentInChildren<BoardsAndAchievements>().Achieve("luckyihavea3Dprinter");
		}
	}

	public int GetHiScore(bool hard) {
		return (hard?hiScoreHard:hiScoreNormal);
	}

	public bool GetHardUnlocked() {
		return hardUnlocked;
	}

	public bool GetHardChosen() {
		return hardChosen;
	}

	public void SetHardChosen(bool hard) {
		hardChosen = hard;
	}

	public void SetHardUnlocked(bool u) {
		hardUnlocked = u;
	}

	public void SetsoundVolume(float v) {
		// Truncates without clamping, so 0.755 becomes 75.
		soundPercent = (int)(v*100f);
	}

	public float GetSoundVolume() {
		return soundPercent/100f;
	}

	public void SetMusicVolume(float v) {
		musicPercent = (int)(v*100f);
	}
		
	public float GetMusicVolume() {
		return musicPercent/100f;
	}

	public bool ShouldShowGameOver() {
		return ShowGameOverMenu;
	}

	public void SetShowGameOver(bool b) {
		ShowGameOverMenu = b;
	}

	public void SetMenuY(int i) {
		MenuY = i;
	}

	public int GetMenuY() {
		return MenuY;
	}

	public int GetBadboonY() {
		return BadboonY;
	}

	public void SetBadboonY(int y) {
		BadboonY = y;
	}

	public static void onInterstitialEvent( string eventName, string msg ) {
		Debug.Log( "handler onAdmobEvent---" + eventName + "   " + msg );
	}


	public bool TimeForAd() {
		levelCount++;
		// Returns true on the 3rd, 6th, 9th and later multiple-of-three call.
		return (levelCount%3==0);
	}

	public void LoadAdIfNeeded() {
		if (loadAdd) {
			loadAdd=false;
			Settings.instance.interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/0000000000");
			// Load the interstitial with our request       
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
			interstitial.LoadAd(request);
		}
	}


	public void ShowAdIfTime() {
		Debug.Log("Checking ad time.");
		if(TimeForAd()) {
			Debug.Log("Three levels done, checking for ad");
			// If the ad is not loaded, the count still advances, so the next chance comes three
			// calls later.
			if (interstitial.IsLoaded ()) {
				Debug.Log("Showing Ad");
				interstitial.Show ();
				loadAdd = true;
				interstitial.Destroy();
			} else {
				Debug.Log("Ad not loaded yet.");
			}
		}
	}
	
	/// <summary>
	/// Format version character; read accepts stored data whose version compares equal or higher.
	/// </summary>
	private static string vers = "A";

	public void read() {
		string loaded = PlayerPrefs.GetString("MaxxManic");
		// An absent key reads as an empty string, which leaves the in-memory defaults.
		if(loaded.Length>0) {
			try{
				string real = Decrypt(loaded);

				string lVers = real.Substring(1,1);
				if(lVers.CompareTo(vers)>=0) {
				// yes, version matters
					hardUnlocked = (real.Substring(3,1)=="1");
					// These offsets match write's layout; characters 20 to 29 are random filler.
					musicPercent = Int32.Parse(real.Substring(10,10));
					soundPercent = Int32.Parse(real.Substring(30,10));
					hiScoreNormal = Int32.Parse(real.Substring(40,10));
					hiScoreHard = Int32.Parse(real.Substring(50,10));
					totalDeaths = Int32.Parse(real.Substring(60,10));
					totalKilled = Int32.Parse(real.Substring(70,10));
				}
			}
			catch {
						// who cares
			}
		}
	}
	public void write() {
		string secret = string.Empty;
		// Random letters fill every position that is not a field.
		for(int i=0;i<128;i++)	{
			char c = (char)('A' + (ushort)(UnityEngine.Random.value*26));
			secret+=c;
		}
		// Inserts go in ascending order, and each lands at or after the end of the previous one,
		// so earlier fields never shift. The result is 190 characters, cut back to 128, which
		// keeps all fields.
		secret = secret.Insert(1,vers);
		secret = secret.Insert(3,(hardUnlocked?"1":"0"));
		secret = secret.Insert(10,tenChar(musicPercent));
		secret = secret.Insert(30,tenChar(soundPercent));
		secret = secret.Insert(40,tenChar(hiScoreNormal));
		secret = secret.Insert(50,tenChar(hiScoreHard));
		secret = secret.Insert(60,tenChar(totalDeaths));
		secret = secret.Insert(70,tenChar(totalKilled));
		secret = secret.Substring(0,128);
		string encrypted = Encrypt(secret);
		PlayerPrefs.SetString("MaxxManic",encrypted);
	}

	private string tenChar(int i) {
		// Left-pads to ten digits, so 75 becomes 0000000075.
		string result = "0000000000"+i.ToString();
		result = result.Substring(result.Length-10);
		return result;
	}

	private string Encrypt(string clearText) {
		byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);

		using (Aes encryptor = Aes.Create())
		{
			// 15 bytes encode to exactly 20 Base64 characters with no padding, which is why
			// Decrypt splits at 20.
			byte[] salt = new byte[15];
			for(int i=0;i<15;i++) {
				salt[i] = (byte)(UnityEngine.Random.value*256);
			}
			Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey(), salt);
			encryptor.Key = pdb.GetBytes(32);
			// The key and IV come from one derived stream in this order, and Decrypt must request
			// them in the same order.
			encryptor.IV = pdb.GetBytes(16);
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
				{
					cs.Write(clearBytes, 0, clearBytes.Length);
					// Closing flushes the final padded block before ms is read.
					cs.Close();
				}
				clearText = Convert.ToBase64String(salt)+Convert.ToBase64String(ms.ToArray());
			}
		}
		return clearText;
	}

	private string Decrypt(string cipherText) {
		string saltString = cipherText.Substring(0, 20);
		cipherText = cipherText.Substring(20).Replace(" ", "+");
		byte[] salt =  Convert.FromBase64String(saltString);
		byte[] cipherBytes = Convert.FromBase64String(cipherText);

		using (Aes encryptor = Aes.Create()) {
			Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey(), salt);
			encryptor.Key = pdb.GetBytes(32);
			encryptor.IV = pdb.GetBytes(16);
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(cipherBytes, 0, cipherBytes.Length);
					cs.Close();
				}
				// The plaintext was UTF-16, matching Encrypt.
				cipherText = Encoding.Unicode.GetString(ms.ToArray());
			}
		}
		return cipherText;
	}

	private string EncryptionKey() {
		// Data written on one device fails to decrypt wherever this identifier differs, and read
		// then keeps its defaults.
		return SystemInfo.deviceUniqueIdentifier;

	}

}
