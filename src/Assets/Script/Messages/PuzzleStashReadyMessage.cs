/// <summary>
/// Carries no data; it is published as soon as it is constructed.
/// </summary>
public class PuzzleStashReadyMessage : Message 
{
	public PuzzleStashReadyMessage() : base()
	{
		Publish();
	}
}
