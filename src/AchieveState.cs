/// <summary>
/// Records whether one achievement is obtained; AchievementManager keeps one per achievement.
/// </summary>
public class AchieveState {
	public bool obtained;
}
