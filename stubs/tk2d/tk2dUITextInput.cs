// Stand-in for the tk2d toolkit's tk2dUITextInput: keeps the text typed in.
using UnityEngine;

public class tk2dUITextInput : MonoBehaviour
{
	public string Text = "";
}
