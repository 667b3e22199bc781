using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game Manager
/// </summary>
public class GameManager : MonoBehaviour {

	// Tile GameObject prefab
	public GameObject tilePrefab;

	// Selected sprite GameObject prefab
	public GameObject selectPrefab;

	// Help sprites GameObject prefab
	public GameObject helpPrefab;

	// SpriteRenderer for background
	public SpriteRenderer background;

	// Button sheet
	public Sprite[] buttons;

	// Title text component
	public Text title;

	// Left text values component
	public Text leftValues;

	// Right text names component
	public Text rightNames;

	// Right text values component
	public Text rightValues;

	// Super help button component
	public Button btnSuperHelp;

	// Pause menu button component
	public Button btnPause;

	// Undo move button component
	public Button btnUndo;

	// Shuffle tiles button component
	public Button btnShuffle;

	// Help button component
	public Button btnHelp;

	// Zoom interface button component
	public Button btnZoom;

	// Win game button component
	public Button btnWin;

	// Pause menu GameObject
	public GameObject menuPause;

	// Alert menu GameObject
	public GameObject menuAlert;

	// Visual alert box
	private GameObject alertBox;

	// Debug text component
	private GameObject debugText;

	// Selected layout
	private cLayout layout;

	// Tile sprites
	private Sprite[] sprites;

	// Selected tile sprite
	private GameObject select;

	// Help tiles sprite
	private GameObject[] help;

	// Tile count
	private int nbTiles;

	// Map of tiles
	private int[] map;

	// Randomized tiles ids
	private int[] mixedTileIDs;

	// Tiles data
	private List<cTile> tiles;

	// Board tiles id
	private List<int> boardTiles;

	// Trash tiles id
	private List<int> trashTiles;

	// Open tiles id
	private List<int> openTiles;

	// Just-posed tiles id
	private List<int> posedTiles;

	// Pairs to help player find
	private List<cPair> helpMoves;

	// Last selected tile id
	private int selectedTile;

	// Shuffle tiles counter
	private int shuffleCounter;

	// Maximum shuffling try before failing
	public int shuffleMax = 20;

	// Help counter
	private int helpCounter;

	// Game timer
	private float time;

	// Time to be beaten
	private int timeToBeat;

	// Is layout shuffled
	private bool isShuffled;

	// Is game paused
	private bool isPaused;

	// Is interface zoomed
	private bool isZoomed;

	// Set tile id into map
	private void SetID(Vector3 v , int value) {
		// Flattens (x, y, z) into the map as z*width*height + y*width + x. With a 30x20 footprint,
		// for example, (2, 3, 1) lands at 600 + 60 + 2 = 662. There is no bounds check, so callers
		// must pass cells that are inside the map.
		map[(int)(Constants.MAP_SIZE.x*Constants.MAP_SIZE.y*v.z + Constants.MAP_SIZE.x*v.y + v.x)] = value;
	}


	// Get tile id on map
	private int GetID(Vector3 v) {
		// Cells outside the map read as empty (0), which lets edge tiles count as open. Negative z
		// and z+1 above the top layer are treated the same way. Negative z is not checked, so z
		// must stay at 0 or above.
		if (v.x < 0 || v.y < 0 || v.x >= Constants.MAP_SIZE.x || v.y >= Constants.MAP_SIZE.y || v.z >= Constants.MAP_SIZE.z) {
			return 0;
		}
		// A stored value is a tile id plus one, so 0 always means an empty cell.
		return map[(int)(Constants.MAP_SIZE.x*Constants.MAP_SIZE.y*v.z + Constants.MAP_SIZE.x*v.y + v.x)];
	}



	// Add tile into the board
	private void AddTile(cTile tile) {

		// set the tile id on the map
		SetID(new Vector3(tile.coord.x , tile.coord.y , tile.coord.z) , tile.id);
		// A tile covers a 2x2 block of cells on its layer, which is why the x+1 and y+1 cells are
		// written too.
		SetID(new Vector3(tile.coord.x+1 , tile.coord.y , tile.coord.z) , tile.id);
		SetID(new Vector3(tile.coord.x , tile.coord.y+1 , tile.coord.z) , tile.id);
		SetID(new Vector3(tile.coord.x+1 , tile.coord.y+1 , tile.coord.z) , tile.id);

		// add tile to list in board
		boardTiles.Add(tile.id-1);

		// remove tile from trash
		trashTiles.Remove(tile.id-1);
	}


