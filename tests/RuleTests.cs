/*
 * Checks the rules beneath the jobs by reaching private members of the game: fields are set and
 * read, and methods called, by reflection through Set, Get and Call, so the tests depend on those
 * member names. Each test builds a state, runs one step such as NewWave, UpdatePlaying, Spawn,
 * read or ProcessTap, and asserts on the fields, on Settings or on the reported achievement ids.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: waves, spawning, the save, achievements and the pause sliders.
/// </summary>
public class RuleTests : GameTest {

	[Fact]
	public void NewWaveSetsDifficultyAndEnemyCountByWave() {
		StartGame();
		GameController g = Game;
		// counts[d] is the inclusive range of badboonsThisLevel for difficulty d. Index 0 is
		// unused.
		int[][] counts = { null, new[] { 4, 5 }, new[] { 4, 6 }, new[] { 5, 7 }, new[] { 8, 10 } };
		// The wave before NewWave, hard mode, and the difficulties that wave can get.
		var cases = new (int wave, bool hard, int[] difficulties)[] {
			(0, false, new[] { 1 }), (3, false, new[] { 2 }), (6, false, new[] { 3 }), (9, false, new[] { 4 }),
			(20, false, new[] { 1, 2, 3, 4 }), (0, true, new[] { 3, 4 }) };
		foreach (var c in cases) {
			SortedSet<int> seen = new SortedSet<int>();
			// Sixty tries per case collect every difficulty NewWave gives. RemoveAll empties the
			// enemy list so each try starts clear. Wave 20 must give all four difficulties, and
			// hard mode only 3 and 4.
			for (int i = 0; i < 60; i++) {
				Set(g, "wave", c.wave);
				Set(g, "hardMode", c.hard);
				Call(g, "NewWave");
				int d = (int)Get(g, "difficulty");
				seen.Add(d);
				Assert.InRange((int)Get(g, "badboonsThisLevel"), counts[d][0], counts[d][1]);
				Call(Get(g, "badboonList"), "RemoveAll");
			}
			Assert.Equal(c.difficulties, seen);
		}
	}

	[Fact]
	public void ClearingMediumHardAndExtremeWavesReportsAndExtremeUnlocksHardMode() {
		StartGame();
		foreach (var (difficulty, id) in new[] { (2, "ACHIEVEMENT_ID_ITCANTGETANYHARDER"), (3, "ACHIEVEMENT_ID_HELP"), (4, "ACHIEVEMENT_ID_IAMAWESOME") }) {
			Assert.DoesNotContain(id, Reported());
			// An empty list and a badboonsThisLevel of 0 make UpdatePlaying treat the wave as
			// cleared. Only difficulty 4 unlocks hard mode.
			Call(Get(Game, "badboonList"), "RemoveAll");
			Set(Game, "difficulty", difficulty);
			Set(Game, "badboonsThisLevel", 0);
			Call(Game, "UpdatePlaying");
			Assert.Contains(id, Reported());
			Assert.Equal(difficulty == 4, Settings.GetInstance().GetHardUnlocked());
		}
	}

	[Fact]
	public void SpawnWaitsBehindASlowEnemyAndWhileThatSideIsFull() {
		badboons list = Find("ControllerScriptHolder").AddComponent<badboons>();
		list.Init();
		// preSpawn(4) readies four enemies. Two are placed at x 1200 and one at -1200.
		list.preSpawn(4);
		Wait(1);
		List<GameObject> ready = (List<GameObject>)Get(list, "readyList");
		GameObject a = ready[0], b = ready[1];
		a.transform.position = b.transform.position = new Vector3(1200, 0, 0);
		ready[2].transform.position = new Vector3(-1200, 0, 0);

		Assert.True(list.Spawn(420, 420));
		Assert.False(list.Spawn(420, 420));
		a.transform.position = new Vector3(700, 0, 0);
		// With a moved to 700, Spawn(600, 600) fails but Spawn(540, 540) succeeds. After b moves
		// to -900, Spawn(420, 420) fails, so two enemies end up spawned.
		Assert.False(list.Spawn(600, 600));
		Assert.True(list.Spawn(540, 540));
		b.transform.position = new Vector3(-900, 0, 0);
		Assert.False(list.Spawn(420, 420));
		Assert.Equal(2, list.GetCount());
	}

	[Fact]
	public void ASaveWithAnOlderVersionOrThatFailsToDecryptLeavesTheDefaults() {
		Settings s = Settings.GetInstance();
		s.SetHardUnlocked(true);
		s.SetMusicVolume(0.5f);
		s.write();
		string line = File.ReadAllText(Prefs).Trim();
		// The save line is key=ciphertext. Decrypt gives the plain text, which is re-encrypted
		// with its second character replaced by @. Forty '!' characters stand for a save that does
		// not decrypt.
		string key = line.Substring(0, line.IndexOf('='));
		string real = (string)Call(s, "Decrypt", line.Substring(key.Length + 1));
		foreach (string save in new[] { (string)Call(s, "Encrypt", real.Substring(0, 1) + "@" + real.Substring(2)), new string('!', 40) }) {
			PlayerPrefs.SetString(key, save);
			NewSettings();
			// NewSettings gives a fresh instance, so after read the defaults must remain: hard
			// mode locked and music volume 1.
			Settings.GetInstance().read();
			Assert.False(Settings.GetInstance().GetHardUnlocked());
			Assert.Equal(1f, Settings.GetInstance().GetMusicVolume());
		}
	}

	[Fact]
	public void MissedPunchesReportAt25And50InARow() {
		StartGame();
		// Alternately facing right and left: the 25th miss is to the right, the 50th to the left.
		for (int i = 1; i <= 50; i++) {
			Maxx.SetState(i % 2 == 1 ? MaxxScript.state.RunningRight : MaxxScript.state.RunningLeft);
			// ProcessTap gets i % 2, which is 1 while facing right and 0 while facing left. The
			// 25-in-a-row achievement must appear exactly from the 25th miss on.
			Call(Game, "ProcessTap", i % 2);
			Assert.Equal(i >= 25, ((IList<string>)Reported()).Contains("ACHIEVEMENT_ID_CHEATCODEENTERED50"));
		}
		Assert.Contains("ACHIEVEMENT_ID_SUPERCHEATCODEENTERED", Reported());
	}

	[Fact]
	public void PauseSlidersStartAtTheSavedVolumes() {
		Settings.GetInstance().SetsoundVolume(0.8f);
		Settings.GetInstance().SetMusicVolume(0.3f);
		Settings.GetInstance().write();
		Restart();
		// Both positions fit x = 800 × volume − 400: 0.8 gives 240 and 0.3 gives −160, compared to
		// three decimals.
		Assert.Equal(240, Find("FXVolumeSliderSprite").transform.position.x, 3);
		Assert.Equal(-160, Find("MusicVolumeSliderSprite").transform.position.x, 3);
	}
}
