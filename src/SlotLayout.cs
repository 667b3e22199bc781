/*
 * Holds inspector-assigned references to one slot's buttons, title, thumbnail and images.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotLayout : MonoBehaviour
{
	public Button buttonSlot;
	public Button buttonLocker;
	public Button buttonFavorites;
	public Text title;
	public Image thumbnail;
	public Image time;
	public Image level;
}