	// Remove tile from the board
	private void RemoveTile(cTile tile , bool display = false) {

		// remove the tile id from map
		SetID(new Vector3(tile.coord.x , tile.coord.y , tile.coord.z) , 0);
		// All four cells of the 2x2 footprint must be cleared, or neighbouring tiles would still
		// see this tile as blocking them.
		SetID(new Vector3(tile.coord.x+1 , tile.coord.y , tile.coord.z) , 0);
		SetID(new Vector3(tile.coord.x , tile.coord.y+1 , tile.coord.z) , 0);
		SetID(new Vector3(tile.coord.x+1 , tile.coord.y+1 , tile.coord.z) , 0);

		// add tile to list in trash
		trashTiles.Add(tile.id-1);

		// remove tile from the board
		boardTiles.Remove(tile.id-1);

		// hide tile if needed (solving function)
		if (display) {
			// The solver reuses RemoveTile without display, so the tile stays drawn while a layout
			// is being filled.
			tile.Hide();
		}
	}


	// Find possible moves
	private void FindPossibleMoves() {

		// clear help list
		helpMoves.Clear();

		// check if board not empty
		if (boardTiles.Count == 0) {
			// With nothing on the board there are no pairs, and helpMoves stays empty.
			return;
		}

		// take every open tiles of the board
		for (int j = 0; j < openTiles.Count-1; j++) {
			cTile a = tiles[openTiles[j]];
			for (int k = j+1; k < openTiles.Count; k++) {
				cTile b = tiles[openTiles[k]];

				// check if both tiles are the same
				if (a.value/4 == b.value/4) {
					// Four copies of each face share one value/4 group, so values 0..3 match each
					// other, 4..7 match each other, and so on.
					helpMoves.Add(new cPair(a , b));
				}
			}
		}

		// shuffle help
		if (helpMoves.Count > 0) {
			for (int j = 0; j < helpMoves.Count; j++) {
				// Swaps each entry with a random position, so the order of hints varies between
				// calls.
				int rnd = UnityEngine.Random.Range(0 , helpMoves.Count);
				cPair tmp = helpMoves[j];
				helpMoves[j] = helpMoves[rnd];
				helpMoves[rnd] = tmp;
			}
			// This is a random start index; Help and SuperHelp move it forward by one before
			// reading, modulo the count.
			helpCounter = UnityEngine.Random.Range(0 , helpMoves.Count);
		}
	}


	// Check if tiles on the board are playables
	private void CheckOpenTiles() {

		// clear open tiles list
		openTiles.Clear();

		// check every tiles on the board
		foreach (int n in boardTiles) {

			// set default as close
			tiles[n].open = false;

			// disable collider
			tiles[n].node.GetComponent<Collider2D>().enabled = false;

			// set no alpha
			tiles[n].spriteRenderer.color = new Color(1f , 1f , 1f);

			// get tile coordinates
			float x = tiles[n].coord.x;
			float y = tiles[n].coord.y;
			float z = tiles[n].coord.z;

			// check if tile is open
			if (GetID(new Vector3(x , y , z+1)) == 0 &&
				GetID(new Vector3(x+1 , y , z+1)) == 0 &&
				GetID(new Vector3(x , y+1 , z+1)) == 0 &&
				GetID(new Vector3(x+1 , y+1 , z+1)) == 0) {

				// check if tile is not side locked
				if ((GetID(new Vector3(x-1 , y , z)) == 0 && GetID(new Vector3(x-1 , y+1 , z)) == 0) ||
					(GetID(new Vector3(x+2 , y , z)) == 0 && GetID(new Vector3(x+2 , y+1 , z)) == 0)) {
					// A tile is open when all four cells above it are empty and at least one full
					// side (left at x-1 or right at x+2) is empty.
					tiles[n].open = true;
					openTiles.Add(n);
					tiles[n].node.GetComponent<Collider2D>().enabled = true;
				}
			}
		}
	}


