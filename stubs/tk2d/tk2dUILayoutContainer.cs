// Stand-in for the tk2d toolkit's tk2dUILayoutContainer: keeps its items in order and holds their objects as children.
using System.Collections.Generic;

public class tk2dUILayoutContainer : tk2dUILayout
{
	public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

	public int ItemCount
	{
		get { return layoutItems.Count; }
	}

	public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		item.layout = layout;
		layoutItems.Insert(index, item);
		layout.transform.parent = transform;
	}
}
