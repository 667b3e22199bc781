using UnityEngine;

/// <summary>
/// Tile data
/// </summary>
public class cTile {

	// id (index + 1, 0 is an empty cell)
	public int id;

	// map coordinates of its 2x2 footprint's corner
	public Vector3 coord;

	// is playable
	public bool open;

	// face value, value/4 gives the face
	public int value;

	// scene node
	public GameObject node;

	// node renderer
	public SpriteRenderer spriteRenderer;

	// Constructor
	public cTile(int _id , Vector3 _coord , bool _open , int _value , GameObject _node) {
		id = _id;
		coord = _coord;
		open = _open;
		value = _value;
		node = _node;
		spriteRenderer = node.GetComponent<SpriteRenderer>();

		// A cell is 0.25 x 0.32 world units, rows go down, and each layer is 0.1 nearer the camera.
		node.transform.position = new Vector3((coord.x + Constants.OFFSET.x) * 0.25f , -(coord.y + Constants.OFFSET.y) * 0.32f , -coord.z * 0.1f);
	}

	// Hide from the board
	public void Hide() {
		node.SetActive(false);
	}

	// Show on the board
	public void Show() {
		node.SetActive(true);
	}
}
