/// <summary>
/// Carries no data; constructing one publishes it at once through Publish.
/// </summary>
public class PuzzleBoardShiftedUpMessage : Message 
{
	public PuzzleBoardShiftedUpMessage() : base()
	{
		Publish();
	}
}
