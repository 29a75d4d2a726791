/// <summary>
/// States GameManager moves through: it starts at Start, and LevelManager sets Gameplay.
/// </summary>
public class Enums
{
	public enum GameStats
	{
		Start,
		Gameplay,
		pause,
		GameOver
	}
}
