// The host's part of Unity: each scene built in code as the Unity scene would hold it, with the
// prefabs its scripts instantiate. Hidden panels start at x = -1000 as the scripts expect.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Player.Start installs Build as the engine's scene builder. Each builder creates its objects
/// directly, wires buttons to the scene scripts' methods, and registers covering panels in modals,
/// which Player.Screen reads to choose the panel on top.
/// </summary>
public static class Scenes
{
	// The classic layout files in play order.
	static readonly string[] classicOrder = {
		"Garden", "Tower", "Bridge", "Pyramid", "Cross", "Steps",
		"Fortress", "Wall", "Arrow", "Diamond", "Ladder", "Gate",
		"Crown", "Castle", "Spiral", "Star", "Temple", "Mountain",
		"River", "Moon", "Frame", "Hill", "Turtle", "Palace" };

	/// <summary>
	/// Built on the first Home and kept for the process, so every later Home hands MainManager the
	/// same Sprite arrays.
	/// </summary>
	static Sprite[] classicFiles, dailyFiles;

	// Panels that cover the screen, in drawing order: the last one shown takes the presses.
	public static List<GameObject> modals = new List<GameObject>();

	/// <summary>
	/// Matches the name ignoring case and returns its canonical spelling; an unknown name throws.
	/// modals is cleared first, so a panel of the previous scene is never taken as the top one.
	/// </summary>
	public static string Build(string name)
	{
		modals.Clear();
		switch (name.ToLowerInvariant()) {
			case "home": Home(); return "Home";
			case "classic": Layouts(ePlayMode.Classic); return "Classic";
			case "daily": Layouts(ePlayMode.Daily); return "Daily";
			case "favorites": Layouts(ePlayMode.Favorites); return "Favorites";
			case "graphics": Graphics(); return "Graphics";
			case "options": Options(); return "Options";
			case "game": Game(); return "Game";
		}
		throw new ArgumentException("no scene " + name);
	}

	static void Home()
	{
		GameObject main = new GameObject("MainManager");
		MainManager mm = main.AddComponent<MainManager>();
		mm.newsManager = main.AddComponent<NewsManager>();
		// These object names are what Player.Screen prints after sound: when a source has played.
		mm.clicSound = Obj("ClickSound", main.transform).AddComponent<AudioSource>();
		mm.clicTile = Obj("TileSound", main.transform).AddComponent<AudioSource>();
		if (classicFiles == null) {
			classicFiles = Array.ConvertAll(classicOrder, Spr);
			// Every .bytes file under Resources/Layouts/Daily counts; the ordinal sort makes the
			// order independent of the file system's listing and of culture.
			string[] daily = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", "Layouts", "Daily"), "*.bytes");
			Array.Sort(daily, StringComparer.Ordinal);
			// Each sprite is named after its file, without the extension.
			dailyFiles = Array.ConvertAll(daily, f => Spr(Path.GetFileNameWithoutExtension(f)));
		}
		mm.classicFiles = classicFiles;
		mm.dailyFiles = dailyFiles;

		SceneHome home = Obj("Home").AddComponent<SceneHome>();
		Label("Title", home.transform, "Mahjong");
		Btn("Classic", home.transform, home.SceneClassic);
		Btn("Daily", home.transform, home.SceneDaily);
		Btn("Favorites", home.transform, home.SceneFavorites);
		Btn("Graphics", home.transform, home.SceneGraphics);
		Btn("Options", home.transform, home.SceneOptions);
		NewsBanner();
	}

	static void NewsBanner()
	{
		// The banner and its child start with their Images disabled and the Button disabled, so
		// Screen lists neither until a script turns them on.
		GameObject banner = Obj("NewsBanner", null, 0, -450);
		banner.AddComponent<Image>().enabled = false;
		GameObject image = Obj("Banner", banner.transform);
		image.AddComponent<Image>().enabled = false;
		image.AddComponent<Button>().enabled = false;
	}

