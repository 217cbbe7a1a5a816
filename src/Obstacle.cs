/// <summary>
/// Plain data record giving an obstacle's x, y position and its width.
/// </summary>
public class Obstacle
{
	public int width;
	public int x;
	public int y;
}
