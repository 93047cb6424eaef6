// Stand-in for the tk2d toolkit's tk2dTextMesh: keeps its text and colour; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	// The real one rebuilds its mesh here; there is no mesh.
	public void Commit()
	{
	}
}
