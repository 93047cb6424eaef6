/*
 * Holds inspector-set flags, one per buildable item, saying whether that item may be built; the
 * class has no behaviour of its own.
 */
using UnityEngine;

public class LevelData : MonoBehaviour {
	public	bool	canBuild_Glue;
	public	bool	canBuild_Blaster;
	public	bool	canBuild_Boomerang;
	public	bool	canBuild_Shuriken;
	public	bool	canBuild_Flashlight;
	
	public	bool	canBuild_PiggyBank;
	public	bool	canBuild_Battery;
	public	bool	canBuild_Crossbow;
	public	bool	canBuild_PotOGold;
	public	bool	canBuild_JackOBlaster;
	public	bool	canBuild_UFO;
	public	bool	canBuild_Spider;
	public	bool	canBuild_Whirlwind;
	
	public	bool	canBuild_Oil;
	
	void Start () {
	}
	
	void Update () {
	}
}
