// Stand-in for the tk2d toolkit's tk2dSpriteAnimationClip: a named clip whose length is frameCount / fps.
// A clip asked for by a name no clip has is made with these defaults (half a second, not looping).
public class tk2dSpriteAnimationClip
{
	public string name;
	public int frameCount = 15;
	public float fps = 30f;
	public bool loop;

	public float Duration { get { return frameCount / fps; } }

	// The clip of that name in the list, added to the list when missing.
	internal static tk2dSpriteAnimationClip Find(ref tk2dSpriteAnimationClip[] clips, string name)
	{
		if (clips == null)
		{
			clips = new tk2dSpriteAnimationClip[0];
		}
		foreach (tk2dSpriteAnimationClip c in clips)
		{
			if (c != null && c.name == name)
			{
				return c;
			}
		}
		System.Array.Resize(ref clips, clips.Length + 1);
		return clips[clips.Length - 1] = new tk2dSpriteAnimationClip { name = name };
	}
}
