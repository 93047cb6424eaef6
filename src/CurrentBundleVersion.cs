// The version of this build; the main menu compares it with the last version played.
public static class CurrentBundleVersion
{
	public static readonly string version = "3.31";
}
