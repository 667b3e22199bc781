/// <summary>
/// Two matching open tiles
/// </summary>
public class cPair {

	public cTile tile_a;
	public cTile tile_b;

	// Constructor
	public cPair(cTile a , cTile b) {
		tile_a = a;
		tile_b = b;
	}
}
