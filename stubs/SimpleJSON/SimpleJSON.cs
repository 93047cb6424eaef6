// Stand-in for the SimpleJSON library: the game's files only name its namespace, so it holds one empty class.
namespace SimpleJSON
{
	public static class Placeholder
	{
	}
}
