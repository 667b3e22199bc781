/*
 * Drives the host through a Session from a fresh start: the defaults saved on first start, what a
 * second Start brings back, each Home screen and the way back, the classic pages, layout details,
 * daily favorites, graphics and options choices, and the day change on focus regain. The checks
 * read both the printed screen and PlayerPrefs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The start, the menus and lists, graphics, options and a new day, driven through the host.
public class MenuTests
{
	/// <summary>
	/// The six filenames stored under daily0 to daily5; an unset key reads as an empty string.
	/// </summary>
	static string[] Dailies() { return Enumerable.Range(0, 6).Select(i => PlayerPrefs.GetString("daily" + i + "filename")).ToArray(); }

	[Fact]
	public void FirstStartSavesDefaultsAndShowsHome()
	{
		using Session s = new Session();
		Assert.Equal("Home", s.Scene);
		// Defaults on first start: shading 1, sound 1, the first tileset and background, and
		// today's day.
		Assert.Equal(new[] { 1, 1, 0, 0, DateTime.Now.DayOfYear }, new[] { "shadingMode", "soundEffects", "tilesetID", "backgroundID", "dayOfTheYear" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(0, PlayerPrefs.GetInt("classic0isLocked"));
		// Only layout 0 starts unlocked; layouts 1 to 23 are locked, 24 in all.
		Assert.All(Enumerable.Range(1, 23), i => Assert.Equal(1, PlayerPrefs.GetInt("classic" + i + "isLocked")));
		// Six distinct dailies, each naming a file that exists.
		Assert.Equal(6, Dailies().Distinct().Count(n => File.Exists(Application.dataPath + "/Resources/Layouts/Daily/" + n + ".bytes")));
	}

	[Fact]
	public void SecondStartBringsBackSettingsUnlocksAndFavorites()
	{
		using Session s = new Session();
		s.Press("Daily");
		string daily = s.screen;
		s.Press("Favorite");
		s.Press("Home");
		s.Press("Options");
		s.Press("Shading: Occlusion");
		s.Press("Home");
		PlayerPrefs.SetInt("classic1isLocked", 0);

		s.Start();
		s.Press("Daily");
		// The first four lines match the earlier screen, except that the first daily's favorite
		// now shows On.
		Assert.Equal(daily.Replace("Favorite_Off", "Favorite_On").Split('\n')[..4], s.screen.Split('\n')[..4]);
		s.Press("Home");
		s.Press("Favorites");
		// One favorite is saved, so five slots are Empty.
		Assert.Equal(5, s.screen.Split('\n').Count(l => l.Contains("Empty")));
		s.Press("Home");
		s.Press("Classic");
		Assert.Contains("[2] Tower", s.screen);
		s.Press("Home");
		s.Press("Options");
		// Pressing Shading once moved it from Occlusion to Z-Order, and that choice came back
		// after Start.
		Assert.Contains("Shading: Z-Order", s.screen);
	}

	[Fact]
	public void HomeOpensEachScreenAndEachComesBack()
	{
		using Session s = new Session();
		foreach (string screen in new[] { "Classic", "Daily", "Favorites", "Graphics", "Options" }) {
			s.Press(screen);
			Assert.Equal(screen, s.Scene);
			s.Press("Home");
			Assert.Equal("Home", s.Scene);
			// Each press plays the click.
			Assert.Contains("sound: ClickSound", s.screen);
		}
	}

	[Fact]
	public void ClassicListHasFourPagesAndOpensOnTheLastPlayedPage()
	{
		using Session s = new Session();
		// Unlocks Wall, index 7, which sits on the second page of six, so it can be played.
		PlayerPrefs.SetInt("classic7isLocked", 0);
		s.Start();
		s.Press("Classic");
		// Six slots per page, so 24 layouts fill four pages.
		Assert.Equal(6, s.screen.Split('\n').Count(l => l.Contains("Thumbnail:")));
		Assert.Contains("Garden", s.screen);
		s.Press("Locker");
		Assert.Contains("Layout Locked", s.screen);
		Assert.Contains("To unlock this layout, complete the layout | Garden without shuffle", s.screen);
		s.Press("OK");
		// Three steps right reach the last page.
		s.Press(">");
		s.Press(">");
		s.Press(">");
		Assert.Contains("Palace", s.screen);
		s.Press("Locker", 5);
		Assert.Contains("in all the layouts of this page", s.screen);
		s.Press("OK");
		s.Press("<");
		// Two steps left return to page two, where Wall is.
		s.Press("<");
		s.Press("Wall");
		s.Press("Play");
		Assert.Equal("Game", s.Scene);
		s.Press("Pause");
		s.Press("Quit");
		Assert.Equal("Classic", s.Scene);
		// Quitting reopens the list on Wall's page, so Garden is not shown.
		Assert.Contains("Wall", s.screen);
		Assert.DoesNotContain("Garden", s.screen);
	}

	[Fact]
	public void DetailsShowStatsAndAchievements()
	{
		using Session s = new Session();
		s.Press("Classic");
		s.Press("Garden");
		Assert.Contains("Garden", s.screen);
		// An unplayed layout shows zero counts and no times.
		Assert.Contains("0 | 0 | 0 | ... | ...", s.screen);
		Assert.Equal(6, s.screen.Split('\n').Count(l => l.Contains("_NoInfo)")));
		s.Press("Tiger Time");
		Assert.Contains("You need to complete this layout | in less than 5:00.0 minutes to earn | the Tiger Time Achievement", s.screen);
		s.Press("OK");
		s.Press("Back");
		// Back hides the details panel along with its Play button.
		Assert.DoesNotContain("Play", s.screen);
		s.Press("Garden");
		s.Press("Play");
		Assert.Equal("Game", s.Scene);
	}

	[Fact]
	public void DailyToggleAddsAndRemovesAFavoriteAndSaysWhenAllAreTaken()
	{
		using Session s = new Session();
		s.Press("Daily");
		s.Press("Favorite");
		Assert.Contains("Favorite_On", s.screen);
		Assert.Equal(Dailies()[0], PlayerPrefs.GetString("favorites0filename"));
		s.Press("Favorite");
		Assert.DoesNotContain("Favorite_On", s.screen);
		Assert.False(PlayerPrefs.HasKey("favorites0filename"));

		// Daily files that are not among today's six.
		string[] others = Directory.GetFiles(Application.dataPath + "/Resources/Layouts/Daily").Select(Path.GetFileNameWithoutExtension).Except(Dailies()).ToArray();
		// Favorites 0 and 1 hold other files and favorites 2 to 5 hold today's dailies 2 to 5, so
		// four Daily slots show On and all six favorites are taken.
		for (int i = 0; i < 6; i++) PlayerPrefs.SetString("favorites" + i + "filename", i < 2 ? others[i] : Dailies()[i]);
		s.Start();
		s.Press("Daily");
		Assert.Equal(4, s.screen.Split('\n').Count(l => l.Contains("Favorite_On")));
		s.Press("Favorite");
		Assert.Contains("All six favorites are taken", s.screen);
		s.Press("OK");
		Assert.Equal("Daily", s.Scene);
	}

	[Fact]
	public void FavoritesRemoveOneAfterConfirmLeavingAnEmptySlot()
	{
		using Session s = new Session();
		s.Press("Daily");
		s.Press("Favorite");
		s.Press("Favorite", 1);
		s.Press("Home");
		s.Press("Favorites");
		string[] names = Dailies()[..2];
		// The six slots' names, or Empty.
		Func<string[]> slots = () => s.screen.Split('\n').Where(l => l.Contains("] ") && !l.Contains("Favorite") || l.Trim() == "Empty").Take(6).Select(l => l.Split("] ").Last().Trim()).ToArray();
		Assert.Equal(new[] { names[0], names[1], "Empty", "Empty", "Empty", "Empty" }, slots());
		s.Press("Favorite");
		Assert.Contains("Remove this layout from favorites?", s.screen);
		s.Press("OK");
		// Removing the first favorite empties its slot without moving the second one.
		Assert.Equal(new[] { "Empty", names[1], "Empty" }, slots()[..3]);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("favorites0filename"));
	}

	[Fact]
	public void GraphicsChoiceMovesSelectorsIsSavedOnHomeAndUsedByTheGame()
	{
		using Session s = new Session();
		s.Press("Graphics");
		// At first the tile selector sits at Tileset 1: x -150, in the group at y 200.
		Assert.Contains("TileSelector: Selector @-150,200", s.screen);
		s.Press("Tileset 2");
		s.Press("Background 2");
		Assert.Contains("TileSelector: Selector @150,200", s.screen);
		Assert.Contains("BackgroundSelector: Selector @150,-200", s.screen);
		s.Press("Home");

		s.Start();
		s.Press("Graphics");
		Assert.Contains("TileSelector: Selector @150,200", s.screen);
		s.Press("Home");
		s.PlayClassic("Garden");
		// The second choices, index 1, give Background_01 and tile sprites under Tiles_01.
		Assert.Contains("Background: Background_01", s.screen);
		Assert.All(s.Tiles(), t => Assert.StartsWith("Tiles_01/", t.sprite));
	}

	[Fact]
	public void OptionsCycleShadingSwitchSoundAndDeleteData()
	{
		using Session s = new Session();
		s.Press("Options");
		s.Press("Shading: Occlusion");
		s.Press("Shading: Z-Order");
		Assert.Contains("Shading: None", s.screen);
		s.Press("Sound Effects: ON");
		Assert.Contains("Sound Effects: OFF", s.screen);
		s.Press("Home");
		// With sound off, no sound lines appear.
		Assert.DoesNotContain("sound:", s.screen);

		s.Start();
		s.Press("Options");
		Assert.Contains("Shading: None", s.screen);
		Assert.Contains("Sound Effects: OFF", s.screen);
		PlayerPrefs.SetInt("classic1isLocked", 0);
		s.Press("Delete data");
		Assert.Contains("Delete all your data?", s.screen);
		s.Press("OK");
		// Deleting data restores the defaults, locks Tower again and stores six new dailies.
		Assert.Contains("Shading: Occlusion", s.screen);
		Assert.Contains("Sound Effects: ON", s.screen);
		Assert.Equal(1, PlayerPrefs.GetInt("classic1isLocked"));
		Assert.Equal(6, Dailies().Distinct().Count(n => n != string.Empty));
		s.Press("Home");
		s.Press("Classic");
		Assert.Contains("[-] Tower", s.screen);
	}

	[Fact]
	public void RegainingFocusOnAnotherDayGoesHomeWithNewDailies()
	{
		using Session s = new Session();
		s.Press("Daily");
		s.Press(Dailies()[0]);
		s.Press("Play");
		s.Press("Pause");
		s.Press("Quit");
		Assert.Equal(1, PlayerPrefs.GetInt("daily0gamesPlayed"));

		// Sets the remembered day to the next one, wrapping 365 to 1, so the focus regain sees a
		// different day.
		MainManager.instance.dayOfTheYear = DateTime.Now.DayOfYear % 365 + 1;
		s.Do("focus off");
		s.Do("focus on");
		Assert.Equal("Home", s.Scene);
		// Back on Home, the saved day is today's and the daily stats are cleared.
		Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("dayOfTheYear"));
		Assert.Equal(0, PlayerPrefs.GetInt("daily0gamesPlayed"));
	}
}
