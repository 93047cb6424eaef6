// Stand-in for the tk2d toolkit's tk2dUIScrollableArea: holds the layout container of its content;
// nothing scrolls. Without one set, it makes a "Content" child that holds one.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public tk2dUILayoutContainer contentLayoutContainer;

	public tk2dUILayoutContainer ContentLayoutContainer
	{
		get
		{
			if (contentLayoutContainer == null)
			{
				GameObject content = new GameObject("Content");
				content.transform.parent = transform;
				contentLayoutContainer = content.AddComponent<tk2dUILayoutContainer>();
			}
			return contentLayoutContainer;
		}
	}
}
