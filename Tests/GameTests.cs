/*
 * Drives games of the first three classic layouts, Garden, Tower and Bridge, through a Session and
 * checks what the host prints. It covers selection and pair removal, the tools, the three ways a
 * game ends, and the rules for open tiles, shading, ranks and unlocks. Game unlocks the chosen
 * layout in PlayerPrefs before Start. Tile lists, the selection and the counters are read back
 * from the printed screen.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game board, its tools and its end, with the rules they rest on, driven through the host's
// Game scene.
public class GameTests
{
	// A started game of the classic layout at that index, unlocked through the saved preferences.
	static Session Game(int layout, string prefs = null)
	{
		// The unlock is written after the session is made and before Start.
		Session s = new Session(prefs);
		PlayerPrefs.SetInt("classic" + layout + "isLocked", 0);
		s.Start();
		// The index picks the name: 0 is Garden, 1 Tower, 2 Bridge.
		s.PlayClassic(new[] { "Garden", "Tower", "Bridge" }[layout]);
		return s;
	}

	/// <summary>
	/// The selection marker is the Select clone drawn at alpha 0.50. A failed match yields an empty
	/// group, so no selection reads as an empty string.
	/// </summary>
	static string Selected(Session s) { return Regex.Match(s.screen, @"Select\(Clone\): \S+ \S+ alpha 0.50 at (\d+,\d+)").Groups[1].Value; }

	[Fact]
	public void PlaySelectsMovesDeselectsAndRemovesPairs()
	{
		using Session s = Game(0);
		var tiles = s.Tiles();
		Assert.Equal(8, tiles.Count);
		Assert.Contains("Eagle | Time", s.screen);
		Assert.Contains("7:00.0 | 0:00.0", s.screen);
		var open = tiles.Where(t => t.open).ToList();
		// Expected free pairs: each open tile counts the open tiles of its face with a greater
		// name, so each pair is counted once; three open tiles of one face give 2 + 1 + 0 = 3.
		Assert.Contains("8 | " + open.Sum(a => open.Count(b => b.face == a.face && string.CompareOrdinal(b.name, a.name) > 0)), s.screen);

		// Tile 1 is not open, so clicking it selects nothing.
		s.Click(tiles.Single(t => t.name == "1"));
		Assert.Equal(string.Empty, Selected(s));
		var a = open.First(t => open.Count(o => o.face == t.face) > 1);
		var other = open.First(t => t.face != a.face);
		var match = open.First(t => t.face == a.face && t != a);
		s.Click(a);
		Assert.Equal(a.x + "," + a.y, Selected(s));
		// A tile of another face moves the selection instead of removing anything.
		s.Click(other);
		Assert.Equal(other.x + "," + other.y, Selected(s));
		Assert.Equal(8, s.Tiles().Count);
		// Clicking the selected tile clears the selection.
		s.Click(other);
		Assert.Equal(string.Empty, Selected(s));
		s.Click(a);
		s.Click(match);
		Assert.Equal(6, s.Tiles().Count);
		Assert.DoesNotContain(s.Tiles(), t => t.name == a.name || t.name == match.name);
		Assert.Contains("sound: TileSound", s.screen);
		Assert.Matches(@"\n\s*6 \| \d+\n", s.screen);
	}

	[Fact]
	public void ToolsUndoHelpShuffleZoomPauseRestartQuitHome()
	{
		using Session s = Game(0);
		var open = s.Tiles().Where(t => t.open).ToList();
		var a = open.First(t => open.Count(o => o.face == t.face) > 1);
		s.Click(a);
		s.Click(open.First(t => t.face == a.face && t != a));
		s.Press("Undo");
		Assert.Equal(8, s.Tiles().Count);
		// With the only move undone, Undo is listed without a number.
		Assert.Contains("[-] Undo", s.screen);

		s.Press("Help");
		// One help marker for each tile of a pair.
		Assert.Equal(2, Regex.Matches(s.screen, @"Help\(Clone\)").Count);
		Assert.Contains("| 0:20", s.screen);
		s.Press("Super help");
		Assert.Equal(6, s.Tiles().Count);
		Assert.Contains("| 0:30", s.screen);
		s.Press("Shuffle");
		Assert.Equal(6, s.Tiles().Count);
		Assert.Contains("| 1:30", s.screen);

		// The spread of tile x positions in screen pixels, which zooming in must widen.
		int width = s.Tiles().Max(t => t.x) - s.Tiles().Min(t => t.x);
		s.Press("Zoom");
		Assert.Contains("Zoom (Zoom_Out)", s.screen);
		Assert.True(s.Tiles().Max(t => t.x) - s.Tiles().Min(t => t.x) > width);

		s.Press("Pause");
		Assert.Contains("Paused", s.screen);
		// Time spent paused leaves the shown value unchanged.
		s.Do("wait 100");
		s.Press("Resume");
		Assert.Contains("| 1:30", s.screen);
		// Losing focus pauses the game.
		s.Do("focus off");
		Assert.Contains("Paused", s.screen);

		s.Press("Restart");
		Assert.Equal(8, s.Tiles().Count);
		// The first game and the restart count as two plays.
		Assert.Equal(2, PlayerPrefs.GetInt("classic0gamesPlayed"));
		s.Press("Pause");
		s.Press("Quit");
		Assert.Equal("Classic", s.Scene);
		s.Press("Garden");
		s.Press("Play");
		s.Press("Home");
		Assert.Equal("Home", s.Scene);
	}

	[Fact]
	public void WinningUpdatesStatsRanksAndUnlocksTheNextLayout()
	{
		using Session s = Game(0);
		s.Do("wait 400");
		s.Play();
		Assert.Contains("You beat the Eagle Time !", s.screen);
		Assert.Contains("Layout Tower unlocked !", s.screen);
		s.Press("Quit");
		s.Press("Garden");
		// 400 seconds print as 6:40 in both the best and the average time.
		Assert.Matches(@"1 \| 1 \| 1 \| 6:40\.\d \| 6:40\.\d", s.screen);
		Assert.Contains("Eagle_Time)", s.screen);
		s.Press("Back");
		Assert.Contains("[2] Tower", s.screen);
	}

	[Fact]
	public void TimeOutEndsTheGame()
	{
		using Session s = Game(0);
		s.Do("wait 600");
		Assert.Contains("Time out !", s.screen);
		s.Press("Restart");
		Assert.Equal(8, s.Tiles().Count);
	}

	[Fact]
	public void DebugWinOnADailyIsMirroredToItsFavorite()
	{
		using Session s = new Session();
		s.Press("Daily");
		s.Press("Favorite");
		s.Do("1");
		s.Press("Play");
		s.Press("Win");
		Assert.Contains("[1] Restart", s.screen);
		s.Press("Home", 0);
		s.Press("Favorites");
		s.Do("1");
		// The daily's win shows in its favorite's details.
		Assert.Matches(@"1 \| 1 \| [01] \| \d+:\d\d\.\d \| \d+:\d\d\.\d", s.screen);
	}

	[Fact]
	public void NoFreePairsWithoutARedealEndsTheGame()
	{
		using Session s = Game(1);
		s.Play(careless: true);
		Assert.Contains("No more free pairs !", s.screen);
		Assert.Contains("[1] Restart", s.screen);
	}

	[Fact]
	public void NoFreePairsOffersAShuffleThatRedeals()
	{
		using Session s = Game(2);
		// Tries seeds 0 to 49. Each try reseeds and restarts, then presses Super help up to 20
		// times until an end box with Quit appears; the loop stops once that box offers Shuffle.
		for (int seed = 0; seed < 50 && !s.screen.Contains("[1] Shuffle"); seed++) {
			// Restart is reached through the pause menu unless an end box is already up.
			if (!s.screen.Contains("] Quit")) s.Press("Pause");
			Random.InitState(seed);
			s.Press("Restart");
			for (int i = 0; i < 20 && !s.screen.Contains("] Quit"); i++) s.Press("Super help");
		}
		Assert.Contains("No more free pairs !", s.screen);
		int left = s.Tiles().Count;
		s.Press("Shuffle");
		Assert.Equal(left, s.Tiles().Count);
		Assert.Contains("[1] Undo", s.screen);
		// After the redeal, the same number of tiles has at least one free pair.
		Assert.Matches(@"\n\s*" + left + @" \| [1-9]\d*\n", s.screen);
	}

	// - rules -

	[Fact]
	public void OpenTilesHaveNothingAboveAndOneSideFree()
	{
		using Session s = Game(0);
		Assert.Equal(new[] { "1" }, s.Tiles().Where(t => !t.open).Select(t => t.name));
		s.Dispose();
		using Session tower = Game(1);
		Assert.Equal(new[] { "0", "1" }, tower.Tiles().Where(t => !t.open).Select(t => t.name));
	}

	[Fact]
	public void EveryDealCanBeCleared()
	{
		using Session s = Game(1);
		// Eight deals in a row, each cleared to an empty board.
		for (int deal = 0; deal < 8; deal++) {
			s.Play();
			Assert.Contains("[1] Restart", s.screen);
			Assert.Empty(s.Tiles());
			s.Press("Restart");
		}

		// A deal that fails every try keeps each tile once on the board.
		s.Press("Pause");
		Random.InitState(2914);
		s.Press("Restart");
		Assert.Contains("Failed to shuffle", s.errors.ToString());
		Assert.Contains("\n  6 | ", s.screen);
	}

	[Fact]
	public void ShadingFollowsTheChosenMode()
	{
		using Session s = Game(1);
		Assert.Equal(new[] { "grey 0.68", "grey 0.68", "white", "white" }, s.Tiles().Take(4).Select(t => t.colour));
		s.Press("Home");
		s.Press("Options");
		s.Press("Shading: Occlusion");
		s.Press("Home");
		s.PlayClassic("Tower");
		Assert.Equal(new[] { "grey 0.84", "grey 0.92", "white", "grey 0.84" }, s.Tiles().Take(4).Select(t => t.colour));
	}

	[Fact]
	public void RanksRiseOneAtATimeAndUnlocksNeedNoShuffle()
	{
		using Session s = Game(0);
		s.Do("wait 400");
		// A shuffle before finishing keeps the next layout locked, though the record still counts.
		s.Press("Shuffle");
		s.Play();
		Assert.Contains("You set a record !", s.screen);
		Assert.DoesNotContain("unlocked", s.screen);
		Assert.Equal(1, PlayerPrefs.GetInt("classic1isLocked"));

		string[] expected = { "You beat the Tiger Time !", "You beat the Dragon Time ! | You reach the Eagle Level !", "You beat the best time !" };
		// Waits of 250, 100 and 50 seconds are paired with the message each faster win must show,
		// one rank at a time.
		foreach (var (wait, message) in new[] { 250, 100, 50 }.Zip(expected)) {
			s.Press("Restart");
			s.Do("wait " + wait);
			s.Play();
			Assert.Contains(message, s.screen);
		}
		// Four wins, one of them with a shuffle: time rank 3, level 1, four completed, three
		// without shuffle.
		Assert.Equal(new[] { 3, 1, 4, 3 }, new[] { "time", "level", "gamesCompleted", "gamesWithoutShuffle" }.Select(k => PlayerPrefs.GetInt("classic0" + k)));

		for (int i = 1; i < 5; i++) {
			PlayerPrefs.SetInt("classic" + i + "isLocked", 0);
			// Layouts 1 to 3 get time rank 3 and layout 4 level rank 3, so one more Garden win
			// unlocks Steps, index 5.
			PlayerPrefs.SetInt("classic" + i + (i == 4 ? "level" : "time"), 3);
		}
		// Starts again after editing the preferences.
		s.Start();
		s.PlayClassic("Garden");
		s.Play();
		Assert.Contains("You reach the Tiger Level ! | Extra Layout Steps unlocked !", s.screen);
		Assert.Equal(0, PlayerPrefs.GetInt("classic5isLocked"));
	}
}
