/// <summary>
/// Difficulty setting, easiest first; cast to int it runs 0 to 2.
/// </summary>
public enum Difficulty
{
	easy = 0,
	normal,
	hard,
};
