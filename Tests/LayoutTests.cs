/*
 * Saves a cLayout's fields to PlayerPrefs and reads them back through a new cLayout of the same
 * mode and index, then checks the lock key, the saved file name and that Delete removes the keys.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LayoutTests
{
	[Fact]
	public void LayoutKeepsItsStatsAndLockThroughPlayerPrefs()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Sprite thumbnail = new Sprite { name = "Garden" };
		cLayout layout = new cLayout("classic", 3, thumbnail, false);
		layout.time = 2;
		layout.level = 1;
		layout.gamesPlayed = 5;
		layout.personalBest = 1234;
		layout.Save();

		cLayout back = new cLayout("classic", 3, thumbnail, false);
		Assert.Equal(new[] { 2, 1, 5, 1234 }, new[] { back.time, back.level, back.gamesPlayed, back.personalBest });
		Assert.Equal("Garden", PlayerPrefs.GetString("classic3filename"));
		Assert.Equal(0, new cLayout("classic", 3, thumbnail, true).gamesPlayed);

		layout.isLocked = true;
		layout.Save();
		Assert.Equal(1, PlayerPrefs.GetInt("classic3isLocked"));

		layout.Delete();
		Assert.False(PlayerPrefs.HasKey("classic3isLocked"));
		Assert.Equal(0, new cLayout("classic", 3, thumbnail, false).gamesPlayed);
	}
}
