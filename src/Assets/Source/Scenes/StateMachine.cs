/// <summary>
/// The states of a round; MainGame shows each state's GUI on the GUIManager layer of the same number.
/// </summary>
public class StateMachine
{
	/// <summary>A round's states, as GUI layers 0 to 4.</summary>
	public enum State
	{
		Play,
		Pause,
		GameOver,
		GameClear,
		LevelLoading
	}
}
