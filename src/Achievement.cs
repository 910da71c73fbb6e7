/// <summary>
/// Identifies an achievement by id alone, which GetAchievement and GetState match.
/// </summary>
public class Achievement {
	public int id;

	public Achievement(int id) {
		this.id = id;
	}
}