	// Pose current tiles
	private void PoseTiles() {

		// add tiles back to the board
		foreach (int n in posedTiles) {
			AddTile(tiles[n]);

			// change tile sprite according to tileset
			int id = tiles[n].value/4;
			int i = id;
			// Groups 34 and 35 each use a separate sprite per copy. Group 34 uses sprites 34..37
			// and group 35 uses sprites 38..41, so a value of 142 (group 35, copy 2) gives sprite
			// 40.
			if (id == 35) { i += tiles[n].value%4 + 3; }
			if (id == 34) { i += tiles[n].value%4; }
			tiles[n].spriteRenderer.sprite = sprites[i];
		}
		UpdateLayout();
	}


	// Fill layout recursively
	private void FillLayout() {

		// count tiles
		int c = 0;
		// The loop below runs for half of the board's tiles, one pair at a time.
		int nb_board_tiles = boardTiles.Count;

		// reset
		posedTiles.Clear();

		// set a new pair of tiles
		for (int i = 0; i < nb_board_tiles/2; i++) {

			// refresh open tiles list
			CheckOpenTiles();
			// If fewer than two tiles are open, no pair can be placed, so this attempt fails and
			// the tiles are put back below.
			if (openTiles.Count < 2) {
				break;
			}

			int[] r = new int[2];

			// get two random tiles
			do {
				// The two picks must be different entries, because one tile cannot form a pair
				// with itself.
				r[0] = UnityEngine.Random.Range(0 , openTiles.Count);
				r[1] = UnityEngine.Random.Range(0 , openTiles.Count);
			} while (r[0] == r[1]);

			// assign values to both tiles
			for (int j = 0; j < 2; j++) {
				cTile tile = tiles[openTiles[r[j]]];
				// Values are placed on tiles that are open right now, and the tiles are then
				// lifted off. Replaying the pairs in reverse order of removal therefore always
				// gives a solvable board.
				tile.value = mixedTileIDs[c++];
				// RemoveTile is called without display, so tiles are only lifted from the map and
				// stay visible.
				RemoveTile(tile);
				posedTiles.Add(tile.id-1);
			}
		}

		// Counts attempts across the recursion. ShuffleTiles resets it to 0 first.
		shuffleCounter++;

		// check if no tiles left, let's go recursive !
		if (boardTiles.Count == 0) {
			Debug.Log("Filled in " +shuffleCounter+ " tries");
		} else {

			if (shuffleCounter < shuffleMax) {
				// put back tiles to the board...
				foreach (int n in posedTiles) {
					// The board must be restored to its full state before another random fill is
					// tried.
					AddTile(tiles[n]);
				}
				// ...and try again
				FillLayout();
			} else {
				// After shuffleMax failed attempts, the tiles keep the values of the last partial
				// attempt, and its lifted tiles are put back once by PoseTiles.
				Debug.Log("Failed to shuffle");
			}
		}
	}


	// Shuffle tiles
	private void ShuffleTiles(bool all = true) {

		if (all) {
			// On a new game, values 0..nbTiles-1 are used, which gives four consecutive values for
			// each face.
			for (int i = 0; i < nbTiles; i++) {
				mixedTileIDs[i] = i;
			}
		} else {
			List<int> values = new List<int>();
			for (int i = 0; i < boardTiles.Count; i++) {
				values.Add(tiles[boardTiles[i]].value);
			}
			// Sorting keeps same-face values next to each other, so positions 2k and 2k+1 form a
			// matching pair for the swap below.
			values.Sort();
			for (int i = 0; i < boardTiles.Count; i++) {
				mixedTileIDs[i] = values[i];
			}
		}

		// shuffling sprites
		int nb = boardTiles.Count/2;
		// Moves whole pairs (2k, 2k+1) together, so two matching values always stay next to each
		// other when they are handed out.
		for (int i = 0; i < nb; i++) {
			int other = UnityEngine.Random.Range(0 , nb);
			int backup = mixedTileIDs[i*2];
			int backup2 = mixedTileIDs[i*2+1];
			mixedTileIDs[i*2] = mixedTileIDs[other*2];
			mixedTileIDs[i*2+1] = mixedTileIDs[other*2+1];
			mixedTileIDs[other*2] = backup;
			mixedTileIDs[other*2+1] = backup2;
		}

		// fill layout recursively
		shuffleCounter = 0;
		FillLayout();
	}


