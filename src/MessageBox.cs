/*
 * Holds the title and message texts of a pop-up box that SceneLayouts fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour 
{
	public Text title;
	public Text message;
}
