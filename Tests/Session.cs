using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Runs the host as a user does: start, commands, the printed screen. Standard output and error
// are kept to read what the game printed and logged.
public class Session : IDisposable
{
	public readonly string prefs;
	public string screen;
	public readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	readonly TextWriter oldOut = Console.Out, oldErr = Console.Error;
	Player player;

	public Session(string prefsFile = null, string news = null)
	{
		prefs = prefsFile ?? Path.GetTempFileName();
		if (prefsFile == null) File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		string dir = news ?? Path.GetFullPath(Path.Combine(Application.dataPath, "..", "stubs", "news"));
		Environment.SetEnvironmentVariable("WWW_MAP", "https://news.example/news/android/=file://" + dir + "/");
		Console.SetOut(output);
		Console.SetError(errors);
		Start();
	}

	// A start of the game on the same preferences.
	public string Start()
	{
		player = new Player();
		return screen = player.Start();
	}

	public string Do(string command) { return screen = player.Do(command); }

	public string Press(string label, int nth = 0)
	{
		MatchCollection m = Regex.Matches(screen, @"\[(\d+)\] " + Regex.Escape(label) + @"( \(.*\))?$", RegexOptions.Multiline);
		Assert.True(m.Count > nth, "no button " + label + " in\n" + screen);
		return Do(m[nth].Groups[1].Value);
	}

	// From Home: the classic layout's details, then its game.
	public string PlayClassic(string layout)
	{
		Press("Classic");
		Press(layout);
		return Press("Play");
	}

	public string Scene { get { return Regex.Match(screen, "== (.*) ==").Groups[1].Value; } }

	public record Tile(string name, int face, string sprite, string colour, int x, int y, bool open);

	// The board's tiles; faces 34 and 35 have four sprites each, as the game draws them.
	public List<Tile> Tiles()
	{
		return Regex.Matches(screen, @"^tile (\d+): (\S+/(\d+)) (.*) at (\d+),(\d+) (clickable|-)$", RegexOptions.Multiline).Select(m => {
			int s = int.Parse(m.Groups[3].Value);
			return new Tile(m.Groups[1].Value, s < 34 ? s : s < 38 ? 34 : 35, m.Groups[2].Value, m.Groups[4].Value,
				int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value), m.Groups[7].Value == "clickable");
		}).ToList();
	}

	public string Click(Tile t) { return Do("click " + t.x + " " + t.y); }

	// Removes matching open pairs until the board is empty or an alert shows; a tile that covers
	// another goes first. With careless, pairs of uncovered tiles go first instead.
	public void Play(bool careless = false)
	{
		for (int i = 0; i < 100 && Scene == "Game" && !screen.Contains("] Quit"); i++) {
			List<Tile> tiles = Tiles();
			List<Tile> open = tiles.Where(t => t.open).ToList();
			if (open.Count == 0) return;
			Func<Tile, bool> covers = t => tiles.Any(c => !c.open && c.x == t.x && c.y == t.y);
			var pairs = from a in open from b in open where a != b && a.face == b.face orderby covers(a) || covers(b) ? (careless ? 1 : 0) : (careless ? 0 : 1) select (a, b);
			if (!pairs.Any()) return;
			var p = pairs.First();
			Click(p.a);
			Click(p.b);
		}
	}

	// No script failed on the way.
	public void Dispose()
	{
		Console.SetOut(oldOut);
		Console.SetError(oldErr);
		Assert.DoesNotContain("ERROR", errors.ToString());
	}
}
