using UnityEngine;

/// <summary>
/// Game constants. Times are in tenths of a second.
/// </summary>
public static class Constants {

	// Map size: 30 x 20 cells on 5 layers
	public static readonly Vector3 MAP_SIZE = new Vector3(30 , 20 , 5);

	// Offset that centres the current layout, set when a game starts
	public static Vector2 OFFSET;

	// Game lost after 10 minutes
	public const int TIME_OUT = 6000;

	// Time ranks: Dragon < Tiger < Eagle
	public const int TIME_EAGLE = 4200;
	public const int TIME_TIGER = 3000;
	public const int TIME_DRAGON = 1800;

	// Level ranks: games won without shuffle
	public const int LEVEL_EAGLE = 2;
	public const int LEVEL_TIGER = 4;
	public const int LEVEL_DRAGON = 6;

	// Classic layouts count
	public const int NB_LAYOUTS = 24;

	// This game's name in the news list
	public const string gameName = "MahjongLayouts";
}
