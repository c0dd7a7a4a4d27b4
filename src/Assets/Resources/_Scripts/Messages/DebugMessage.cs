using UnityEngine;

/// <summary>
/// Tekst om het spel te debuggen wanneer er geklikt wordt op het testspelen knopje.
/// </summary>
public class DebugMessage : Message
{
    /// <summary>
    /// Het bericht.
    /// </summary>
    public string text;

    /// <summary>
    /// Maakt een nieuw bericht aan en roept Publish op zodat het bericht kan
    /// uitgezonden worden.
    /// </summary>
    /// <param name="text"></param>
    public DebugMessage(string text)
    {
        this.text = text;
        // Publish runs last, so listeners already see text set. Creating the message is enough to
        // send it.
        this.Publish();
    }
}
