using UnityEngine;

/// <summary>
/// Abstracte klasse voor berichten.
/// </summary>
public abstract class Message
{
    /// <summary>
    /// Roept Publish op uit de Messenger klasse zodat het bericht kan
    /// uitgezonden worden.
    /// </summary>
    protected void Publish()
    {
        // Listeners are found by the runtime type of this, not by the declared type.
        Messenger.Publish(this);
    }
}
