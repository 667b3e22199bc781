using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-state button: the image shows the off or on sprite.
/// </summary>
public class ButtonSwitcher : MonoBehaviour
{
	public bool state;
	public Sprite spriteOff;
	public Sprite spriteOn;

	public void Switch()
	{
		state = !state;
		GetComponent<Image> ().sprite = state ? spriteOn : spriteOff;
	}
}
