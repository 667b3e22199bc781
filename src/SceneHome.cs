/*
 * Menu buttons that play the click sound when sound effects are on and load the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneHome : MonoBehaviour 
{
	void Awake()
	{
		// The banner object is new in each loaded scene, so an image fetched earlier is applied
		// again here.
		MainManager.instance.newsManager.UpdateNewsBanner ();
	}

	public void SceneClassic()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Classic");
	}

	public void SceneDaily()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Daily");
	}

	public void SceneFavorites()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Favorites");
	}

	public void SceneGraphics()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Graphics");
	}

	public void SceneOptions()
	{
		if (MainManager.instance.soundEffects == 1) MainManager.instance.clicSound.Play ();
		SceneManager.LoadScene ("Options");
	}
}
