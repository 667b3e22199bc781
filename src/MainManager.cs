/*
 * Keeps game-wide state in one persistent object: settings, the classic, daily and favorite layout
 * lists, and the layout and page being played. Awake keeps a single copy alive across scenes and
 * calls Init, which either reloads everything from PlayerPrefs or writes first-run defaults. The
 * six daily layouts are picked by a generator seeded with the day of the year. CheckDay redoes
 * that pick when the app regains focus on a new day. Scene scripts read and change these fields
 * through instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using System;

public class MainManager : MonoBehaviour 
{
	#region singleton + init

	/// <summary>
	/// Set in Awake; scene scripts reach every shared field through it.
	/// </summary>
	public static MainManager instance = null;


	#endregion
	#region variables

	[Header("UI")]
	public NewsManager newsManager;

	[Header("Sounds")]
	public AudioSource clicSound;
	public AudioSource clicTile;

	[Header("Prefabs")]
	public GameObject prefabAlertBox;

	[Header("Parameters")]
	public int tilesetID;
	public int backgroundID;
	/// <summary>
	/// Classic page remembered across scene loads; SceneLayouts.SceneGame sets it to the played
	/// layout's id divided by six.
	/// </summary>
	public int currentPage;

	[Header("Layout Files")]
	public int dayOfTheYear;
	public Sprite[] classicFiles;
	public Sprite[] dailyFiles;
	/// <summary>
	/// Parallel to dailyFiles, so a stored file name can be turned back into its sprite with
	/// Array.IndexOf.
	/// </summary>
	string[] dailyFileNames;

	[Header("Layouts Lists")]
	// 0 -> 23 : 24 CLASSIC layouts
	public cLayout[] classicLayouts;
	public cLayout[] dailyLayouts;
	/// <summary>
	/// Six slots; a null entry is an empty favorite slot.
	/// </summary>
	public cLayout[] favoritesLayouts;

	[Header("Options")]
	public int shadingMode = 1;
	/// <summary>
	/// Scene scripts play click sounds only when this is 1.
	/// </summary>
	public int soundEffects = 1;

	[Header("Game")]
	public cLayout currentLayout;

	GameObject alert;

	public bool debug = true;

	#endregion
	#region unity cycle

	/// <summary>
	/// Regaining focus rechecks the date, so a session left open past midnight gets new daily
	/// layouts.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if(hasFocus) CheckDay ();
	}

	void Awake () 
	{
		GameObject manager = GameObject.Find ("MainManager");

		// Only the object Find returns survives; any other copy, such as one created when its
		// scene loads again, destroys itself.
		if(manager != gameObject) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);

			instance = this;

			if(dailyFiles.Length == 0) {
				Debug.LogError ("no daily files !!");
				return;
			}

			// Built before Init because Init and CheckDay map saved file names to sprites through
			// this array.
			dailyFileNames = new string[dailyFiles.Length];

			for(int i = 0; i < dailyFiles.Length; i++) {
				dailyFileNames[i] = dailyFiles [i].name;
			}

			Init ();
		}
	}

	#endregion
	#region init

	public void Init()
	{

		if (debug) {
			foreach (Sprite sp in classicFiles) {
				if (!File.Exists (Application.dataPath + "/Resources/Layouts/Classic/" + sp.name + ".bytes")) {
					Debug.LogError ("Classic layout file '" + sp.name + "' does NOT exist !");
				}
			}
			foreach (Sprite sp in dailyFiles) {
				if (!File.Exists (Application.dataPath + "/Resources/Layouts/Daily/" + sp.name + ".bytes")) {
					Debug.LogError ("Daily layout file '" + sp.name + "' does NOT exist !");
				}
			}
		}

		classicLayouts = new cLayout[Constants.NB_LAYOUTS];
		dailyLayouts = new cLayout[6];
		favoritesLayouts = new cLayout[6];

		// The shadingMode key is written only by SaveParameters, so its absence marks a first run.
		if (PlayerPrefs.HasKey ("shadingMode")) {
			
			shadingMode = PlayerPrefs.GetInt ("shadingMode");
			soundEffects = PlayerPrefs.GetInt ("soundEffects");

			tilesetID = PlayerPrefs.GetInt ("tilesetID");
			backgroundID = PlayerPrefs.GetInt ("backgroundID");

			dayOfTheYear = PlayerPrefs.GetInt ("dayOfTheYear");
			// Favorites are loaded before CheckDay, because a new day's NewDay looks for matching
			// favorites through SceneLayouts.HasSibling.
			for (int id = 0; id < 6; id++) {
				string file_name = PlayerPrefs.GetString ("favorites" + id + "filename");
				if (file_name != string.Empty) {
					favoritesLayouts [id] = new cLayout ("favorites", id,
						dailyFiles [Array.IndexOf (dailyFileNames, file_name)], false);
				}
			}

			CheckDay ();

			for(int i = 0; i < Constants.NB_LAYOUTS; i++) {
				// A missing isLocked key reads as 0, so such a layout comes up unlocked.
				classicLayouts [i] = new cLayout ("classic", i, classicFiles[i], PlayerPrefs.GetInt ("classic" + i + "isLocked") == 1);
			}

		} else {
			shadingMode = 1;
			soundEffects = 1;
			tilesetID = 0;
			backgroundID = 0;
			SaveParameters ();

			NewDay (System.DateTime.Now.DayOfYear);

			for (int i = 0; i < Constants.NB_LAYOUTS; i++) {
				classicLayouts [i] = new cLayout ("classic", i, classicFiles[i], true);
			}
			// On a first run only the first classic layout is playable.
			classicLayouts [0].isLocked = false;
			for (int i = 0; i < Constants.NB_LAYOUTS; i++) {
				classicLayouts [i].Save ();
			}
		}
	}

	void CheckDay()
	{
		int day = System.DateTime.Now.DayOfYear;

		if (day != dayOfTheYear) {
			Debug.Log ("- daily: NEW day -");
			// The scene load completes after this frame, so NewDay below has already replaced the
			// daily layouts when Home appears.
			if(SceneManager.GetActiveScene().name != "Home") SceneManager.LoadScene ("Home");
			NewDay (day);
		} else {
			Debug.Log ("- daily: same day -");
			// A null first entry means the daily layouts were not built yet this session; they are
			// rebuilt from the saved file names instead of being drawn again.
			if(dailyLayouts[0] == null) {
				for (int id = 0; id < 6; id++) {
					dailyLayouts [id] = new cLayout ("daily", id,
						dailyFiles [Array.IndexOf (dailyFileNames, PlayerPrefs.GetString ("daily" + id + "filename"))],
						false);
				}
			}
		}
	}

	void NewDay(int day)
	{
		int[] picked = new int[]{-1,-1,-1,-1,-1,-1};
		dayOfTheYear = day;
		// Seeding with the day gives the same six picks for the whole day; it also reseeds
		// UnityEngine.Random for every later caller.
		UnityEngine.Random.InitState (dayOfTheYear);

		int count = 0;

		// Draws until six distinct indices are found, so dailyFiles needs at least six entries.
		while (count < 6) {
			int r = UnityEngine.Random.Range (0, dailyFiles.Length);
			if (Array.IndexOf (picked, r) == -1) {
				picked [count] = r;
				count ++;
			}
		}

		for (int id = 0; id < 6; id++) {
			dailyLayouts[id] = new cLayout ("daily", id, dailyFiles[picked[id]], true);
			dailyLayouts [id].isLocked = false;
			dailyLayouts [id].Save ();
			// If a favorite shares this thumbnail, the daily entry calls Copy with it and is saved
			// again.
			cLayout sibling = SceneLayouts.HasSibling (dailyLayouts [id]);
			if (sibling != null) {
				dailyLayouts [id].Copy (sibling);
			}
			dailyLayouts [id].Save ();
		}

		PlayerPrefs.SetInt("dayOfTheYear", dayOfTheYear);
	}

		



	public void SaveParameters()
	{
		PlayerPrefs.SetInt ("tilesetID", tilesetID);
		PlayerPrefs.SetInt ("backgroundID", backgroundID);
		PlayerPrefs.SetInt ("shadingMode", shadingMode);
		PlayerPrefs.SetInt ("soundEffects", soundEffects);
	}

	#endregion

	public void ButtonNews()
	{
		// Opens the store details page for the id held in newsLink.
		Application.OpenURL ("market://details?id=" + instance.newsManager.newsLink);
	}



	// STATIC func

	public static string PrintTime(int time)
	{
		// Takes a time in tenths of a second: 754 gives min 1 and sec 154, printed as "1:15.4".
		int min = time / 600;
		int sec = time % 600;

		return min.ToString() + ":" + string.Format("{0:00.0}", sec/10f);
	}
}
