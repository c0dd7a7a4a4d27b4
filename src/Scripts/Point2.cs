/// <summary>
/// A cell of the puzzle grid: column x, row y.
/// </summary>
public struct Point2
{
	/// <summary>Column.</summary>
	public int x;
	/// <summary>Row.</summary>
	public int y;

	/// <summary>
	/// Makes the cell at column x, row y.
	/// </summary>
	public Point2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