	// Update tiles shadow rendering
	private void UpdateShadows() {

		float max = 0;

		switch ((eShadingMode)MainManager.instance.shadingMode) {

			case eShadingMode.None:
				break;

			case eShadingMode.Occlusion:

				// count neighbors (take care of map borders)
				foreach (int n in boardTiles) {
					float x = tiles[n].coord.x;
					float y = tiles[n].coord.y;
					float z = tiles[n].coord.z;
					int neighbors = 0;
					if (GetID(new Vector3(x , y , z+1)) != 0) { neighbors++; }
					if (GetID(new Vector3(x+1 , y , z+1)) != 0) { neighbors++; }
					if (GetID(new Vector3(x , y+1 , z+1)) != 0) { neighbors++; }
					if (GetID(new Vector3(x+1 , y+1 , z+1)) != 0) { neighbors++; }
					// Each covering cell darkens the tile by 0.08, so four covered cells give a
					// grey of 0.68.
					float grey = 1-(0.08f*neighbors);
					tiles[n].spriteRenderer.color = new Color(grey , grey , grey);
				}
				break;

			case eShadingMode.ZOrder:

				// get max layer from layout
				foreach (int n in boardTiles) {
					if (tiles[n].coord.z > max) {
						max = tiles[n].coord.z;
					}
				}

				// set tile color from its relative layer
				foreach (int n in boardTiles) {
					// The top layer stays white and each layer below it is 0.08 darker. Three
					// layers down gives a grey of 0.76.
					float grey = 1-((max-tiles[n].coord.z)*0.08f);
					tiles[n].spriteRenderer.color = new Color(grey , grey , grey);
				}

				break;
		}
	}


	// Update the current layout
	private void UpdateLayout() {

		// check which tiles are playables
		CheckOpenTiles();

		// check for possible moves
		FindPossibleMoves();

		// update shadows
		UpdateShadows();

		// update interface
		UpdateInterface();

		// update game
		UpdateGame();

		// toggle undo button
		if (trashTiles.Count > 0) {
			// Undo needs at least two tiles in the trash, because it takes back one pair.
			btnUndo.interactable = true;
		} else {
			btnUndo.interactable = false;
		}
	}


	// Update interface components
	private void UpdateInterface() {

		// update timer
		time += Time.deltaTime;

		// update texts
		leftValues.text = boardTiles.Count.ToString() + "\n" + helpMoves.Count.ToString();
		// Times are kept in tenths of a second, so time*10 converts seconds into that unit.
		rightValues.text = MainManager.PrintTime(timeToBeat) + "\n" + MainManager.PrintTime((int)(time*10));

		// check time out
		if (time*10 >= Constants.TIME_OUT) {
			UpdateGame();
		}
	}


	// Hide alert visual box
	private void HideAlertBox() {
		// The alert is hidden by moving it off-screen to x=-1000. It is not deactivated.
		menuAlert.transform.localPosition = new Vector3(-1000 , 0 , 0);
		alertBox.transform.localPosition = new Vector3(-1000 , 0 , 0);
		// Update and OnApplicationFocus treat a non-null alertBox as meaning that a modal alert is
		// open.
		alertBox = null;
	}


	// Show alert visual box
	private void ShowAlertBox(int id , string message) {
		menuAlert.transform.localPosition = new Vector3(0 , 0 , 0);
		// Child indexes used here are 1 for a win, 2 for a loss or timeout, and 3 for a shuffle
		// offer.
		alertBox = menuAlert.transform.GetChild(id).gameObject;
		alertBox.transform.GetChild(0).GetComponent<Text>().text = message;
		alertBox.transform.localPosition = new Vector3(0 , 0 , 0);
	}