	static void Layouts(ePlayMode mode)
	{
		SceneLayouts sl = Obj("Layouts").AddComponent<SceneLayouts>();
		sl.mode = mode;
		Label("Title", sl.transform, mode + " layouts");

		// Only the classic list scrolls: four page objects under Content, with < and > wired to
		// the snap scroller.
		if (mode == ePlayMode.Classic) {
			GameObject scroller = Obj("Scroller", sl.transform);
			ScrollSnapRect snap = scroller.AddComponent<ScrollSnapRect>();
			sl.container = Obj("Content", scroller.transform);
			for (int i = 0; i < 4; i++) Obj("Page " + (i + 1), sl.container.transform);
			Btn("<", sl.transform, snap.PreviousScreen);
			Btn(">", sl.transform, snap.NextScreen);
		} else {
			// Daily and Favorites put their slots in a single container.
			sl.container = Obj("Slots", sl.transform);
		}
		sl.prefabUnlocked = Slot(false);
		sl.prefabLocked = Slot(true);
		Btn("Home", sl.transform, sl.SceneHome);
		NewsBanner();

		// The details panel with its six achievement buttons.
		GameObject panel = Modal("Details");
		LayoutDetails details = panel.AddComponent<LayoutDetails>();
		sl.layoutDetails = details;
		details.title = Label("Name", panel.transform, string.Empty);
		Label("Labels", panel.transform, "Played\nCompleted\nWithout shuffle\nBest time\nAverage time");
		details.statistics = Label("Statistics", panel.transform, string.Empty);
		// Three time ranks come first, then three level ranks. Sprite i is the earned look and i +
		// 6 the _NoInfo look, so Tiger_Time is at 1 and Tiger_Time_NoInfo at 7.
		string[] ranks = { "Eagle_Time", "Tiger_Time", "Dragon_Time", "Eagle_Level", "Tiger_Level", "Dragon_Level" };
		details.achievementsButtonSprites = new Sprite[12];
		details.buttons = new Image[6];
		for (int i = 0; i < 6; i++) {
			// A fresh copy on each pass, because a lambda capturing i would see its final value 6
			// in every button.
			int id = i;
			details.achievementsButtonSprites[i] = Spr(ranks[i]);
			details.achievementsButtonSprites[i + 6] = Spr(ranks[i] + "_NoInfo");
			// Underscores become spaces in the label, so Eagle_Time is listed as Eagle Time.
			details.buttons[i] = Btn(ranks[i].Replace('_', ' '), panel.transform, delegate { sl.ButtonAchievement(id); }).GetComponent<Image>();
		}
		Btn("Back", panel.transform, sl.ButtonBack);
		Btn("Play", panel.transform, sl.SceneGame);

		GameObject box = Modal("AchievementBox");
		sl.achievementBox = box.AddComponent<MessageBox>();
		sl.achievementBox.title = Label("Title", box.transform, string.Empty);
		sl.achievementBox.message = Label("Message", box.transform, string.Empty);
		// The OK button hands its own box to ButtonHideMessageBox.
		Btn("OK", box.transform, delegate { sl.ButtonHideMessageBox(box); });

		// Classic leaves messageBox unset. Daily's OK and Favorites' Cancel both call ButtonOK,
		// while Favorites' OK calls RemoveFromFavorites.
		if (mode == ePlayMode.Daily) {
			sl.messageBox = Modal("MessageBox");
			Label("Message", sl.messageBox.transform, "All six favorites are taken: remove one first.");
			Btn("OK", sl.messageBox.transform, sl.ButtonOK);
		} else if (mode == ePlayMode.Favorites) {
			sl.messageBox = Modal("MessageBox");
			Label("Message", sl.messageBox.transform, "Remove this layout from favorites?");
			Btn("OK", sl.messageBox.transform, sl.RemoveFromFavorites);
			Btn("Cancel", sl.messageBox.transform, sl.ButtonOK);
		}
	}

