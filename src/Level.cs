/// <summary>
/// Plain level data: move bounds, time, obstacles, bombs, bonus objects and a two-dimensional claw
/// path array.
/// </summary>
public class Level
{
	public string levelID;
	public int levelNum;
	public int minMoves;
	public int maxMoves;
	public int time;
	public Obstacle[] obstacles;
	public int[,] clawPath;
	public int clawPathCount;
	public int[] bonusObjects;
	public Bomb[] bombs;
}
