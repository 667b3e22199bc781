using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Layout Details
/// </summary>
public class LayoutDetails : MonoBehaviour {

	// Title text
	public Text title;

	// Statistics text
	public Text statistics;

	// List of button sprites
	public Image[] buttons;

	// Button sprites for achievements
	public Sprite[] achievementsButtonSprites;
}
