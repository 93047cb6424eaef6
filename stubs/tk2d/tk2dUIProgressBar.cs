// Stand-in for the tk2d toolkit's tk2dUIProgressBar: keeps its value, 0 to 1; nothing is drawn.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public float percent;

	public float Value
	{
		get { return percent; }
		set { percent = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
