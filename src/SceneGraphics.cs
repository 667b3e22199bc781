/*
 * Lets the player pick a tileset and a background. Each choice moves a selector onto the button at
 * that child index and stores the index in MainManager, and leaving through SceneHome saves both
 * through SaveParameters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneGraphics : MonoBehaviour 
{
	public GameObject tileButtons;
	public GameObject tileSelector;
	public GameObject backgroundButtons;
	public GameObject backgroundSelector;

	void Awake()
	{
		// The saved IDs are child indices, so the button order under each container must match the
		// IDs.
		tileSelector.transform.position = tileButtons.transform.GetChild (MainManager.instance.tilesetID).position;
		backgroundSelector.transform.position = backgroundButtons.transform.GetChild (MainManager.instance.backgroundID).position;
	}

	public void ButtonTileset(int id)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		tileSelector.transform.position = tileButtons.transform.GetChild (id).position;
		MainManager.instance.tilesetID = id;
	}

	public void ButtonBackground(int id)
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		backgroundSelector.transform.position = backgroundButtons.transform.GetChild(id).position;
		MainManager.instance.backgroundID = id;
	}

	public void SceneHome()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		// Choices reach PlayerPrefs only when the scene is left through here.
		MainManager.instance.SaveParameters ();
		SceneManager.LoadScene ("Home");
	}

}
