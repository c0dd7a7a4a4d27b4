/// <summary>
/// Where the help overlay opens: the GUI layer given to HelpUIShowMessage.
/// </summary>
public class HelpDialog
{
	/// <summary>The help (encyclopedia) over the world map and its unlock popups, on the world map's help layer.</summary>
	public const int ENCYCLOPEDIA = 2;
}
