using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#if UNITY_ANDROID 
using System.Linq;
#endif

public class MotherBrain_LevelSelect : MonoBehaviour {

	public MotherBrain_Shop motherBrain_Shop;              
	
	public GameObject levelPackCoverUIGroup_Android;       
	public GameObject levelPackCoverUIGroup_iOS;           
	public GameObject levelPackMenuBar;                    
	GameObject levelPackCoverUIGroup = null;               
	
	public GameObject connectingToStoreDialog;             
	public GameObject failedToConnectToStoreDialog;        
	
	public GameObject levelSelectUIGroup;                   
	public GameObject levelSelectUpButton;                  
	public GameObject levelSelectDownButton;                

	

	public GameObject[] previewTilePrefabs;     

	public GameObject[] previewPathPrefabs;     

	public GameObject[] previewOpenPathPrefabs;

	public LevelSelectScroller scrollButtonScroller;

	public GameObject corner_nw, corner_ne, corner_sw, corner_se;

	public tk2dTextMesh textLevelName;           
	public tk2dTextMesh textHighScore;           
	public tk2dTextMesh textLevelPack;           
	
	public tk2dTextMesh textGameTypeSurvival;    
	public tk2dTextMesh textGameTypeEndurance;   
	public tk2dTextMesh textGameTypeDoorbuster;  



	public GameObject levelSelectPreviewAnchor;         


	public float levelSelectPreviewScrollSpeed = 0.0f;  
	public float scrollDrag = 0.0f;                     
	public float centerSpeed = 0.0f;                    
	public float lastSpeed = 0.0f;                      
	public int zeroFrames = 0;  



	public GameObject levelPackSelectPreviewAnchor;     

	public float levelPackSelectPreviewScrollSpeed = 0.0f;  

	public Vector3 pack_initialOffset;
	public float pack_lastSpeed = 0.0f;                 
	public int pack_zeroFrames = 0;  

	public float pack_minOffset, pack_maxOffset;



	public Vector3 initialOffset;

	public float minOffset, maxOffset;


	
	float currentUpSpeed;
	public float upSpeed;       
	public float downSpeed;     
	bool readyToStop;           



	public tk2dSprite genericBuildIconSpritePrefab;

	public string[] towerBuildIconSpriteNames;

	public float iconSpacing;       
	public float iconSpan;          

	public float adScale;

	public int levelPackToResume;
	public LEVEL_TYPE levelTypeToResume;



	void Awake()
	{
		GlobalData._motherBrainLevelSelect = this;
		
		levelPackToResume = GlobalData._currentLevelPack;
		levelTypeToResume = GlobalData._currentLevelType;
		

		towerBuildIconSpriteNames = new string[16];
		
		towerBuildIconSpriteNames[0] = "biGlue";        
		towerBuildIconSpriteNames[1] = "biBlaster";     
		towerBuildIconSpriteNames[2] = "biBoomerang";   
		towerBuildIconSpriteNames[3] = "biShuriken";    
		towerBuildIconSpriteNames[4] = "biFlashlight";  
		towerBuildIconSpriteNames[5] = "biPiggyBank";   
		towerBuildIconSpriteNames[6] = "biBattery";     
		towerBuildIconSpriteNames[7] = "biCrossbow";    
		towerBuildIconSpriteNames[8] = "biPotOGold";    
		towerBuildIconSpriteNames[9] = "biJack";        
		
		towerBuildIconSpriteNames[14] = "biPunchingGlove";  
		
		towerBuildIconSpriteNames[10] = "biUFO";            
		towerBuildIconSpriteNames[11] = "biSpider";         
		towerBuildIconSpriteNames[12] = "biWhirlwind";      
		towerBuildIconSpriteNames[13] = "biOil";            

		
		
		levelPackCoverUIGroup = levelPackCoverUIGroup_Android;
		levelPackCoverUIGroup.SetActive(true);
		levelPackMenuBar.SetActive(true);
	}

	void Start()
	{
		currentUpSpeed = 0.0f;
		levelSelectPreviewScrollSpeed = 0.0f;
		levelPackSelectPreviewScrollSpeed = 0.0f;
		UpdateGoldSparksText();
		
		
		pack_minOffset = -6.75f;
		pack_maxOffset = 0.2f;
		
		
		GlobalData._levelPackSelectPreviewAnchorOffset = levelPackSelectPreviewAnchor.transform.position.x;
	}

	public void GiveVideoReward()
	{
		Creeps1FileIO.AddToCookies(5);
		Creeps1FileIO.AddToCookiesCollected(5);
		UpdateGoldSparksText();
		
		getMoreGoldSparksDialog.SendMessage("UpdateNeededText");
		thanksForWatchingVideoDialog.SetActive(true);
	}
	
