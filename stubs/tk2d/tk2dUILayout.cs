// Stand-in for the tk2d toolkit's tk2dUILayout: a laid-out UI group; nothing is laid out or drawn.
using UnityEngine;

public class tk2dUILayout : MonoBehaviour
{
}
