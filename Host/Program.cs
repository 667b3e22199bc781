// The host: does the part of Unity's player. It loads Home, sends the focus, runs a frame for each
// command read from standard input and prints the screen as text after it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each command becomes at most a few frames, and every screen is rebuilt from the live objects;
/// only the button numbers and the sound counts carry over from one screen to the next.
/// </summary>
public class Player
{
	/// <summary>
	/// Refilled by each Screen call in printed order; Do presses buttons[n - 1], so a number refers
	/// to the screen printed last.
	/// </summary>
	List<Button> buttons = new List<Button>();
	/// <summary>
	/// Play counts as of the last screen, so a source that has played since then is printed once,
	/// on the next screen.
	/// </summary>
	Dictionary<AudioSource, int> played = new Dictionary<AudioSource, int>();
	/// <summary>
	/// Elapsed restarts it, so each frame gets the real time since the previous one.
	/// </summary>
	Stopwatch clock = Stopwatch.StartNew();

	public static void Main()
	{
		Player player = new Player();
		Console.Write(player.Start());
		string line;
		while ((line = Console.ReadLine()) != null) {
			string screen = player.Do(line);
			if (screen == null) break;
			Console.Write(screen);
		}
	}

	public string Start()
	{
		Engine.Reset();
		Engine.sceneBuilder = Scenes.Build;
		SceneManager.LoadScene("Home");
		// One zero-second frame after the load, before the focus gain.
		Frame(0);
		Engine.Focus(true);
		Settle();
		return Screen();
	}

	// Lets the news fetch that a focus gain started finish, as a player would before anyone looks.
	void Settle()
	{
		// The ten-second cap lets Settle return even if Engine.Busy never clears.
		Stopwatch waited = Stopwatch.StartNew();
		while (Engine.Busy && waited.Elapsed.TotalSeconds < 10) Frame(Elapsed());
	}