	// Update game
	private void UpdateGame() {

		int game_time = (int)(time*10);

		// check time out
		if (game_time >= Constants.TIME_OUT) {
			ShowAlertBox(2 , "Time out !");
			layout.Save();
			return;
		}

		// check win
		if (boardTiles.Count == 0) {

			// save game counter
			layout.gamesCompleted += 1;

			// caculate new average
			float n = 1.0f/layout.gamesCompleted;
			// This is a running mean. With 4 games completed, n is 0.25, so a 100.0 s win (1000)
			// and a previous average of 1200 give 1000*0.25 + 1200*0.75 = 1150.
			layout.averageTime = (int)(time*10*n + layout.averageTime*(1-n));

			if (layout.personalBest == 0) {
				// A best of 0 means the board has never been won, so the timeout value stands in
				// as the worst possible best.
				layout.personalBest = Constants.TIME_OUT;
			}

			// check personal best
			string s;
			if (game_time < layout.personalBest) {

				// Once the best time is already under the Dragon time, only a plain record message
				// is shown. Each run raises at most one rank, and checks go from the highest rank
				// down.
				if (layout.personalBest < Constants.TIME_DRAGON) {
					s = "You beat the best time !";
				} else if (game_time < Constants.TIME_DRAGON && layout.time < 3) {
					layout.time = 3;
					s = "You beat the Dragon Time !";
				} else if (game_time < Constants.TIME_TIGER && layout.time < 2) {
					layout.time = 2;
					s = "You beat the Tiger Time !";
				} else if (game_time < Constants.TIME_EAGLE && layout.time < 1) {
					layout.time = 1;
					s = "You beat the Eagle Time !";
				} else {
					if (layout.personalBest == Constants.TIME_OUT) {
						s = "You set a record !";
					} else {
						s = "You improve your record !";
					}
				}
				// The rank check above reads the old best, so it must run before this overwrite.
				layout.personalBest = game_time;

			} else {
				s = "Congratulations !";
			}

			// check score
			if (!isShuffled) {
				// Only wins without a shuffle count toward the level thresholds.
				layout.gamesWithoutShuffle += 1;

				// check level
				if (layout.gamesWithoutShuffle >= Constants.LEVEL_DRAGON && layout.level < 3) {
					layout.level = 3;
					s += "\nYou reach the Dragon Level !";
				} else if (layout.gamesWithoutShuffle >= Constants.LEVEL_TIGER && layout.level < 2) {
					layout.level = 2;
					s += "\nYou reach the Tiger Level !";
				} else if (layout.gamesWithoutShuffle >= Constants.LEVEL_EAGLE && layout.level < 1) {
					layout.level = 1;
					s += "\nYou reach the Eagle Level !";
				}
			}

			// unlock next layout and check for extra one
			if (layout.type == "classic") {

				// check first level
				if ((layout.id+1)%6 != 0 && layout.id < Constants.NB_LAYOUTS-2) {
					int next = ((layout.id+2)%6 == 0 ? layout.id+2 : layout.id+1);
					cLayout next_layout = MainManager.instance.classicLayouts[next];
					// The next board is only unlocked after at least one win on this board without
					// a shuffle.
					if (next_layout.isLocked && layout.gamesWithoutShuffle > 0) {
						next_layout.isLocked = false;
						next_layout.Save();
						s += "\nLayout <color=#ff0000>" +next_layout.thumbnail.name+ "</color> unlocked !";
						if (next - layout.id == 2) {
							// When the unlock jumps into the next group of six, the menu page
							// moves to that group.
							MainManager.instance.currentPage = next/6;
						}
					}
				}

				// check if extra layout needs unlock
				if ((layout.id+1)%6 != 0) {
					// The extra board of each group opens when all five regular boards of that
					// group have reached Dragon time or Dragon level.
					int group = (layout.id/6)*6;
					cLayout extra = MainManager.instance.classicLayouts[group+5];
					if (extra.isLocked) {
						bool unlock = true;
						for (int j = group; j < group+5; j++) {
							cLayout group_layout = MainManager.instance.classicLayouts[j];
							if (group_layout.time < 3 && group_layout.level < 3) {
								unlock = false;
								break;
							}
						}
						if (unlock) {
							extra.isLocked = false;
							extra.Save();
							s += "\nExtra Layout <color=#ff0000>" +extra.thumbnail.name+ "</color> unlocked !";
						}
					}
				}

			} else { // daily layout

				// check if sibling exists
				cLayout sibling = SceneLayouts.HasSibling(layout);
				if (sibling != null) {
					// Daily stats are mirrored onto the matching layout so both entries stay in
					// step.
					sibling.Copy(layout);
					sibling.Save();
				}
			}

			// show alert box
			ShowAlertBox(1 , s);

			// save progression
			layout.Save();

		} else if (helpMoves.Count == 0) {

			// shuffle tiles...
			ShuffleTiles(false);

			// ...or not
			if (boardTiles.Count == 0) {
				// An empty board means the fill succeeded, so a shuffle is offered. Otherwise the
				// game ends on the loss alert.
				ShowAlertBox(3 , "No more free pairs !");
			} else {
				ShowAlertBox(2 , "No more free pairs !");
			}

			// save progression
			layout.Save();
		}
	}