	// A layout slot; the locked one's Locker covers the slot, so the slot itself can't be pressed.
	static GameObject Slot(bool locked)
	{
		GameObject root = Prefab(locked ? "LockedSlot" : "Slot", null);
		SlotLayout slot = root.AddComponent<SlotLayout>();
		// Title is the Open button's first and only child, so Screen prints the slot's title text
		// as that button's label.
		slot.buttonSlot = Prefab("Open", root.transform).AddComponent<Button>();
		slot.buttonSlot.gameObject.AddComponent<Image>();
		// A locked slot's Open button prints [-] and gets no number.
		slot.buttonSlot.interactable = !locked;
		slot.title = Prefab("Title", slot.buttonSlot.transform).AddComponent<Text>();
		slot.thumbnail = Prefab("Thumbnail", root.transform).AddComponent<Image>();
		slot.time = Prefab("Time", root.transform).AddComponent<Image>();
		slot.level = Prefab("Level", root.transform).AddComponent<Image>();
		slot.buttonLocker = Prefab("Locker", root.transform).AddComponent<Button>();
		// Locker is active only in the locked prefab.
		slot.buttonLocker.gameObject.SetActive(locked);
		slot.buttonFavorites = Prefab("Favorite", root.transform).AddComponent<Button>();
		ButtonSwitcher switcher = slot.buttonFavorites.gameObject.AddComponent<ButtonSwitcher>();
		switcher.spriteOff = Spr("Favorite_Off");
		switcher.spriteOn = Spr("Favorite_On");
		// The favorite toggle starts with the Off sprite and inactive, so Screen does not show it
		// until a script activates it.
		slot.buttonFavorites.gameObject.AddComponent<Image>().sprite = switcher.spriteOff;
		slot.buttonFavorites.gameObject.SetActive(false);
		return root;
	}

	static void Graphics()
	{
		SceneGraphics sg = Obj("Graphics").AddComponent<SceneGraphics>();
		Label("Title", sg.transform, "Graphics");
		// The groups sit at y 200 and -200, each holding buttons at x -150 and 150 (i * 300 -
		// 150); the selectors are printed at these same positions.
		sg.tileButtons = Obj("Tilesets", sg.transform, 0, 200);
		sg.backgroundButtons = Obj("Backgrounds", sg.transform, 0, -200);
		for (int i = 0; i < 2; i++) {
			int id = i;
			Btn("Tileset " + (i + 1), sg.tileButtons.transform, delegate { sg.ButtonTileset(id); }, i * 300 - 150);
			Btn("Background " + (i + 1), sg.backgroundButtons.transform, delegate { sg.ButtonBackground(id); }, i * 300 - 150);
		}
		// Names ending in Selector make Screen print their positions.
		sg.tileSelector = Obj("TileSelector", sg.transform);
		sg.tileSelector.AddComponent<Image>().sprite = Spr("Selector");
		sg.backgroundSelector = Obj("BackgroundSelector", sg.transform);
		sg.backgroundSelector.AddComponent<Image>().sprite = Spr("Selector");
		Btn("Home", sg.transform, sg.SceneHome);
	}

	static void Options()
	{
		SceneOptions so = Obj("Options").AddComponent<SceneOptions>();
		Label("Title", so.transform, "Options");
		// Caption hands the scene the button's label Text, so whatever caption the scene writes
		// becomes the button's printed name.
		so.txtShadingMode = Btn("Shading", so.transform, so.ButtonShadingMode).Caption();
		so.txtSoundEffects = Btn("Sound", so.transform, so.ButtonSoundEffects).Caption();
		Btn("Delete data", so.transform, so.ButtonDeleteDataAlert);
		Btn("Home", so.transform, so.SceneHome);
		so.alertBox = Modal("AlertBox");
		Label("Message", so.alertBox.transform, "Delete all your data?");
		Btn("OK", so.alertBox.transform, so.ButtonDeleteData);
		Btn("Cancel", so.alertBox.transform, so.ButtonAlertOk);
	}

