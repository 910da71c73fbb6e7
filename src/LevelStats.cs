/// <summary>
/// The level's running figures.
/// </summary>
public class LevelStats {
	public int scores;
}
