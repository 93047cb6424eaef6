using UnityEngine;
using System.Collections.Generic;

// The road of a classic level. It starts on the door's tile (x, y); each entry of pathDirections is one
// step to the next road tile. Init lays a piece (a clone of roadPiecePrefab) on every road tile as a
// child of this object, GameTile.Z_SCALE a tile: tile (i, j) at the lower-left corner of its cell in a
// 12x8 grid centred on this object, so the owner shifts the object half a tile, as the level select does
// with its large sprites. A piece's sprite is named by the sides it joins ("road_" + u, d, l, r).
public class CreepsPath : MonoBehaviour
{
	public int x;
	public int y;
	public List<GameTile.Direction> pathDirections = new List<GameTile.Direction>();

	public GameObject roadPiecePrefab;
	public List<GameObject> roadTiles = new List<GameObject>();

	// The road's last piece, where the game's map puts the bed
	public GameObject myEndTile;

	// Lays the road and reports its last tile and the direction of the last step (eInvalid for a road
	// that is only the door's tile).
	public void Init(ref int endX, ref int endY, ref GameTile.Direction endDirection)
	{
		endX = this.x;
		endY = this.y;
		endDirection = this.LayRoad(ref endX, ref endY, GameTile.Direction.eInvalid, 0, GameTile.Direction.eInvalid);

		// On the game's map the door opens onto the road and the bed stands on its last tile
		GameManager gm = MapManager();
		if(gm)
		{
			gm.SetSpawnTile(this.x, this.y, this.pathDirections.Count > 0 ? this.pathDirections[0] : GameTile.Direction.eInvalid);
			gm.SetDestTile(endX, endY, endDirection);
			this.myEndTile = this.roadTiles[this.roadTiles.Count - 1];
			GameObject bed = (GameObject)Instantiate(gm.fancyBedPrefab);
			bed.transform.position = gm.GetGameTilePos(endX, endY) + new Vector3(0.0f, 0.0f, -0.2f);
			bed.transform.localScale = new Vector3(endDirection == GameTile.Direction.eWest ? -1.0f : 1.0f, 1.0f, 1.0f);
			gm.myFancyBed = bed.GetComponentInChildren<FancyBed>();
			gm.myFancyBed.SetHealth(gm.bedHP);
		}
	}

	// The game scene's manager; the level select's previews have none
	protected static GameManager MapManager()
	{
		GameObject gmObj = GameObject.Find("_Managers/GameManager");
		return gmObj ? gmObj.GetComponent<GameManager>() : null;
	}

	// Lays a piece on (i, j) and on each tile the directions from index 'first' on step to; the first
	// piece is entered going inDir, the last is left going lastOut. Leaves (i, j) on the last tile and
	// returns the direction the last tile was entered.
	protected GameTile.Direction LayRoad(ref int i, ref int j, GameTile.Direction inDir, int first, GameTile.Direction lastOut)
	{
		foreach(GameObject oldPiece in this.roadTiles)
		{
			Destroy(oldPiece);
		}
		this.roadTiles.Clear();

		int n = this.pathDirections.Count;
		for(int k = first; k <= n; k++)
		{
			GameTile.Direction outDir = (k < n) ? this.pathDirections[k] : lastOut;
			this.LayPiece(i, j, inDir, outDir);
			if(k < n)
			{
				i += (outDir == GameTile.Direction.eRight) ? 1 : (outDir == GameTile.Direction.eLeft) ? -1 : 0;
				j += (outDir == GameTile.Direction.eUp) ? 1 : (outDir == GameTile.Direction.eDown) ? -1 : 0;
				inDir = outDir;
			}
		}
		return inDir;
	}

	void LayPiece(int i, int j, GameTile.Direction inDir, GameTile.Direction outDir)
	{
		GameObject piece = (GameObject)Instantiate(this.roadPiecePrefab);
		piece.transform.parent = this.transform;
		piece.transform.localPosition = new Vector3(GameTile.Z_SCALE*(i - GameTile.PREVIEW_TILECOUNT_WIDTH*0.5f), GameTile.Z_SCALE*(j - GameTile.PREVIEW_TILECOUNT_HEIGHT*0.5f), 0.0f);
		piece.transform.localScale = Vector3.one;
		this.roadTiles.Add(piece);

		// An end of the road runs straight on; a piece joins the side it is entered from and the side it is left by
		inDir = (inDir == GameTile.Direction.eInvalid) ? outDir : inDir;
		outDir = (outDir == GameTile.Direction.eInvalid) ? inDir : outDir;
		string sides = "";
		for(int d = 0; d < 4; d++)
		{
			if(inDir != GameTile.Direction.eInvalid && (d == ((int)inDir ^ 1) || d == (int)outDir))
			{
				sides += "udlr"[d];
			}
		}
		tk2dSprite sprite = piece.GetComponent<tk2dSprite>();
		if(sprite)
		{
			sprite.SetSprite("road_" + sides);
		}

		// On the game's map the piece is its tile's road, open only on the sides it joins
		GameManager gm = MapManager();
		if(gm)
		{
			GameTile tile = gm.GetGameTile(i, j);
			piece.transform.parent = tile.transform;
			piece.transform.localPosition = new Vector3(0.0f, 0.0f, -0.01f);
			tile.myRoadTile = piece;
			tile.blockUp = sides.IndexOf('u') < 0;
			tile.blockDown = sides.IndexOf('d') < 0;
			tile.blockLeft = sides.IndexOf('l') < 0;
			tile.blockRight = sides.IndexOf('r') < 0;
		}
	}
}
