/// <summary>
/// Plain data record pairing an x, y position with a moves count.
/// </summary>
public class Bomb
{
	public int moves;
	public int x;
	public int y;
}
