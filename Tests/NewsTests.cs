/*
 * Checks the Home screen's news banner through Session, whose WWW_MAP sends the news address to a
 * local folder of lists and images. One test presses the banner and reads the printed OpenURL
 * before and after a focus round trip. The other expects no banner for each bad or missing list.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The news banner from the news list and its image.
public class NewsTests
{
	[Fact]
	public void BannerShowsAnotherGameAndOpensItsStorePage()
	{
		using Session s = new Session();
		Assert.Contains("Banner (banner_a.png)", s.screen);
		s.Press("Banner");
		Assert.Contains("OpenURL market://details?id=com.example.tilegarden", s.output.ToString());
		s.Press("Classic");
		Assert.Contains("Banner (banner_a.png)", s.screen);

		// A new fetch keeps the entry already shown.
		s.Do("focus off");
		s.Do("focus on");
		// Cleared so that the check below sees only the second press's OpenURL and not the first
		// one.
		s.output.GetStringBuilder().Clear();
		s.Press("Banner");
		Assert.Contains("com.example.tilegarden", s.output.ToString());
	}

	[Fact]
	public void NoBannerWithoutStoreIdForAnotherWidthOrWithoutList()
	{
		string stubs = Path.Combine(Application.dataPath, "..", "stubs", "news");
		foreach (string list in new[] { "Other|https://news.example/news/android/banner_a.png", "Other|https://news.example/news/android/banner_wide.png|com.example.other", null }) {
			// Each case gets a fresh folder, so no list from an earlier case is read.
			string dir = Directory.CreateTempSubdirectory().FullName;
			foreach (string png in new[] { "banner_a.png", "banner_wide.png" }) File.Copy(Path.Combine(stubs, png), Path.Combine(dir, png));
			if (list != null) File.WriteAllText(Path.Combine(dir, "news_temp.txt"), "1\n" + list + "\n");
			using Session s = new Session(null, dir);
			Assert.Equal("Home", s.Scene);
			Assert.DoesNotContain("Banner", s.screen);
			if (list == null) Assert.Contains("Error .. ", s.errors.ToString());
		}
	}
}