	// One command: a button's number, "click X Y", "wait S", "focus on|off"; "quit" gives null.
	public string Do(string command)
	{
		string[] w = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return Screen();
		if (w[0] == "quit") return null;
		// A number outside 1..Count matches no branch and gets the help line: with three buttons
		// listed, 4 is refused.
		if (int.TryParse(w[0], out int n) && n >= 1 && n <= buttons.Count) {
			buttons[n - 1].onClick.Invoke();
			Frame(Elapsed());
		} else if (w[0] == "click" && w.Length == 3) {
			Input.Click(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
			Frame(Elapsed());
		} else if (w[0] == "wait" && w.Length == 2) {
			// Waiting runs frames of at most one second: wait 2.5 runs frames of 1, 1 and 0.5.
			for (float s = float.Parse(w[1], CultureInfo.InvariantCulture); s > 0; s -= 1) Frame(Math.Min(s, 1));
			// Drops the real time the loop took, so the next command's frame does not get it.
			Elapsed();
		} else if (w[0] == "focus" && w.Length == 2) {
			Engine.Focus(w[1] == "on");
			Frame(Elapsed());
			Settle();
		} else {
			// No frame runs and Screen is not called, so the last screen's button numbers still
			// hold.
			return "? commands: a button's number, click X Y, wait S, focus on|off, quit\n";
		}
		return Screen();
	}

	float Elapsed()
	{
		float s = (float)clock.Elapsed.TotalSeconds;
		clock.Restart();
		return s;
	}

	void Frame(float seconds)
	{
		// Logged instead of thrown, so a failing frame leaves the command loop running and the
		// screen is still printed.
		try {
			Engine.Frame(seconds);
		} catch (Exception e) {
			UnityEngine.Debug.LogError(e);
		}
	}

	// The scene's name, visible texts and images, numbered buttons, the world's sprites, sounds.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
		buttons.Clear();
		GameObject top = null;
		// The last visible panel in modals order wins: with Details and AchievementBox both shown,
		// AchievementBox, added later, is the one listed.
		foreach (GameObject m in Scenes.modals) if (Visible(m)) top = m;
		// A panel that is shown covers the screen: only it is seen and pressed.
		foreach (GameObject go in Engine.Objects) {
			if (go.transform.parent == null && (top == null || go == top)) Show(go, 0, sb);
		}
		foreach (GameObject go in Engine.Objects) {
			SpriteRenderer r = go.GetComponent<SpriteRenderer>();
			if (r == null || go.transform.parent != null || !go.activeSelf) continue;
			Vector3 p = Camera.main == null ? go.transform.position : Camera.main.WorldToScreenPoint(go.transform.position);
			Collider2D box = go.GetComponent<Collider2D>();
			// A collider marks a tile, printed clickable or - by whether the collider is enabled.
			string kind = box == null ? go.name : "tile " + go.name;
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0}: {1} {2} at {3:0},{4:0}{5}\n", kind, r.sprite == null ? "-" : Resources.PathOf(r.sprite) ?? r.sprite.name,
				Colour(r.color), p.x, p.y, box == null ? string.Empty : box.enabled ? " clickable" : " -");
		}
		foreach (GameObject go in Engine.Objects) {
			AudioSource a = go.GetComponent<AudioSource>();
			if (a == null) continue;
			// A source not yet seen starts from zero, so plays before the first screen are
			// reported too.
			played.TryGetValue(a, out int before);
			if (a.played > before) sb.Append("sound: " + a.name + "\n");
			played[a] = a.played;
		}
		return sb.ToString();
	}

	// Inactive, or moved off-screen to x = -1000 as the scripts hide their panels.
	static bool Hidden(GameObject go)
	{
		return !go.activeSelf || go.transform.localPosition.x <= -1000;
	}

	static bool Visible(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (Hidden(t.gameObject)) return false;
		}
		return true;
	}

	void Show(GameObject go, int depth, StringBuilder sb)
	{
		if (Hidden(go)) return;
		string indent = new string(' ', depth * 2);
		Image image = go.GetComponent<Image>();
		Button button = go.GetComponent<Button>();
		bool shown = image == null || image.enabled;
		// A button whose Image is disabled is not listed as a button; it falls through as a plain
		// object, and its children, label included, are walked.
		if (button != null && shown) {
			Text label = go.transform.childCount > 0 ? go.transform.GetChild(0).GetComponent<Text>() : null;
			string sprite = image != null && image.sprite != null ? " (" + image.sprite.name + ")" : string.Empty;
			string number = "-";
			// Disabled or non-interactable buttons print [-] and take no number.
			if (button.enabled && button.interactable) {
				buttons.Add(button);
				number = buttons.Count.ToString();
			}
			sb.Append(indent + "[" + number + "] " + Plain(label != null && label.gameObject.activeSelf ? label.text : go.name) + sprite + "\n");
			// The children are not walked, so the label is not printed a second time under its
			// button.
			return;
		}
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled && text.text != string.Empty) sb.Append(indent + Plain(text.text) + "\n");
		if (image != null && shown && image.sprite != null) {
			sb.Append(indent + go.name + ": " + image.sprite.name);
			// Selectors also print their rounded world position, which shows where they have
			// moved.
			if (go.name.EndsWith("Selector")) sb.AppendFormat(CultureInfo.InvariantCulture, " @{0:0},{1:0}", go.transform.position.x, go.transform.position.y);
			sb.Append("\n");
		}
		for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1, sb);
	}

	static string Plain(string text)
	{
		// A label of <b>Best</b>, a line break and Time becomes Best | Time.
		return Regex.Replace(text, "<[^>]*>", string.Empty).Replace("\n", " | ");
	}

	static string Colour(Color c)
	{
		// Equal r, g and b give white or grey, anything else only colour; alpha is added below 1:
		// (0.68, 0.68, 0.68, 1) prints grey 0.68 and (1, 1, 1, 0.5) prints white alpha 0.50.
		string s = c.r == c.g && c.g == c.b ? (c.r == 1 ? "white" : "grey " + c.r.ToString("0.00", CultureInfo.InvariantCulture)) : "colour";
		return c.a < 1 ? s + " alpha " + c.a.ToString("0.00", CultureInfo.InvariantCulture) : s;
	}
}
