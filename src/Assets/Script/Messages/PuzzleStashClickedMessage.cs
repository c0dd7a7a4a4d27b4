/// <summary>
/// Carries no data; the constructor publishes it, so creating one sends it.
/// </summary>
public class PuzzleStashClickedMessage : Message 
{
	public PuzzleStashClickedMessage() : base()
	{
		Publish();
	}
}
