using UnityEngine;

/// <summary>
/// Pages of the scroller: each child of its content (its first child) is a page, one shown at a
/// time; the arrow buttons (the swipe) move between them.
/// </summary>
public class ScrollSnapRect : MonoBehaviour
{
	// Page shown on opening, set before Start
	public int startingPage = 0;

	int currentPage;

	void Start()
	{
		SetPage (startingPage);
	}

	public void PreviousScreen()
	{
		SetPage (currentPage - 1);
	}

	public void NextScreen()
	{
		SetPage (currentPage + 1);
	}

	void SetPage(int page)
	{
		Transform content = transform.GetChild (0);
		currentPage = System.Math.Max (0, System.Math.Min (page, content.childCount - 1));
		for (int i = 0; i < content.childCount; i++) {
			content.GetChild (i).gameObject.SetActive (i == currentPage);
		}
	}
}
