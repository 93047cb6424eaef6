// Stand-in for the tk2d toolkit's tk2dUILayoutItem: one entry of a layout container.
public class tk2dUILayoutItem
{
	public tk2dUILayout layout;

	public static tk2dUILayoutItem FixedSizeLayoutItem()
	{
		return new tk2dUILayoutItem();
	}
}
