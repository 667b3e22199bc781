/*
 * Fetches a news list when the app gains focus, picks one entry, downloads its banner image and
 * shows it on any NewsBanner object in the current scene. Each list line is split on '|' into
 * name, image address and optional link, and the first line chooses random or first-eligible
 * picking. isNewsLoading blocks a second fetch while one runs and hides the banner meanwhile.
 * newsName stops the same entry from being downloaded again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class NewsManager : MonoBehaviour {

	public string newsName = string.Empty;
	public bool isNewsLoading = false;
	public string newsLink;

	public Texture2D newsImage;

	void OnApplicationFocus(bool hasFocus)
	{
		// Refreshes the banner on both gaining and losing focus.
		UpdateNewsBanner ();

		if (hasFocus) {
			if (!isNewsLoading) {
				isNewsLoading = true;
				StartCoroutine (ReadNewsList ());
			}
		} else {
			// Losing focus clears the flag so the next focus can start a fresh fetch.
			isNewsLoading = false;
		}
	}

	void ReadNews(string[] news)
	{
		newsName = news [0];

		// Textures made at runtime must be destroyed to free their memory.
		if (newsImage != null) Destroy (newsImage);
		newsImage = null;

		if (news.Length > 2) {
			newsLink = news [2];
		} else {
			newsLink = string.Empty;
		}

		StartCoroutine (DownloadImage (news[1]));
	}

	IEnumerator DownloadImage (string image_name) 
	{ 
		// Waits one frame before starting the request.
		yield return 0;
		WWW w = new WWW (image_name);

		yield return w;

		// Cleared before the error check, so a failed download also ends loading.
		isNewsLoading = false;

		if (w.error != null)
		{
			Debug.Log ("Error... " + w.error); 
			yield break; 
		}

		// Images of any other width are dropped, since the banner sprite cuts a 600x80 rect. Each
		// read of w.texture makes a new texture, so it is read once.
		Texture2D texture = w.texture;
		if (texture.width == 600) {
			newsImage = texture;
		} else {
			Destroy (texture);
		}

		UpdateNewsBanner ();
	}

	IEnumerator ReadNewsList()
	{
		var www = new WWW(MainManager.instance.debug ? "https://news.example/news/android/news_temp.txt" : "https://news.example/news/android/news.txt");

		yield return www;

		if (www.error != null) {
			Debug.Log ("Error .. " + www.error);
		} else {

			string[] text = www.text.Split ("\n" [0]);

			if (text [0].Contains ("0")) {
				Debug.Log ("- random news -");
				List<int> list = new List<int> ();

				for (int i = 1; i < text.Length; i++) {
					string[] ad = text [i].Split ("|" [0]);
					// Entries naming this game are skipped so it never advertises itself; the list
					// holds line indices.
					if (ad.Length > 1 && !ad [0].Contains (Constants.gameName)) {
						list.Add (i);
					}
				}

				if (list.Count == 0) {
					isNewsLoading = false;
					yield break;
				}

				int r = UnityEngine.Random.Range (0, list.Count);

				string[] news = text [list [r]].Split ("|" [0]);
				// Same entry as the current banner: nothing is downloaded and loading ends.
				if (newsName != news [0]) {
					ReadNews (news);

				} else {
					isNewsLoading = false;
				}
			} else {
				Debug.Log ("- fixed news -");
				// Fixed mode takes the first line with at least two fields that does not name this
				// game.
				for (int i = 1; i < text.Length; i++) {
					string[] news = text [i].Split ("|" [0]);
					if (news.Length < 2 || news [0].Contains (Constants.gameName))
						continue;

					if (newsName != news [0]) {
						ReadNews (news);
						break;
					} else {
						isNewsLoading = false;
						break;
					}
				}
			}
		}
	}

	public void UpdateNewsBanner()
	{
		// Nothing to show until an image has arrived, and scenes without a banner object are
		// skipped.
		if (newsImage == null) {
			return;
		}

		GameObject button = GameObject.Find ("NewsBanner");

		if (!button)
			return;

		if (!isNewsLoading) {
			button.transform.GetChild(0).GetComponent<Image> ().sprite = Sprite.Create (newsImage, new Rect (0, 0, 600, 80), new Vector2 (0.5f, 0.5f));
			if (newsLink != string.Empty) {
				button.transform.GetComponent<Image> ().enabled = true;
				button.transform.GetChild(0).GetComponent<Image> ().enabled = true;
				button.transform.GetChild(0).GetComponent<Button> ().enabled = true;
				// Listeners are cleared first so repeated refreshes do not stack click handlers.
				button.transform.GetChild(0).GetComponent<Button> ().onClick.RemoveAllListeners ();
				button.transform.GetChild(0).GetComponent<Button> ().onClick.AddListener (delegate {
					MainManager.instance.ButtonNews (); });
			} else {
				// Without a link the whole banner stays hidden.
				button.transform.GetComponent<Image> ().enabled = false;
				button.transform.GetChild(0).GetComponent<Image> ().enabled = false;
				button.transform.GetChild(0).GetComponent<Button> ().enabled = false;
			}
		} else {
			button.transform.GetComponent<Image> ().enabled = false;
			button.transform.GetChild(0).GetComponent<Image> ().enabled = false;
		}
	}


}