	// Pause game when application focus is lost
	void OnApplicationFocus(bool hasFocus) {

		// An open alert already blocks play, and pausing on top of it would stack two menus.
		if (alertBox) {
			return;
		}

		if (!hasFocus) {
			if (menuPause) {
				ButtonPause();
			}
		}
	}


	/*
	 * CALLBACKS
	 */


	// Awake
	void Awake() {

		// load layout
		layout = MainManager.instance.currentLayout;
		// Games played is counted and saved when the scene loads, so a game that is quit early
		// still counts.
		layout.gamesPlayed += 1;
		layout.Save();

		// set title
		title.text = layout.thumbnail.name;

		// load tiles assets
		sprites = Resources.LoadAll<Sprite>("Tiles_" +MainManager.instance.tilesetID.ToString("00"));

		// load background image
		background.sprite = Resources.Load<Sprite>("Background_" +MainManager.instance.backgroundID.ToString("00"));

		// check for debug mode
		if (MainManager.instance.debug) {
			btnWin.gameObject.SetActive(true);
			btnSuperHelp.gameObject.SetActive(true);
		} else {
			btnWin.gameObject.SetActive(false);
			btnSuperHelp.gameObject.SetActive(false);
		}

		// set time to beat
		int[] target_times = new int[] {
			Constants.TIME_EAGLE , Constants.TIME_TIGER , Constants.TIME_DRAGON , layout.personalBest
		};
		string[] target_names = new string[] {
			"Eagle" , "Tiger" , "Dragon" , "Best"
		};
		// The layout's time rank (0..3) selects the next target, and a rank of 3 targets the
		// personal best.
		timeToBeat = target_times[layout.time];
		rightNames.text = target_names[layout.time] + "\nTime";

		// create select game objects
		select = Instantiate(selectPrefab);
		// Sprite 43 is the highlight overlay and sprite 44 is the tile shadow. These indexes are
		// fixed positions in the tileset sheet.
		select.GetComponent<SpriteRenderer>().sprite = sprites[43];
		select.GetComponent<SpriteRenderer>().color = new Color(1 , 1 , 1 , 0.5f);
		help = new GameObject[2];
		help[0] = Instantiate(helpPrefab);
		help[1] = Instantiate(helpPrefab);
		help[0].GetComponent<SpriteRenderer>().sprite = sprites[43];
		help[1].GetComponent<SpriteRenderer>().sprite = sprites[43];
		select.SetActive(false);

		// init tiles
		TextAsset bin = Resources.Load("Layouts/" +(layout.type == "classic" ? "Classic/" : "Daily/")+ layout.thumbnail.name) as TextAsset;
		byte[] bytes = bin.bytes;
		// Each tile takes 3 bytes (x, y, z) in the layout file.
		nbTiles = bytes.Length/3;
		tiles = new List<cTile>();
		tiles.Capacity = 144;
		map = new int[(int)(Constants.MAP_SIZE.x*Constants.MAP_SIZE.y*Constants.MAP_SIZE.z)];
		mixedTileIDs = new int[nbTiles];
		boardTiles = new List<int>();
		trashTiles = new List<int>();
		openTiles = new List<int>();
		posedTiles = new List<int>();
		helpMoves = new List<cPair>();

		// get layout min and max coordinates
		Vector2 min = new Vector2(30 , 30);
		Vector2 max = new Vector2(0 , 0);
		for (int i = 0; i < nbTiles; i++) {
			Vector3 v = new Vector3(bytes[i*3] , bytes[i*3+1] , bytes[i*3+2]);
			if (v.x > max.x) { max.x = v.x; }
			if (v.y > max.y) { max.y = v.y; }
			if (v.x < min.x) { min.x = v.x; }
			if (v.y < min.y) { min.y = v.y; }
		}
		// Centres the layout around the origin from its bounding box. For example, with x from 2
		// to 26, OFFSET.x is 1-2-12-1 = -14.
		Constants.OFFSET = new Vector2(1-min.x-(max.x-min.x)*0.5f-1 , -min.y-(max.y-min.y)*0.5f);

		// add tiles and set their coordinates from binary layout
		for (int i = 0; i < nbTiles; i++) {
			Vector3 v = new Vector3(bytes[i*3] , bytes[i*3+1] , bytes[i*3+2]);
			// Tile ids start at 1 so that 0 can mean "empty" in the map and "nothing selected" in
			// selectedTile.
			tiles.Add(new cTile(i+1 , v , true , 0 , Instantiate(tilePrefab)));
			// The object name is the tile index, which click handling parses back with int.Parse.
			tiles[i].node.name = i.ToString();
			tiles[i].node.transform.FindChild("Shadow").GetComponent<SpriteRenderer>().sprite = sprites[44];
			AddTile(tiles[i]);
		}

		// shuffle tiles
		ShuffleTiles(true);
		PoseTiles();
	}


