/*
 * Drives the options screen by reading and changing settings stored on MainManager.instance. Each
 * handler first plays the click sound when soundEffects is 1, then updates a value and its
 * caption. The delete-data alert is shown and hidden by moving it on and off screen, and SceneHome
 * calls SaveParameters before loading Home.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneOptions : MonoBehaviour
{
	public GameObject alertBox;
	public Text txtShadingMode; 
	/// <summary>
	/// Indexed directly by shadingMode, so that value must stay 0–2.
	/// </summary>
	private string[] shadingModeCaptions = {"<color=#bbccdd>Shading:</color> None",
											"<color=#bbccdd>Shading:</color> Occlusion",
											"<color=#bbccdd>Shading:</color> Z-Order"};
	public Text txtSoundEffects;
	/// <summary>
	/// Index 0 is OFF and 1 is ON, matching the soundEffects == 1 checks.
	/// </summary>
	private string[] soundEffectsCaptions = {"<color=#bbccdd>Sound Effects:</color> OFF",
											 "<color=#bbccdd>Sound Effects:</color> ON"};

	private void Awake()
	{
		txtShadingMode.text = shadingModeCaptions[MainManager.instance.shadingMode];
		txtSoundEffects.text = soundEffectsCaptions[MainManager.instance.soundEffects];
	}

	public void ButtonDeleteDataAlert()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		// The origin of its parent shows the box; the other handlers hide it at x = -1000.
		alertBox.transform.localPosition = new Vector3(0, 0, 0);
	}

	public void ButtonAlertOk()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		alertBox.transform.localPosition = new Vector3(-1000, 0, 0);
	}

	public void ButtonDeleteData()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		PlayerPrefs.DeleteAll();
		// Init runs after the wipe, so the captions below show the values Init leaves.
		MainManager.instance.Init();
		txtShadingMode.text = shadingModeCaptions[MainManager.instance.shadingMode];
		txtSoundEffects.text = soundEffectsCaptions[MainManager.instance.soundEffects];
		alertBox.transform.localPosition = new Vector3(-1000, 0, 0);
	}

	public void ButtonShadingMode()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		// Cycles 0 → 1 → 2 → 0, e.g. (2 + 1) % 3 = 0, keeping the caption index in range.
		MainManager.instance.shadingMode = (MainManager.instance.shadingMode + 1) % 3;
		txtShadingMode.text = shadingModeCaptions[MainManager.instance.shadingMode];
	}

	public void ButtonSoundEffects()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		// Toggles 0 ↔ 1, e.g. (1 + 1) % 2 = 0; the sound check runs first, so switching off still
		// clicks while switching on is silent.
		MainManager.instance.soundEffects = (MainManager.instance.soundEffects + 1) % 2;
		txtSoundEffects.text = soundEffectsCaptions[MainManager.instance.soundEffects];
	}

	public void SceneHome()
	{
		if (MainManager.instance.soundEffects == 1) {
			MainManager.instance.clicSound.Play();
		}
		// Called before LoadScene, while this scene and its changes are still current.
		MainManager.instance.SaveParameters();
		SceneManager.LoadScene("Home");
	}
}