	static void Game()
	{
		// The camera sits at z -10, in front of the background at z 10.
		GameObject cam = Obj("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>().orthographicSize = 6.4f;

		GameObject go = Obj("Game");
		GameManager gm = go.AddComponent<GameManager>();
		SceneGame sg = go.AddComponent<SceneGame>();
		// A root SpriteRenderer without a collider, so Screen lists it as Background: followed by
		// its sprite.
		gm.background = Obj("Background", null, 0, 0).AddComponent<SpriteRenderer>();
		gm.background.transform.position = new Vector3(0, 0, 10);

		GameObject tile = Prefab("Tile", null);
		tile.AddComponent<SpriteRenderer>();
		// The collider makes Screen list tile objects as tiles with their clickable state; Shadow
		// is a child and is not listed, since only roots' sprites are.
		tile.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.64f);
		Prefab("Shadow", tile.transform).AddComponent<SpriteRenderer>();
		gm.tilePrefab = tile;
		gm.selectPrefab = Prefab("Select", null);
		gm.selectPrefab.AddComponent<SpriteRenderer>();
		gm.helpPrefab = Prefab("Help", null);
		gm.helpPrefab.AddComponent<SpriteRenderer>();
		gm.helpPrefab.SetActive(false);

		Transform ui = Obj("Interface").transform;
		// GameManager and SceneGame write to the same title Text.
		gm.title = sg.title = Label("Title", ui, string.Empty);
		Label("LeftNames", ui, "Tiles\nFree pairs");
		gm.leftValues = Label("LeftValues", ui, string.Empty);
		gm.rightNames = Label("RightNames", ui, string.Empty);
		gm.rightValues = Label("RightValues", ui, string.Empty);
		gm.btnUndo = Btn("Undo", ui, gm.ButtonUndo);
		gm.btnHelp = Btn("Help", ui, gm.ButtonHelp);
		gm.btnSuperHelp = Btn("Super help", ui, gm.ButtonSuperHelp);
		gm.btnShuffle = Btn("Shuffle", ui, gm.ButtonShuffle);
		// Zoom starts with buttons[0], Zoom_In; after one press the game tests expect Zoom_Out.
		gm.buttons = new Sprite[] { Spr("Zoom_In"), Spr("Zoom_Out") };
		gm.btnZoom = Btn("Zoom", ui, gm.ButtonZoom);
		gm.btnZoom.GetComponent<Image>().sprite = gm.buttons[0];
		gm.btnPause = Btn("Pause", ui, gm.ButtonPause);
		gm.btnWin = Btn("Win", ui, gm.ButtonWin);
		Btn("Home", ui, gm.SceneHome);

		gm.menuPause = Modal("PauseMenu");
		Label("Title", gm.menuPause.transform, "Paused");
		Btn("Resume", gm.menuPause.transform, gm.ButtonResume);
		Btn("Restart", gm.menuPause.transform, gm.ButtonRestart);
		Btn("Quit", gm.menuPause.transform, gm.ButtonQuit);

		// Children 1, 2 and 3: the win, loss or time-out, and shuffle boxes, each with its Text first.
		gm.menuAlert = Modal("AlertMenu");
		// Shade comes first and takes index 0, which puts the three boxes at 1, 2 and 3.
		Obj("Shade", gm.menuAlert.transform);
		foreach (string box in new[] { "WinBox", "LossBox", "ShuffleBox" }) {
			// Each box starts at x -1000, hidden inside a panel that is itself hidden.
			Transform t = Obj(box, gm.menuAlert.transform, -1000).transform;
			// The label is created first, which makes its Text child 0 of each box.
			Label("Message", t, string.Empty);
			if (box == "ShuffleBox") {
				Btn("Shuffle", t, gm.ButtonAlertShuffle);
			} else {
				Btn("Restart", t, gm.ButtonRestart);
			}
			Btn("Quit", t, gm.ButtonQuit);
			// Only the win box offers Home.
			if (box == "WinBox") Btn("Home", t, sg.SceneHome);
		}
	}

	// - parts -

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		// Set after parenting, so x and y are local to the parent; z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Prefab(string name, Transform parent)
	{
		// Sets no position, unlike Obj.
		GameObject go = new GameObject(name, true);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject Modal(string name)
	{
		// At x -1000 the panel counts as hidden until a script moves it; modals keeps creation
		// order, which decides which panel is on top.
		GameObject go = Obj(name, null, -1000);
		modals.Add(go);
		return go;
	}

	static Sprite Spr(string name)
	{
		// A sprite with only a name and no image.
		return new Sprite { name = name };
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(string label, Transform parent, UnityAction onClick, float x = 0)
	{
		// The object takes the label as its name. The Label child is the first child, which Screen
		// and Caption rely on.
		GameObject go = Obj(label, parent, x);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(onClick);
		Label("Label", go.transform, label);
		return b;
	}

	static Text Caption(this Button b)
	{
		// Child 0 is the Label that Btn created.
		return b.transform.GetChild(0).GetComponent<Text>();
	}
}
