/*
 * Moves a whirlwind tile by tile across the map under device tilt and picks up the creeps it
 * touches. At rest it sits on tile1, with tile2 set to -1. Tilt then picks a free neighbour as
 * tile2, and each frame it slides along that axis. Once it passes both tile centres it snaps onto
 * the far tile through ArriveAt. Each creep it catches hangs from a hook object parented to the
 * whirlwind, so the creep travels with it.
 */
using UnityEngine;

public class Tornado : MonoBehaviour {

	public AudioSource mySoundLoop;
	
	public float speedScale;
	public int tile1_X;
	public int tile1_Y;
	GameTile gameTile1;
	public int tile2_X;
	public int tile2_Y;
	GameTile gameTile2;

	GameManager gameManager;
	
	public float nextStunTime;
	
	
	/// <summary>
	/// Snaps onto a tile and clears tile2, which returns the whirlwind to rest.
	/// </summary>
	public void ArriveAt( int tileX, int tileY ) {
		tile1_X = tileX;
		tile1_Y = tileY;
		tile2_X = -1;
		tile2_Y = -1;
		gameTile1 = gameManager.theMap[ tile1_X, tile1_Y ].GetComponent< GameTile >();
		gameTile2 = null;
		
		transform.position = gameTile1.transform.position;
	}
	
	/// <summary>
	/// Restores a saved state, including a position partway between two tiles; a tile2X below zero
	/// restores rest.
	/// </summary>
	public void RespawnAt( int tile1X, int tile1Y, int tile2X, int tile2Y, float x, float y, float z ) {
		tile1_X = tile1X;
		tile1_Y = tile1Y;
		tile2_X = tile2X;
		tile2_Y = tile2Y;
		gameTile1 = gameManager.theMap[ tile1_X, tile1_Y ].GetComponent< GameTile >();
		if( tile2_X >= 0 ) {
			gameTile2 = gameManager.theMap[ tile2_X, tile2_Y ].GetComponent< GameTile >();
		}
		else {
			gameTile2 = null;
		}
		
		transform.position = new Vector3( x, y, z );
	}
	
	void Awake () {
		var gameManagerObj = GameObject.Find( "GameManager" );
		gameManager = gameManagerObj.GetComponent< GameManager >();
		nextStunTime = 0.01f;
	}
	
	void Start () {
		if( SoundManager.IsSFXEnabled() ) {
			mySoundLoop.Play();
		}
	}
	
	void Update () {
		
		var accel_X = Input.acceleration.x;
		var accel_Y = Input.acceleration.y;
				
		// Horizontal tilt is checked before vertical, and a blocked side falls through to the next
		// check, so tilting right against a wall can still move it up or down.
		if( tile2_X < 0 ) {
			if( accel_X > 0 && gameTile1.blockRight == false ) {
				tile2_X = tile1_X + 1;
				tile2_Y = tile1_Y;
			}
			else if( accel_X < 0 && gameTile1.blockLeft == false ) {
				tile2_X = tile1_X - 1;
				tile2_Y = tile1_Y;
			}
			else if( accel_Y > 0 && gameTile1.blockUp == false ) {
				tile2_X = tile1_X;
				tile2_Y = tile1_Y + 1;
			}
			else if( accel_Y < 0 && gameTile1.blockDown == false ) {
				tile2_X = tile1_X;
				tile2_Y = tile1_Y - 1;
			}
			if( tile2_X >= 0 ) {
				gameTile2 = gameManager.theMap[ tile2_X, tile2_Y ].GetComponent< GameTile >();
			}
		}
		
		if( tile2_X < 0 ) {
			return;
		}
		
		// Only the travel axis moves: the other coordinate is pinned to tile1's centre and z to
		// -0.3, and tilt on the other axis is ignored.
		if( tile1_Y == tile2_Y ) {
			
			var oldPos = new Vector3( transform.position.x, gameTile1.transform.position.y, -0.3f );
			oldPos.x += speedScale * accel_X * Time2.deltaTime;
			transform.position = oldPos;
		
			// Arrival needs the position to pass both centres. For example, with tile1 at (3,5)
			// and tile2 at (4,5), moving right past tile 4's x arrives at (4,5), and backing left
			// past tile 3's x returns to (3,5).
			if( oldPos.x > gameTile1.transform.position.x ) {
				if( oldPos.x > gameTile2.transform.position.x ) {
					if( tile1_X > tile2_X ) {
						ArriveAt( tile1_X, tile1_Y );
					}
					else {
						ArriveAt( tile2_X, tile2_Y );
					}
					return;
				}
			}
			else if( oldPos.x < gameTile1.transform.position.x ) {
				if( oldPos.x < gameTile2.transform.position.x ) {
					if( tile1_X < tile2_X ) {
						ArriveAt( tile1_X, tile1_Y );
					}
					else {
						ArriveAt( tile2_X, tile2_Y );
					}
					return;
				}
			}
			return;
		}
		
		if( tile1_X == tile2_X ) {
			
			var oldPos = new Vector3( gameTile1.transform.position.x, transform.position.y, -0.3f );
			oldPos.y += speedScale * accel_Y * Time2.deltaTime;
			transform.position = oldPos;
		
			if( oldPos.y > gameTile1.transform.position.y ) {
				if( oldPos.y > gameTile2.transform.position.y ) {
					if( tile1_Y > tile2_Y ) {
						ArriveAt( tile1_X, tile1_Y );
					}
					else {
						ArriveAt( tile2_X, tile2_Y );
					}
					return;
				}
			}
			else if( oldPos.y < gameTile1.transform.position.y ) {
				if( oldPos.y < gameTile2.transform.position.y ) {
					if( tile1_Y < tile2_Y ) {
						ArriveAt( tile1_X, tile1_Y );
					}
					else {
						ArriveAt( tile2_X, tile2_Y );
					}
					return;
				}
			}
			return;
		}
	}
	
	/// <summary>
	/// Running the enter check every frame catches creeps already inside the trigger;
	/// isRidingTornado keeps each creep to a single hook.
	/// </summary>
	void OnTriggerStay( Collider other ) {
		OnTriggerEnter( other );
	}
	
	void OnTriggerEnter( Collider other ) {
		var creep = other.GetComponent< Creep >();
		if( creep && creep.isRidingTornado == false ) {
			var creepHookObj = (GameObject) Instantiate( gameManager.creepHookPrefab );
			var creepHook = creepHookObj.GetComponent< CreepHook >();
			creepHook.transform.parent = transform;
			creepHook.transform.localPosition = Vector3.zero;
			creep.isRidingTornado = true;
			creep.transform.parent = creepHook.transform;
			creep.transform.localPosition = new Vector3( 0, 0, 0 );
		}
	}
}
