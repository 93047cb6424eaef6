// One road of an open-path level: its start cell, the directions of its road tiles and the
// directions drawn before its first and after its last tile.
[System.Serializable]
public class PathSegment
{
	public int x;
	public int y;
	public int numRoadTiles;
	public GameTile.Direction[] roadDirections;
	public GameTile.Direction fakeFirstDir;
	public GameTile.Direction fakeLastDir;
}
