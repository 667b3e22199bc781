/*
 * Titles the game scene with the name of MainManager.currentLayout, which SceneLayouts.ShowDetails
 * sets, and leads back to Home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneGame : MonoBehaviour 
{
	public Text title;

	void Awake()
	{
		cLayout layout = MainManager.instance.currentLayout;
		title.text = layout.thumbnail.name;
	}

	public void SceneHome()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Home");
	}
}
