
/// <summary>
/// Holds one level's world, subworld and index plus its word strings.
/// </summary>
public class GameLevel
{
	public int id;
	public int world;
	public int subWorld;
	public int level;
	public string words = string.Empty;
	public string bonusWords = string.Empty;
}
