/// <summary>
/// Carries no data; creating an instance publishes it from the constructor.
/// </summary>
public class PuzzleBoardTopReachedMessage : Message 
{
	public PuzzleBoardTopReachedMessage() : base()
	{
		Publish();
	}
}