	// Update is called once per frame
	void Update () {

		if (alertBox) {
			return;
		}

		if (isPaused) {
			return;
		}

		// check mouse input
		if (Input.GetMouseButtonDown(0)) {

			// get mouse position and call for raycast
			Vector2 pos = new Vector2(Input.mousePosition.x , Input.mousePosition.y);
			// A zero direction makes the raycast a point query at the cursor. Only open tiles have
			// enabled colliders, so only they can be hit.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(pos) , Vector2.zero);

			// check if ray hit an object
			if (hit) {

				// play sound
				if (MainManager.instance.soundEffects == 1) {
					MainManager.instance.clicTile.Play();
				}

				// get clic target id
				int n = int.Parse(hit.transform.gameObject.name);

				// check if no tiles selected
				if (selectedTile == 0) {
					select.SetActive(true);
					selectedTile = tiles[n].id;
					select.transform.position = hit.transform.position;

				} else if (selectedTile == tiles[n].id) { // check if tile is now deselected
					select.SetActive(false);
					selectedTile = 0;

				} else {

					// get previous tile
					cTile previous_tile = tiles[selectedTile-1];

					// check if tiles are identical
					if (previous_tile.value/4 == tiles[n].value/4) {

						// remove the tiles from the board
						RemoveTile(tiles[n] , true);
						RemoveTile(previous_tile , true);

						// update everything
						UpdateLayout();

						// unselect tiles
						select.SetActive(false);
						selectedTile = 0;

						// hide help sprites
						help[0].SetActive(false);
						help[1].SetActive(false);

					} else { // if tile own's another sprite

						// select new tile instead 
						select.SetActive(true);
						selectedTile = tiles[n].id;
						// The small negative z draws the selection marker in front of the tile.
						select.transform.position = hit.transform.position + new Vector3(0 , 0 , -0.005f);
					}
				}

			} else if (select.activeSelf) {
				select.SetActive(false);
				selectedTile = 0;
			}
		}

		// Runs every frame, so the timer advances even when there is no click.
		UpdateInterface();
	}


