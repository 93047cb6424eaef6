using UnityEngine;

// One road of an open-path level. Its first tile is (x, y); pathDirections[0] stands for that tile and
// each later entry is one step to the next road tile. The first piece is drawn as entered going
// fakeFirstDir and the last as left going fakeLastDir. An empty segment lays nothing.
public class CreepsOpenPath : CreepsPath
{
	public GameTile.Direction fakeFirstDir;
	public GameTile.Direction fakeLastDir;

	// The road's last tile
	public int end_x;
	public int end_y;

	public void Init()
	{
		this.end_x = this.x;
		this.end_y = this.y;
		this.LayRoad(ref this.end_x, ref this.end_y, this.fakeFirstDir, 1, this.fakeLastDir);
	}
}
