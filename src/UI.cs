// Screen-art constants. A preview tile (GameTile.Z_SCALE) is 8 pixels wide.
public static class UI
{
	public const float PIXEL_SIZE = GameTile.Z_SCALE / 8.0f;
}