	public void UpdateGoldSparksText()
	{
		int gold = Creeps1FileIO.GetGoldSparks();
		
		goldSparksText.text = gold.ToString("n0");
		goldSparksText.Commit();
	}

	void Update()
	{	
		if(GlobalData._resumeLevelSelect)
		{
			ShowLevelSelect(levelPackToResume, levelTypeToResume);
			GlobalData._resumeLevelSelect = false;
		}
		if(GlobalData._showAdAfterLoadingLevelSelectScene)
		{
					
			GlobalData._showAdAfterLoadingLevelSelectScene = false;
		}

		if(levelSelectPreviewAnchor)
		{

		float deltaTime = Mathf.Min(0.018f, Time.deltaTime);
		
		if(currentUpSpeed != 0.0f)
		{
			if(currentUpSpeed > 0.0f)
			{

				levelSelectPreviewAnchor.transform.Translate(0.0f, currentUpSpeed*deltaTime, 0.0f);

				if(!readyToStop)
				{
					if(levelSelectPreviewAnchor.transform.position.y > 2.0f)
					{
						readyToStop = true;

						LevelSelectDownX();
						levelSelectPreviewAnchor.transform.Translate(0.0f, -2.0f, 0.0f);
					}
				}
				else
				{
					if(levelSelectPreviewAnchor.transform.position.y >= 0.0f)
					{
						currentUpSpeed = 0.0f;


						levelSelectPreviewAnchor.transform.position = 

						levelSelectPreviewAnchor.transform.position+new Vector3(0.0f, 0.0f-
					                                                 levelSelectPreviewAnchor.transform.position.y, 0.0f);
					}
				}
			}
			else if(currentUpSpeed < 0.0f)
			{


				levelSelectPreviewAnchor.transform.Translate(0.0f, currentUpSpeed*deltaTime, 0.0f);

				if(!readyToStop)
				{
					if(levelSelectPreviewAnchor.transform.position.y < -2.0f)
					{
						readyToStop = true;

						LevelSelectUpX();
						levelSelectPreviewAnchor.transform.Translate(0.0f, 2.0f, 0.0f);
					}
				}
				else
				{
					if(levelSelectPreviewAnchor.transform.position.y <= 0.0f)
					{
						currentUpSpeed = 0.0f;


						levelSelectPreviewAnchor.transform.position = 
						levelSelectPreviewAnchor.transform.position+new Vector3(0.0f, 0.0f-
					                                                 levelSelectPreviewAnchor.transform.position.y, 0.0f);
					}
				}
			}
		}


		if(Mathf.Abs(levelSelectPreviewScrollSpeed) > centerSpeed)
		{
			levelSelectPreviewAnchor.transform.Translate(levelSelectPreviewScrollSpeed*deltaTime, 0.0f, 0.0f);


			if(levelSelectPreviewAnchor.transform.position.x < minOffset)
			{


				levelSelectPreviewAnchor.transform.position = levelSelectPreviewAnchor.transform.position+new Vector3(minOffset-
				                                                              levelSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
               
				levelSelectPreviewScrollSpeed = 0.0f;
			}

			if(levelSelectPreviewAnchor.transform.position.x > maxOffset)
			{

				levelSelectPreviewAnchor.transform.position = levelSelectPreviewAnchor.transform.position+
				new Vector3(maxOffset-levelSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
              
				levelSelectPreviewScrollSpeed = 0.0f;
			}



			if(levelSelectPreviewScrollSpeed > 0.0f)
			{
				levelSelectPreviewScrollSpeed = levelSelectPreviewScrollSpeed-scrollDrag*deltaTime;
               
				if(levelSelectPreviewScrollSpeed < 0.0f)
				{

					levelSelectPreviewScrollSpeed = 0.0f;
				}
			}
			else if(levelSelectPreviewScrollSpeed < 0.0f)
			{
				levelSelectPreviewScrollSpeed = levelSelectPreviewScrollSpeed+scrollDrag*deltaTime;
               
				if(levelSelectPreviewScrollSpeed > 0.0f)
				{

					levelSelectPreviewScrollSpeed = 0.0f;
				}
			}                       
		}
		else
		{
			if(LevelSelectScroller.isDragging == false)
			{              
				float idealOffset = 0.00f;

				LevelSelectAnchor levelSelectAnchor = levelSelectPreviewAnchor.GetComponent<LevelSelectAnchor>();

				int displayIndex;


				displayIndex = levelSelectAnchor.CalcClosestDisplayIndex();

				int previewTileCountWidth = GameTile.PREVIEW_TILECOUNT_WIDTH;
				float diW = GameTile.Z_SCALE*(previewTileCountWidth+2.0f);

				idealOffset = -displayIndex*diW;

				if(levelSelectPreviewAnchor.transform.position.x > idealOffset)
				{

					levelSelectPreviewAnchor.transform.Translate(-centerSpeed*deltaTime, 0.0f, 0.0f);


					if(levelSelectPreviewAnchor.transform.position.x < idealOffset)
					{

						levelSelectPreviewAnchor.transform.position = levelSelectPreviewAnchor.transform.position+
						new Vector3(idealOffset-levelSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);					
						levelSelectPreviewScrollSpeed = 0.0f;
					}
				}
				else
				{

					levelSelectPreviewAnchor.transform.Translate(centerSpeed*deltaTime, 0.0f, 0.0f);


					if(levelSelectPreviewAnchor.transform.position.x > idealOffset)
					{

						levelSelectPreviewAnchor.transform.position = levelSelectPreviewAnchor.transform.position+
						new Vector3(idealOffset-levelSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);					
						levelSelectPreviewScrollSpeed = 0.0f;
					}            
				}
			}        
		}


		
		
		GlobalData._levelSelectPreviewAnchorOffset = levelSelectPreviewAnchor.transform.position.x;

		}

		
		if(levelPackSelectPreviewAnchor.activeSelf)
		{
			float deltaTime = Mathf.Min(0.018f, Time.deltaTime);
			
			if( Mathf.Abs(levelPackSelectPreviewScrollSpeed) > 0.0f)
			{
				
				float bounceSpan = 0.2f;

				levelPackSelectPreviewAnchor.transform.Translate(levelPackSelectPreviewScrollSpeed*deltaTime, 0.0f, 0.0f);
					
				if(levelPackSelectPreviewAnchor.transform.position.x < pack_minOffset-bounceSpan)
				{
					levelPackSelectPreviewAnchor.transform.position = 
						levelPackSelectPreviewAnchor.transform.position +
						new Vector3(pack_minOffset-bounceSpan 
						            - levelPackSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
					levelPackSelectPreviewScrollSpeed = 0.0f;
				}
				
				if(levelPackSelectPreviewAnchor.transform.position.x > pack_maxOffset+bounceSpan)
				{
					
					levelPackSelectPreviewAnchor.transform.position = 
						levelPackSelectPreviewAnchor.transform.position + 
						new Vector3(pack_maxOffset+bounceSpan - levelPackSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
					levelPackSelectPreviewScrollSpeed = 0.0f;
				}
				
				
				
				if(levelPackSelectPreviewScrollSpeed > 0.0f)
				{
					levelPackSelectPreviewScrollSpeed = levelPackSelectPreviewScrollSpeed-scrollDrag*deltaTime;

					if(levelPackSelectPreviewScrollSpeed < 0.0f)
					{
						levelPackSelectPreviewScrollSpeed = 0.0f;
					}
				}
				else if(levelPackSelectPreviewScrollSpeed < 0.0f)
				{
					levelPackSelectPreviewScrollSpeed = levelPackSelectPreviewScrollSpeed+scrollDrag*deltaTime;

					if(levelPackSelectPreviewScrollSpeed > 0.0f)
					{
						levelPackSelectPreviewScrollSpeed = 0.0f;
					}
				}
			}
			else
			{
				if(!LevelPackSelectScroller.isDragging)
				{
					if(levelPackSelectPreviewAnchor.transform.position.x > pack_maxOffset)
					{
						levelPackSelectPreviewAnchor.transform.Translate(-centerSpeed*deltaTime, 0.0f, 0.0f);
						if(levelPackSelectPreviewAnchor.transform.position.x < pack_maxOffset)
						{
							levelPackSelectPreviewAnchor.transform.position = 
								levelPackSelectPreviewAnchor.transform.position +
									new Vector3(pack_maxOffset - levelPackSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
							levelPackSelectPreviewScrollSpeed = 0.0f;
						}
					}

					else if(levelPackSelectPreviewAnchor.transform.position.x < pack_minOffset)
					{
						levelPackSelectPreviewAnchor.transform.Translate(centerSpeed*deltaTime, 0.0f, 0.0f);
						if(levelPackSelectPreviewAnchor.transform.position.x > pack_minOffset)
						{
							levelPackSelectPreviewAnchor.transform.position = 
								levelPackSelectPreviewAnchor.transform.position +
									new Vector3(pack_minOffset - levelPackSelectPreviewAnchor.transform.position.x, 0.0f, 0.0f);
							levelPackSelectPreviewScrollSpeed = 0.0f;
						}
					}
				}
			}

			
			GlobalData._levelPackSelectPreviewAnchorOffset = levelPackSelectPreviewAnchor.transform.position.x;
			
		}
	}

	void OnBackButton()
	{

		Application.LoadLevel("MainMenuScene");
	}

	void ShowLevelPackCoverUI()
	{

		
		levelSelectUIGroup.SetActive(false);
		levelPackCoverUIGroup.SetActive(true);
		levelPackMenuBar.SetActive(true);
	}
	


	void ShowLevelSelect_Prep()
	{

		
		levelPackCoverUIGroup.SetActive(false);
		levelPackMenuBar.SetActive(false);


		if(levelSelectPreviewAnchor)
		{
			levelSelectPreviewAnchor.BroadcastMessage("EverybodyBackInThePool", SendMessageOptions.DontRequireReceiver);
			GameObject.DestroyObject(levelSelectPreviewAnchor);
			levelSelectPreviewAnchor = null;
		}
		levelSelectPreviewAnchor = new GameObject("LevelSelectPreviewAnchor");


		levelSelectPreviewAnchor.transform.parent = levelSelectUIGroup.transform;
		levelSelectPreviewAnchor.AddComponent<LevelSelectAnchor>();
		
		

		
		levelSelectUIGroup.SetActive(true);
		
		textLevelPack.gameObject.SetActive(false);
	}

	LevelSelectScroller CreateLevelPreview(int levelID, int levelIndex)
	{
       	GameObject levelGroup = new GameObject("LSP_Anchor");

		levelGroup.transform.position = Vector3.zero;

		LevelDef lDef = GlobalData.levelDefs[levelID];

		int sizeX = GameTile.PREVIEW_TILECOUNT_WIDTH;
		int sizeY = GameTile.PREVIEW_TILECOUNT_HEIGHT;

		float startX = -GameTile.Z_SCALE*sizeX*0.5f+GameTile.Z_SCALE*0.5f;
		float startY = -GameTile.Z_SCALE*sizeY*0.5f+GameTile.Z_SCALE*0.5f;

		GameObject ts1Instance = (GameObject)GameObject.Instantiate(corner_nw);
		ts1Instance.transform.position = new Vector3(0.0f+startX-GameTile.Z_SCALE*0.5f, GameTile.Z_SCALE*(sizeY-1)+startY+GameTile.Z_SCALE*0.5f, -0.65f);
		ts1Instance.transform.parent = levelGroup.transform;

		GameObject ts2Instance = (GameObject)GameObject.Instantiate(corner_ne);
		ts2Instance.transform.position = new Vector3(GameTile.Z_SCALE*(sizeX-1)+startX+GameTile.Z_SCALE*0.5f, GameTile.Z_SCALE*(sizeY-1)+startY+GameTile.Z_SCALE*0.5f, -0.65f);
		ts2Instance.transform.parent = levelGroup.transform;

		GameObject ts3Instance = (GameObject)GameObject.Instantiate(corner_sw);
		ts3Instance.transform.position = new Vector3(0.0f+startX-GameTile.Z_SCALE*0.5f, 0.0f+startY-GameTile.Z_SCALE*0.5f, -0.65f);
		ts3Instance.transform.parent = levelGroup.transform;

		GameObject ts4Instance = (GameObject)GameObject.Instantiate(corner_se);
		ts4Instance.transform.position = new Vector3(GameTile.Z_SCALE*(sizeX-1)+startX+GameTile.Z_SCALE*0.5f, 0.0f+startY-GameTile.Z_SCALE*0.5f, -0.65f);
		ts4Instance.transform.parent = levelGroup.transform;


		int tsInt = (Creeps1FileIO.IsLevelUnlocked(lDef.levelID)) ? (int)lDef.tileset : (int)Tileset.eLocked;

		for(int sx=0; sx<sizeX; sx++)
		{
			for(int sy=0; sy<sizeY; sy++)
			{
				GameObject tsInstance1 = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);
                
				tk2dSprite ts1 = tsInstance1.GetComponent<tk2dSprite>();
				ts1.SetSprite("mp_blank");
				ts1.transform.position = new Vector3(GameTile.Z_SCALE*sx+startX, GameTile.Z_SCALE*sy+startY, -0.5f);
				tsInstance1.transform.parent = levelGroup.transform;
               

				DOODAD doodad = lDef.doodadArray[sx, sy];


				if(doodad != DOODAD.DOODAD_NONE)
				{

					GameObject tsInstance2 = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);  
					tk2dSprite ts2 = tsInstance2.GetComponent<tk2dSprite>();
					ts2.transform.position = new Vector3(GameTile.Z_SCALE*sx+startX, GameTile.Z_SCALE*sy+startY, -0.55f);
					tsInstance2.transform.parent = levelGroup.transform;

					switch(doodad)
					{
					case DOODAD.DOODAD_SMALL1:
						ts2.SetSprite("mp_doodad_small1");
						break;

					case DOODAD.DOODAD_SMALL2:
						ts2.SetSprite("mp_doodad_small2");
						break;

					case DOODAD.DOODAD_SMALL3:
						ts2.SetSprite("mp_doodad_small3");
						break;

					case DOODAD.DOODAD_BIG1:
						ts2.SetSprite("mp_doodad_large1");
						ts2.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, 0.0f, Space.Self);
						break;

					case DOODAD.DOODAD_BIG2:
						ts2.SetSprite("mp_doodad_large2");
						ts2.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, 0.0f, Space.Self);
						break;

					case DOODAD.DOODAD_PRESENT:
					case DOODAD.DOODAD_XMASPRESENT_SPARKS:
					case DOODAD.DOODAD_XMASPRESENT_BOOMERANG:
					case DOODAD.DOODAD_XMASPRESENT_SHURIKEN:
					case DOODAD.DOODAD_XMASPRESENT_FLASHLIGHT:
					case DOODAD.DOODAD_XMASPRESENT_XBOW:
					case DOODAD.DOODAD_XMASPRESENT_POTOGOLD:
					case DOODAD.DOODAD_XMASPRESENT_JACKOBLASTER:
					case DOODAD.DOODAD_XMASPRESENT_UFO:
					case DOODAD.DOODAD_XMASPRESENT_WHIRLWIND:
						ts2.SetSprite("mp_present");    
						break;
						
					case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE1_RAISED:
						ts2.SetSprite("mp_plate_small1");
						break;
						
					case DOODAD.DOODAD_SMALL_INDESTRUCTIBLE2:
						ts2.SetSprite("mp_plate_small2");
						break;

					case DOODAD.DOODAD_BIG_INDESTRUCTIBLE1:
						ts2.SetSprite("mp_plate_large1");
						ts2.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, 0.0f, Space.Self);
						break;
					}
				}
			}
		}

		if(lDef.isOpenPathLevel)
		{
			GameObject doorTileInstance = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);
			tk2dSprite doorTile = doorTileInstance.GetComponent<tk2dSprite>();
			doorTile.transform.position = new Vector3(GameTile.Z_SCALE*lDef.doorX+startX, GameTile.Z_SCALE*lDef.doorY+startY, -0.6f);
			doorTileInstance.transform.parent = levelGroup.transform;
			doorTile.SetSprite("mp_door");

			GameObject openBedTileInstance = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);
			tk2dSprite openBedTile = openBedTileInstance.GetComponent<tk2dSprite>();
			openBedTile.transform.position = new Vector3(GameTile.Z_SCALE*lDef.openBedX+startX, GameTile.Z_SCALE*lDef.openBedY+startY, -0.65f);
			openBedTile.transform.parent = levelGroup.transform;
			openBedTile.SetSprite("mp_bed");
			openBedTile.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, 0.0f, Space.Self);

			if(lDef.openBedIsFlipped)
			{
				openBedTile.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				openBedTile.transform.Translate(-GameTile.Z_SCALE, 0.0f, 0.0f, Space.Self);
			}

			for(int i=0; i<lDef.numPathSegments; i++)
				{
					GameObject openPathPieceInstance = (GameObject)GameObject.Instantiate(previewOpenPathPrefabs[tsInt]);
					openPathPieceInstance.transform.parent = levelGroup.transform;

					openPathPieceInstance.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, -0.6f);


					CreepsOpenPath openPath = openPathPieceInstance.GetComponent<CreepsOpenPath>();				
					openPath.pathDirections.Clear();
					

					openPath.x = lDef.pathSegments[i].x;
					openPath.y = lDef.pathSegments[i].y;
					openPath.fakeFirstDir = lDef.pathSegments[i].fakeFirstDir;
					openPath.fakeLastDir = lDef.pathSegments[i].fakeLastDir;
					openPath.pathDirections = new List<GameTile.Direction>();
					for(int j=0; j<lDef.pathSegments[i].numRoadTiles; j++)
					{
						openPath.pathDirections.Add(lDef.pathSegments[i].roadDirections[j]);
					}
					
					openPath.Init();
				}
		}
		else
		{
				GameObject ts5Instance = (GameObject)GameObject.Instantiate(previewPathPrefabs[tsInt]);
				ts5Instance.transform.parent = levelGroup.transform;
				
				ts5Instance.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, -0.6f);
				
				
				CreepsPath path = ts5Instance.GetComponent<CreepsPath>();
				path.pathDirections.Clear();
				
				path.x = lDef.doorX;
				path.y = lDef.doorY;
				for(int i=0; i<lDef.numRoadTiles-1; i++)
				{
					path.pathDirections.Add(lDef.roadDirections[i]);
				}
				

				int endX = 0;
				int endY = 0;
				GameTile.Direction endDirection = GameTile.Direction.eInvalid;
				path.Init(ref endX, ref endY, ref endDirection);


					GameObject tsEndInstance = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);
										tk2dSprite tsEnd = tsEndInstance.GetComponent<tk2dSprite>();


				if(endDirection == GameTile.Direction.eWest)
				{
					endX -= 1;

					tsEnd.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
				}



				tsEnd.transform.position = new Vector3(GameTile.Z_SCALE*endX+startX, GameTile.Z_SCALE*endY+startY, -0.65f);
				tsEnd.transform.parent = levelGroup.transform;
					tsEnd.SetSprite("mp_bed");
				tsEnd.transform.Translate(UI.PIXEL_SIZE*4, UI.PIXEL_SIZE*4, 0.0f, Space.Self);




				GameObject doorTileInstance = previewObjectPoolManager.PoolGet(previewTilePrefabs[tsInt]);
										tk2dSprite doorTile = doorTileInstance.GetComponent<tk2dSprite>();
				doorTile.transform.position = new Vector3(GameTile.Z_SCALE*lDef.doorX+startX, GameTile.Z_SCALE*lDef.doorY+startY, -0.6f);
				doorTileInstance.transform.parent = levelGroup.transform;
					doorTile.SetSprite("mp_door");
				
					
					
		}

		
		rui_instantbutton3 button = levelGroup.AddComponent<rui_instantbutton3>();
		button.targetObject = levelGroup;

		button.releaseMessageName = "OnDragEnd";

		button.allowInputEvenIfMovedTooFar = true;

		button.targetScale = 1.05f;

		LevelSelectScroller lScroller = levelGroup.AddComponent<LevelSelectScroller>();

		
		button.pressMessageName = "OnDragStart";

		button.holdMessageName = "OnDrag";

			levelGroup.layer = 13;

		BoxCollider bc = levelGroup.AddComponent<BoxCollider>();

		bc.extents = new Vector3(0.75f, 0.5f, 0.1f);

		
		LevelPreview levelPreview = levelGroup.AddComponent<LevelPreview>();
		levelPreview.levelIndex = levelIndex;

			return lScroller;
	}

								  

	
	public Vector3 GetNewUncappedPackPreviewAnchorPos(Vector3 worldCoords)
	{
		Vector3 oldPos = levelPackSelectPreviewAnchor.transform.position;
		
		Vector3 newPos = new Vector3((worldCoords+pack_initialOffset).x, oldPos.y, oldPos.z);
		
		return newPos;
	}
	
	
	public Vector3 GetNewUncappedPreviewAnchorPos(Vector3 worldCoords)
	{
		Vector3 oldPos = levelSelectPreviewAnchor.transform.position;
		
		Vector3 newPos = new Vector3((worldCoords+initialOffset).x, oldPos.y, oldPos.z);
		
		return newPos;
	}

	public void SetPackScrollPos(Vector3 worldCoords)
	{

		Vector3 oldPos = levelPackSelectPreviewAnchor.transform.position;

		Vector3 newPos = worldCoords+pack_initialOffset;



		newPos.x = Mathf.Min(newPos.x, pack_maxOffset+0.2f);
		newPos.x = Mathf.Max(newPos.x, pack_minOffset-0.2f);


		levelPackSelectPreviewAnchor.transform.position = new Vector3(newPos.x, oldPos.y, oldPos.z);

		GlobalData._levelPackSelectPreviewAnchorOffset = newPos.x;



	}

	public void SetScrollPos(Vector3 worldCoords)
	{
		
		
		Vector3 oldPos = levelSelectPreviewAnchor.transform.position;

		Vector3 newPos = worldCoords+initialOffset;
		
		
		
		newPos.x = Mathf.Min(newPos.x, maxOffset);
		newPos.x = Mathf.Max(newPos.x, minOffset);





		levelSelectPreviewAnchor.transform.position = new Vector3(newPos.x, oldPos.y, oldPos.z);
		
		GlobalData._levelSelectPreviewAnchorOffset = newPos.x;
		
		

	}





	public void ShowLevelSelect(int levelPackID, LEVEL_TYPE levelType)
	{

		GlobalData._currentLevelType = levelType;
		ShowLevelSelect_Prep();


		GlobalData.SetLevelPack(levelPackID);
		int[] currentLevelIDs = GlobalData.GetCurrentLevelIDArray();



		int diW;

		diW = GameTile.PREVIEW_TILECOUNT_WIDTH+2;

		
		float charWidth = GameTile.Z_SCALE;


		float scrollButtonOffset = 0.6f;

		for(int i=0; i<currentLevelIDs.Length; i++)
		{
			float initialOff = i*GameTile.Z_SCALE*diW;

			LevelSelectScroller ls = CreateLevelPreview(currentLevelIDs[i], i);
			ls.transform.parent = levelSelectPreviewAnchor.transform;
			ls.transform.Translate(initialOff, 0.0f, 0.0f, Space.Self);
		}

		minOffset = -((currentLevelIDs.Length-1)*(diW)*charWidth)-scrollButtonOffset;

		maxOffset = scrollButtonOffset;


		
		levelSelectPreviewAnchor.transform.position = 
			new Vector3(GlobalData._levelSelectPreviewAnchorOffset, this.transform.position.y, this.transform.position.z);

		

		int typesBesidesNormal = 0;

		if(GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0)
			typesBesidesNormal++;
		if(GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0)
			typesBesidesNormal++;
		if(GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0)
			typesBesidesNormal++;


		if(typesBesidesNormal > 1)
		{	
			levelSelectUpButton.SetActive(true);
			levelSelectDownButton.SetActive(true);
		}
		else
		{
			levelSelectUpButton.SetActive(false);
			levelSelectDownButton.SetActive(false);
		}
	}
	
	void LevelSelectUpX()
	{
		bool hasSurvival = GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0;
		bool hasEndurance = GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0;
		bool hasDoorbuster = GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0;



		if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_NORMAL))
		{
			if(hasDoorbuster)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
			else if(hasEndurance)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;


		}
		else if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_ENDLESS))
		{
			if(hasSurvival)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
			else if(hasDoorbuster)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;

		}
		else if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER))
		{
			if(hasEndurance)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
			else if(hasSurvival)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;

		}

		ShowLevelSelect(GlobalData._currentLevelPack, GlobalData._currentLevelType);
	}

	void LevelSelectDownX()
	{
		bool hasSurvival = GlobalData._survivalLevelIDs != null && GlobalData._survivalLevelIDs.Length > 0;
		bool hasEndurance = GlobalData._enduranceLevelIDs != null && GlobalData._enduranceLevelIDs.Length > 0;
		bool hasDoorbuster = GlobalData._doorbusterLevelIDs != null && GlobalData._doorbusterLevelIDs.Length > 0;
		
		
		
		if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_NORMAL))
		{
			if(hasEndurance)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
			else if(hasDoorbuster)				
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
		}
		else if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_ENDLESS))
		{
			if(hasDoorbuster)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER;
			else if(hasSurvival)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
		}
		else if(GlobalData._currentLevelType.Equals(LEVEL_TYPE.LEVEL_TYPE_DOORBUSTER))
		{
			if(hasSurvival)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_NORMAL;
			else if(hasEndurance)
				GlobalData._currentLevelType = LEVEL_TYPE.LEVEL_TYPE_ENDLESS;
		}
		
		ShowLevelSelect(GlobalData._currentLevelPack, GlobalData._currentLevelType);

	}



	void LevelSelectUp()
	{
		readyToStop = false;
		currentUpSpeed = upSpeed;

		Vector3 newPos = levelSelectPreviewAnchor.transform.position;
		newPos.x = 0.0f;
		levelSelectPreviewAnchor.transform.position = newPos;

	}

	void LevelSelectDown()
	{
		readyToStop = false;
		currentUpSpeed = downSpeed;

		Vector3 newPos = levelSelectPreviewAnchor.transform.position;
		newPos.x = 0.0f;
		levelSelectPreviewAnchor.transform.position = newPos;


	}

	Tileset GetTilesetForLevel(int levelID)
	{
		return GlobalData.levelDefs[levelID].tileset;
	}

	void SetGameScene()
	{
		GlobalData._sceneToLoad = "GameScene_1_Graveyard";

		int[] currentLevelIDs = GlobalData.GetCurrentLevelIDArray();

		Tileset tilesetForLevel = GetTilesetForLevel(currentLevelIDs[GlobalData._currentLevelIndex]);

		switch(tilesetForLevel)
		{

		case Tileset.eGraveyard:
			GlobalData._sceneToLoad = "GameScene_1_Graveyard";
			break;

		case Tileset.eMars:
			GlobalData._sceneToLoad = "GameScene_2_Mars";
			break;

		case Tileset.eOcean:
			GlobalData._sceneToLoad = "GameScene_3_Ocean";
			break;

		case Tileset.eJurassicPark:
			GlobalData._sceneToLoad = "GameScene_4_JP";
			break;

		case Tileset.eValentinesDay:
			GlobalData._sceneToLoad = "GameScene_5_VDay";
			break;

		case Tileset.eStPatricksDay:
			GlobalData._sceneToLoad = "GameScene_6_Patty";
			break;

		case Tileset.eEaster:
			GlobalData._sceneToLoad = "GameScene_7_Easter";
			break;

		case Tileset.e4thOfJuly:
			GlobalData._sceneToLoad = "GameScene_8_July";   
			break;

		case Tileset.eHalloween:
			GlobalData._sceneToLoad = "GameScene_9_Halloween";  
			break;

		case Tileset.eThanksgiving:
			GlobalData._sceneToLoad = "GameScene_10_Thanksgiving";  
			break;
			
		case Tileset.eChristmas:
			GlobalData._sceneToLoad = "GameScene_11_XMas";  
			break;
			
		case Tileset.eFuturama:
			GlobalData._sceneToLoad = "GameScene_12_Robots";  
			break;
			
		case Tileset.ePirates:
			GlobalData._sceneToLoad = "GameScene_13_Pirates";  
			break;
		}
	}
	
	void StartEasyGame()
	{

		GlobalData._currentGameDifficulty = Difficulty.easy;


		SetGameScene();
 	    Application.LoadLevel("LoadingScreenScene");
	}
	
	void StartNormalGame()
	{
		GlobalData._currentGameDifficulty = Difficulty.normal;
 	    
		
		SetGameScene();

		Application.LoadLevel("LoadingScreenScene");
	}
	
	void StartHardGame()
	{
		GlobalData._currentGameDifficulty = Difficulty.hard;
 	    
		
		SetGameScene();


		Application.LoadLevel("LoadingScreenScene");
	}
	
	void HideChooseDifficulty()
	{

		chooseDifficultyDialog.SetActiveRecursively(false);
	}














	#region in-app purchase
	
	void CompleteUnfinishedCookieConsuming(string SKU)
	{
		if (GPaymentManager.isOwned(SKU)) 
		{
			GPaymentManager.consume(SKU);
			UnityEngine.Debug.Log("Finished Cookie Consume for " + SKU + "");
		}
	}

	void OnPaymentManagerInitFailed()
	{
		UnityEngine.Debug.LogError("Failed to init payment manager");
		
		connectingToStoreDialog.SetActive(false);
		
		failedToConnectToStoreDialog.SetActive(true);
	}
	
	void OnPaymentManagerInitialized()
	{
		if(levelPackDialogGroup && levelPackDialogGroup.activeSelf)
		{
			levelPackDialogGroup.BroadcastMessage("InitPriceText", SendMessageOptions.DontRequireReceiver);
		}
		
		if(motherBrain_Shop.gameObject.activeSelf)
		{
			motherBrain_Shop.gameObject.BroadcastMessage("InitPriceText", SendMessageOptions.DontRequireReceiver);
		}
		
		CompleteUnfinishedCookieConsuming(GPaymentManager.purchaseSKUNames[(int)ShopIAPCategory.IAP_LG1]);
		CompleteUnfinishedCookieConsuming(GPaymentManager.purchaseSKUNames[(int)ShopIAPCategory.IAP_LG2]);
		CompleteUnfinishedCookieConsuming(GPaymentManager.purchaseSKUNames[(int)ShopIAPCategory.IAP_LG3]);
		CompleteUnfinishedCookieConsuming(GPaymentManager.purchaseSKUNames[(int)ShopIAPCategory.IAP_LG4]);
		
		connectingToStoreDialog.SetActive(false);
	}
	
	
	
	
	
	
	
	#region open shop stuff
	public void OnOpenShop()
	{
		motherBrain_Shop.OpenShop();
	}
	
	public void OnShopShowTab_Cookies()
	{
		motherBrain_Shop.ShowTab_Cookies();
	}
	#endregion
	
	
	
	void OnRestore()
	{
		UnityEngine.Debug.LogWarning("OnRestore");
		
		if (false == GPaymentManager.isInited)
		{
			GPaymentManager._notifyThisObjectOnceInitialized = this.gameObject;
			GPaymentManager._restoreAfterInitialized = true;
			
			connectingToStoreDialog.SendMessage("StartTimer");
			connectingToStoreDialog.SetActive(true);
			
			GPaymentManager.init();
		}
		else
		{
			GPaymentManager.RestorePurchases();
		}
		
	}
	
	
	void OnUnBuyLevelPacks()
	{
		AndroidMessage.Create("No more", "All purchases consumed");
	}
	
	#endregion
	
	public GameObject chooseDifficultyDialog;
	public GameObjectPoolManager previewObjectPoolManager;
	
	public tk2dTextMesh goldSparksText;           
	public GameObject getMoreGoldSparksDialog;      
	public GameObject thanksForWatchingVideoDialog; 
	
	public GameObject levelPackDialogGroup;
	
	public void ShowGetMoreGoldSparksDialog(int purchasePrice)
	{
		getMoreGoldSparksDialog.SetActive(true);
		getMoreGoldSparksDialog.SendMessage("SetPurchasePrice", purchasePrice);
	}
}
