/// <summary>
/// Carries one flag, on, which is set before the constructor publishes it.
/// </summary>
public class PuzzleWarningMessage : Message 
{
	public bool on;
	public PuzzleWarningMessage(bool on) : base()
	{
		this.on = on;
		Publish();
	}
}
