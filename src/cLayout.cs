/*
 * Holds one layout's lock state and play statistics, persisted in PlayerPrefs under keys that join
 * the type, the id and a field name. The constructor loads statistics only for an unlocked layout,
 * and Save writes them only while unlocked. Copy changes fields in memory only, and Delete removes
 * every key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Layout data
/// </summary>
public class cLayout {

	// type
	public string type;

	// thumbnail file
	public Sprite thumbnail;

	// id
	public int id;

	// is locked
	public bool isLocked;

	// personal time
	public int time;

	// personal level
	public int level;

	// games played
	public int gamesPlayed;

	// games completed
	public int gamesCompleted;

	// games without shuffle
	public int gamesWithoutShuffle;
	
	// personal best time
	public int personalBest;

	// gameplay average time
	public int averageTime;


	// Constructor
	public cLayout(string _type , int _id  , Sprite _thumbnail , bool _is_locked = true) {
		type = _type;
		id = _id;
		isLocked = _is_locked;
		thumbnail = _thumbnail;

		// A locked layout keeps every statistic at 0, and a missing key also reads as 0 because
		// GetInt defaults to zero.
		if (!isLocked) {
			// Keys have no separator: type "classic" with id 12 gives "classic12time".
			time = PlayerPrefs.GetInt(type+id.ToString()+"time");
			level = PlayerPrefs.GetInt(type+id.ToString()+"level");
			gamesPlayed = PlayerPrefs.GetInt(type+id.ToString()+"gamesPlayed");
			gamesCompleted = PlayerPrefs.GetInt(type+id.ToString()+"gamesCompleted");
			gamesWithoutShuffle = PlayerPrefs.GetInt(type+id.ToString()+"gamesWithoutShuffle");
			personalBest = PlayerPrefs.GetInt(type+id.ToString()+"personalBest");
			averageTime = PlayerPrefs.GetInt(type+id.ToString()+"averageTime");
		}
	}


	// Save variables
	public void Save() {
		// The lock flag is written as 1 or 0 even when locked, but the constructor never reads it
		// back; isLocked always comes from its argument.
		PlayerPrefs.SetInt(type+id.ToString()+"isLocked" , isLocked ? 1 : 0);
		if (!isLocked) {
			// The thumbnail must be non-null here, since its name is stored.
			PlayerPrefs.SetString(type+id.ToString()+"filename" , thumbnail.name);
			PlayerPrefs.SetInt(type+id.ToString()+"time" , time);
			PlayerPrefs.SetInt(type+id.ToString()+"level" , level);
			PlayerPrefs.SetInt(type+id.ToString()+"gamesPlayed" , gamesPlayed);
			PlayerPrefs.SetInt(type+id.ToString()+"gamesCompleted" , gamesCompleted);
			PlayerPrefs.SetInt(type+id.ToString()+"gamesWithoutShuffle" , gamesWithoutShuffle);
			PlayerPrefs.SetInt(type+id.ToString()+"personalBest" , personalBest);
			PlayerPrefs.SetInt(type+id.ToString()+"averageTime" , averageTime);
		}
	}


	// Copy specific value from variables
	public void Copy(cLayout layout) {
		// Type, id, thumbnail and isLocked are left untouched; call Save afterwards to persist the
		// copied values.
		time = layout.time;
		level = layout.level;
		gamesPlayed = layout.gamesPlayed;
		gamesCompleted = layout.gamesCompleted;
		gamesWithoutShuffle = layout.gamesWithoutShuffle;
		personalBest = layout.personalBest;
		averageTime = layout.averageTime;
	}


	// Delete save
	public void Delete() {
		// This clears only the stored keys; the object's fields keep their current values.
		PlayerPrefs.DeleteKey(type+id.ToString()+"isLocked");
		PlayerPrefs.DeleteKey(type+id.ToString()+"filename");
		PlayerPrefs.DeleteKey(type+id.ToString()+"time");
		PlayerPrefs.DeleteKey(type+id.ToString()+"level");
		PlayerPrefs.DeleteKey(type+id.ToString()+"gamesPlayed");
		PlayerPrefs.DeleteKey(type+id.ToString()+"gamesCompleted");
		PlayerPrefs.DeleteKey(type+id.ToString()+"gamesWithoutShuffle");
		PlayerPrefs.DeleteKey(type+id.ToString()+"personalBest");
		PlayerPrefs.DeleteKey(type+id.ToString()+"averageTime");
	}

}
