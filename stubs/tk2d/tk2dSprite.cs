// Stand-in for the tk2d toolkit's tk2dSprite: keeps the sprite's state only; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	static Dictionary<string, int> ids = new Dictionary<string, int>();

	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = new Vector3(1f, 1f, 1f);

	// Every name gets a stable id, the same on every sprite.
	public int GetSpriteIdByName(string name)
	{
		int id;
		if (!ids.TryGetValue(name, out id))
		{
			id = ids.Count;
			ids[name] = id;
		}
		return id;
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
	}
}