	// Find and remove a pair
	public void ButtonSuperHelp() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		// Steps to the next hint. This needs at least one available pair, or the modulo divides by
		// zero.
		helpCounter = (helpCounter+1)%helpMoves.Count;
		cPair pair = helpMoves[helpCounter];
		RemoveTile(pair.tile_a , true);
		RemoveTile(pair.tile_b , true);
		help[0].SetActive(false);
		help[1].SetActive(false);
		select.SetActive(false);
		selectedTile = 0;
		// SuperHelp adds 10 seconds; Help adds 20 seconds and Shuffle adds 60 seconds.
		time += 10;

		UpdateLayout();
	}


	// Pause
	public void ButtonPause() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		// Setting timeScale to 0 makes Time.deltaTime 0, which freezes the timer while the game is
		// paused.
		Time.timeScale = 0;
		isPaused = true;
		menuPause.transform.localPosition = new Vector3(0 , 0 , 0);
	}


	// Undo a move
	public void ButtonUndo() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		// get tiles from trash
		for (int j = 0; j < 2; j++) {

			// get last removed tile
			cTile tile = tiles[trashTiles[trashTiles.Count-1]];
			AddTile(tile);
			tile.Show();
		}

		// hide help sprites
		help[0].SetActive(false);
		help[1].SetActive(false);

		UpdateLayout();
	}


	// Shuffle tiles
	public void ButtonShuffle() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		isShuffled = true;

		// hide help sprites
		help[0].SetActive(false);
		help[1].SetActive(false);

		// time penalty
		time += 60;

		ShuffleTiles(false);
		// The timeout and no-pairs checks run in UpdateLayout through PoseTiles, after the penalty
		// has been added.
		PoseTiles();
	}


	// Help to find a pair
	public void ButtonHelp(){

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		helpCounter = (helpCounter+1)%helpMoves.Count;
		cPair pair = helpMoves[helpCounter];
		help[0].SetActive(true);
		help[1].SetActive(true);
		Vector3 pos1 = pair.tile_a.node.transform.position;
		Vector3 pos2 = pair.tile_b.node.transform.position;
		pos1.z -= 0.005f;
		pos2.z -= 0.005f;
		help[0].transform.position = pos1;
		help[1].transform.position = pos2;
		time += 20;
	}


	// Zoom graphical interface
	public void ButtonZoom() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		isZoomed = !isZoomed;
		btnZoom.transform.GetComponent<Image>().sprite = buttons[(isZoomed ? 1 : 0)];
		// Zoom scales with the screen's aspect ratio, but never below 4.8. The unzoomed size is
		// fixed at 6.4.
		float f = ((float)UnityEngine.Camera.main.pixelHeight/UnityEngine.Camera.main.pixelWidth)*600f/200f;
		if (f < 4.8f) {
			f = 4.8f;
		}
		UnityEngine.Camera.main.orthographicSize = (isZoomed ? f : 6.4f);
	}


	// Win game
	public void ButtonWin() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		boardTiles.Clear();
		isShuffled = UnityEngine.Random.value >= 0.5f;
		// This is a random time between 90 and 590 seconds, used to test the rank and record
		// checks.
		time = (UnityEngine.Random.Range(0.0f , 500.0f) + 90.0f);
		rightValues.text = MainManager.PrintTime(timeToBeat) + "\n" + MainManager.PrintTime((int)(time*10));

		UpdateGame();
	}


	// Resume game
	public void ButtonResume() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		Time.timeScale = 1;
		menuPause.transform.localPosition = new Vector3(-1000 , 0 , 0);
		isPaused = false;
	}


	// Restart game
	public void ButtonRestart() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		// reset time scale
		Time.timeScale = 1;

		// launch scene
		SceneManager.LoadScene("Game");
	}


	// Quit game
	public void ButtonQuit() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		Time.timeScale = 1;
		SceneManager.LoadScene(layout.type);
	}


	// Alert box button
	public void ButtonAlertShuffle() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		isShuffled = true;

		// hide help sprites
		help[0].SetActive(false);
		help[1].SetActive(false);

		// pose shuffled tiles
		PoseTiles();

		// time penalty
		time += 60;

		// resume game
		Time.timeScale = 1;
		HideAlertBox();
	}


	// Go home
	public void SceneHome() {

		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}

		SceneManager.LoadScene("Home");
	}
	
}
