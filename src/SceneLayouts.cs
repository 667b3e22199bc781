/*
 * Builds the layout picker for the classic, daily or favorites scene, chosen by mode, from the
 * lists in MainManager. Each slot's buttons get delegates that capture its layout and open the
 * details panel, the locked message or the favorite toggle. Panels are shown by moving them to the
 * local origin and hidden by moving them to x = -1000. Favorites edits change
 * MainManager.favoritesLayouts directly and call Save or Delete on the layouts. slotID carries the
 * chosen favorite from FavoritesButton to RemoveFromFavorites once removal is confirmed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLayouts : MonoBehaviour 
{
	public ePlayMode mode;

	/// <summary>
	/// In classic mode its first four children are pages of six slots; in the other modes slots are
	/// direct children in the same order as the layout ids, which DailyButton and
	/// RemoveFromFavorites rely on.
	/// </summary>
	public GameObject container;

	public GameObject prefabUnlocked;
	public GameObject prefabLocked;

	/// <summary>
	/// In favorites mode it asks to confirm removal; in daily mode it reports that no favorite slot
	/// is free.
	/// </summary>
	public GameObject messageBox;
	public MessageBox achievementBox;
	public LayoutDetails layoutDetails;

	int slotID;

	/// <summary>
	/// Tier names for achievement ids 0 to 2, reused with a shift of three for ids 3 to 5.
	/// </summary>
	string[] achievementNames = new string[] {"Eagle", "Tiger", "Dragon"};


	void Awake()
	{
		MainManager.instance.newsManager.UpdateNewsBanner ();


		switch(mode) {

			case ePlayMode.Classic:

				int count = 0;
				// Four pages of six read classicLayouts entries 0 to 23 through count.
				for (int i = 0; i < 4; i++) {
					
					GameObject page = container.transform.GetChild (i).gameObject;

					for (int j = 0; j < 6; j++) {


						// Declared inside the loop, so each delegate below captures its own
						// layout.
						cLayout layout = MainManager.instance.classicLayouts[count];

						SlotLayout slot = Instantiate (layout.isLocked ? prefabLocked : prefabUnlocked).GetComponent<SlotLayout> ();

						InitSlot (slot, layout);

						slot.transform.SetParent (page.transform, false);

						slot.buttonLocker.onClick.AddListener(delegate {ButtonLocker (layout);});


						count ++;
					}
				}

				// Reopens on the page of the layout last played.
				container.transform.parent.GetComponent<ScrollSnapRect> ().startingPage = MainManager.instance.currentPage;
				break;



		case ePlayMode.Daily:

			for (int i = 0; i < 6; i++) {

				cLayout layout = MainManager.instance.dailyLayouts[i];

				SlotLayout slot = Instantiate (prefabUnlocked).GetComponent<SlotLayout> ();

				InitSlot (slot, layout);

				slot.transform.SetParent (container.transform, false);

				slot.buttonFavorites.gameObject.SetActive (true);

				slot.buttonFavorites.onClick.AddListener(delegate {DailyButton (slot, layout);});

				// A daily layout already among the favorites starts with its favorites button
				// switched.
				if(HasSibling(layout) != null) {
					slot.buttonFavorites.transform.GetComponent<ButtonSwitcher> ().Switch();
				}
			}



			break;


		case ePlayMode.Favorites:

			for (int i = 0; i < 6; i++) {

				cLayout layout = MainManager.instance.favoritesLayouts[i];

				// An empty favorites slot gets the locked prefab with its contents hidden.
				if(layout == null) {
					SlotLayout empty_slot = Instantiate (prefabLocked).GetComponent<SlotLayout> ();
					InitEmptySlot (empty_slot);
				} else {
					
					SlotLayout slot = Instantiate (prefabUnlocked).GetComponent<SlotLayout> ();

					InitSlot (slot, layout);

					slot.transform.SetParent (container.transform, false);

					slot.buttonFavorites.gameObject.SetActive (true);

					slot.buttonFavorites.onClick.AddListener (delegate {FavoritesButton (slot, layout); });
					// Switched at once, since every layout shown here is a favorite.
					slot.buttonFavorites.transform.GetComponent<ButtonSwitcher> ().Switch ();
				}
			}

			break;


		}
	}

	public void SceneGame()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// Example: id 13 gives page 2; daily and favorite ids 0 to 5 give page 0.
		MainManager.instance.currentPage = MainManager.instance.currentLayout.id / 6;
		SceneManager.LoadScene ("Game");
	}



	public void ShowDetails(cLayout layout)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();

		
		MainManager.instance.currentLayout = layout;
		layoutDetails.title.text = layout.thumbnail.name;

		// Zero means no record yet and is shown as "...".
		string pb = layout.personalBest == 0 ? "..." : MainManager.PrintTime (layout.personalBest);
		string avg = layout.averageTime == 0 ? "..." : MainManager.PrintTime (layout.averageTime);

		layoutDetails.statistics.text =   layout.gamesPlayed + "\n" +
			layout.gamesCompleted + "\n" +
			layout.gamesWithoutShuffle + "\n" +
			pb + "\n" +
			avg;

		// Sprites 0 to 5 are the six achievements and 6 to 11 their other state; time button k
		// takes the plain sprite only when layout.time is at least k + 1, so time 2 gives sprites
		// 0, 1 and 8. The level buttons do the same with layout.level.
		layoutDetails.buttons [0].sprite = layoutDetails.achievementsButtonSprites [layout.time < 1 ? 6 : 0];
		layoutDetails.buttons [1].sprite = layoutDetails.achievementsButtonSprites [1 + (layout.time < 2 ? 6 : 0)];
		layoutDetails.buttons [2].sprite = layoutDetails.achievementsButtonSprites [2 + (layout.time < 3 ? 6 : 0)];
		layoutDetails.buttons [3].sprite = layoutDetails.achievementsButtonSprites [3 + (layout.level < 1 ? 6 : 0)];
		layoutDetails.buttons [4].sprite = layoutDetails.achievementsButtonSprites [4 + (layout.level < 2 ? 6 : 0)];
		layoutDetails.buttons [5].sprite = layoutDetails.achievementsButtonSprites [5 + (layout.level < 3 ? 6 : 0)];

		layoutDetails.transform.localPosition = new Vector3(0f, 0f, 0f);
	}



	public void ButtonAchievement (int id)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();

		string name;
		string message;

		// A sprite whose name contains NoInfo gives the "need to" wording, any other the "have
		// completed" wording.
		string msg = (layoutDetails.buttons [id].sprite.name.Contains ("NoInfo")) ? "You need to complete" : "You have completed";

		if (id < 3) {
			name = achievementNames[id] + " Time";
			// Times go through PrintTime, so these constants count tenths of a second.
			int t = id == 0 ? Constants.TIME_EAGLE : id == 1 ? Constants.TIME_TIGER : Constants.TIME_DRAGON;
			message = msg + " this layout\nin less than <color=#ff0000>" + MainManager.PrintTime (t) + "</color> minutes to earn\nthe <color=#ff0000>" + achievementNames[id] + " Time</color> Achievement";
		} else {
			name = achievementNames[id-3] + " Level";
			int l = id == 3 ? Constants.LEVEL_EAGLE : id == 4 ? Constants.LEVEL_TIGER : Constants.LEVEL_DRAGON;
			message = msg + " this layout\n<color=#ff0000>" + l + "</color> times without shuffle to earn\nthe <color=#ff0000>" + achievementNames[id-3] + " Level</color> Achievement";
		}

		achievementBox.transform.localPosition = new Vector3(0f, 0f, 0f);
		achievementBox.title.text = name;
		achievementBox.message.text = message;
	}

	public void ButtonLocker(cLayout layout)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();

		string text;
		// The last slot of each page: ids 5, 11, 17 and 23.
		if ((layout.id + 1) % 6 == 0) {
			text = "To unlock this layout,\nreach the <color=#ff0000>Dragon Time</color> or <color=#ff0000>Dragon Level</color>\nin all the layouts of this page";
		} else if(layout.id % 6 == 0) {
			text = "To unlock this layout, complete the layout\n<color=#ff0000>" + MainManager.instance.classicLayouts[layout.id - 2].thumbnail.name + "</color> without shuffle";
		} else {
			// Other slots name the classic layout just before them, for example id 8 names
			// classicLayouts[7].
			text = "To unlock this layout, complete the layout\n<color=#ff0000>" + MainManager.instance.classicLayouts[layout.id - 1].thumbnail.name + "</color> without shuffle";
		}

		achievementBox.transform.localPosition = new Vector3(0f, 0f, 0f);
		achievementBox.title.text = "Layout Locked";
		achievementBox.message.text = text;
	}



	// - share -

	void InitSlot(SlotLayout slot, cLayout layout)
	{
		slot.title.text = layout.thumbnail.name;
		slot.thumbnail.sprite = layout.thumbnail;
		// Time 0 shows sprite 6; times 1 to 3 show sprites 0 to 2.
		slot.time.sprite = layoutDetails.achievementsButtonSprites [layout.time == 0 ? 6 : layout.time - 1];
		// Level 0 shows sprite 9; levels 1 to 3 show sprites 3 to 5, so level 2 gives sprite 4.
		slot.level.sprite = layoutDetails.achievementsButtonSprites [layout.level == 0 ? 9 : layout.level + 2];


		slot.buttonSlot.onClick.AddListener (delegate {ShowDetails(layout); });
	}

	void InitEmptySlot(SlotLayout slot)
	{
		slot.title.text = "Empty";
		slot.thumbnail.gameObject.SetActive (false);
		slot.time.gameObject.SetActive (false);
		slot.level.gameObject.SetActive (false);
		slot.buttonFavorites.gameObject.SetActive (false);
		slot.buttonLocker.gameObject.SetActive (false);
		// Passing false keeps the prefab's local layout inside the container.
		slot.transform.SetParent (container.transform, false);
	}

	// look for a sibling - class == daily OR favorites
	// can be used to know if a layout is in the favorites
	public static cLayout HasSibling(cLayout layout)
	{
		// Sprites are compared as objects; a daily layout is looked up among the favorites, a
		// layout of any other type in the daily list. Returns the first match, or null.
		if(layout.type == "daily") {
			foreach (cLayout l in MainManager.instance.favoritesLayouts) {
				if(l != null) {
					if(l.thumbnail == layout.thumbnail) {
						return l;
					}
				}
			}
		} else {
			foreach (cLayout l in MainManager.instance.dailyLayouts) {
				if(l != null) {
					if(l.thumbnail == layout.thumbnail) {
						return l;
					}
				}
			}
		}
		return null;
	}





	public void RemoveFromFavorites()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// slotID was set by FavoritesButton from the layout's id, which is its index in
		// favoritesLayouts.
		MainManager.instance.favoritesLayouts [slotID].Delete ();
		MainManager.instance.favoritesLayouts [slotID] = null;

		SlotLayout slot = container.transform.GetChild (slotID).GetComponent<SlotLayout> ();
		// Destroy takes effect at the end of the frame, so the old slot is still a child when the
		// new one is added.
		Destroy (slot.gameObject);

		SlotLayout empty_slot = Instantiate (prefabLocked).GetComponent<SlotLayout> ();
		empty_slot.transform.SetParent (container.transform, false);
		InitEmptySlot (empty_slot);
		// Moves the empty slot from the end to slotID, pushing the old slot behind it until it is
		// destroyed.
		empty_slot.transform.SetSiblingIndex (slotID);
		messageBox.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void DailyButton(SlotLayout slot, cLayout layout)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// A switched-on button means the layout is already a favorite, so this branch removes it.
		if (slot.buttonFavorites.transform.GetComponent<ButtonSwitcher> ().state) {
			
			for(int i = 0; i < MainManager.instance.favoritesLayouts.Length; i++) {
				if(MainManager.instance.favoritesLayouts[i] != null 
					&& MainManager.instance.favoritesLayouts[i].thumbnail == MainManager.instance.dailyLayouts[layout.id].thumbnail) {
					MainManager.instance.favoritesLayouts[i].Delete();
					MainManager.instance.favoritesLayouts[i] = null;
					// The slot at child index layout.id is this daily slot, whose button is
					// flipped back.
					container.transform.GetChild(layout.id).GetComponent<SlotLayout>().buttonFavorites.transform.GetComponent<ButtonSwitcher>().Switch();
					return;
				}
			}
		} else {
			
			int ID = -1;
			// Takes the first free favorites slot; the new layout's id is that slot index.
			for(int i = 0; i < MainManager.instance.favoritesLayouts.Length; i++) {
				if(MainManager.instance.favoritesLayouts[i] == null) {
					MainManager.instance.favoritesLayouts [i] = new cLayout ("favorites", i, layout.thumbnail, false);
					MainManager.instance.favoritesLayouts [i].Copy (layout);
					MainManager.instance.favoritesLayouts [i].Save ();
					slot.buttonFavorites.transform.GetComponent<ButtonSwitcher> ().Switch ();
					ID = i;
					break;
				}
			}

			// All six slots are full, so the message box is shown instead.
			if(ID == -1) {
				messageBox.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}
	}

	public void FavoritesButton(SlotLayout slot, cLayout layout)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// Only remembers the slot and asks for confirmation; RemoveFromFavorites does the work.
		slotID = layout.id;
		messageBox.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	public void ButtonBack()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// Hidden by moving it off screen, not by deactivating it.
		layoutDetails.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void ButtonOK()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		messageBox.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void ButtonHideMessageBox(GameObject message_box)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		message_box.transform.localPosition = new Vector3(-1000f, 0f, 0f);
	}

	public void SceneHome()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Home");
	}

}
