using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hiermee kunnen berichten verstuurd worden naar belangstellenden.
/// </summary>
public static class Messenger
{
    /// <summary>
    /// Bevat alle receivers van berichten.
    /// </summary>
    private static Dictionary<Type, List<ReceiveMessageDelegate>> messagesAndListeners = new Dictionary<Type, List<ReceiveMessageDelegate>>();

    /// <summary>
    /// Laat componenten luisteren naar berichten.
    /// </summary>
    /// <param name="messageType">Het type van het bericht.</param>
    /// <param name="messageListener">Het action-object dat zal dienen als luisteraar</param>
    public static void Listen(Type messageType, ReceiveMessageDelegate messageListener)
    {
        // Message itself is not its own subclass, so listening for typeof(Message) also throws.
        if (!messageType.IsSubclassOf(typeof(Message)))
        {
            throw new Exception(messageType + " is not a subclass of Message.");
        }

        if (!messagesAndListeners.ContainsKey(messageType))
        {
            messagesAndListeners.Add(messageType, new List<ReceiveMessageDelegate>());
        }

        List<ReceiveMessageDelegate> currentMessageListeners = messagesAndListeners[messageType];
        // Adding the same delegate twice registers it only once.
        if (!currentMessageListeners.Contains(messageListener))
        {
            currentMessageListeners.Add(messageListener);
        }
    }

    /// <summary>
    /// Laat componenten niet meer luisteren naar berichten.
    /// </summary>
    /// <param name="messageType">Het type van het bericht.</param>
    /// <param name="messageListener">Het action-object dat zal dienen als luisteraar</param>
    public static void Remove(Type messageType, ReceiveMessageDelegate messageListener)
    {

        if (!messageType.IsSubclassOf(typeof(Message)))
        {
            throw new Exception(messageType + " is not a subclass of Message.");
        }

        // An unknown type or listener is ignored. An emptied list stays in the dictionary.
        if (messagesAndListeners.ContainsKey(messageType))
        {
            List<ReceiveMessageDelegate> currentMessageListeners = messagesAndListeners[messageType];
            if (currentMessageListeners.Contains(messageListener))
            {
                currentMessageListeners.Remove(messageListener);
            }
        }
    }

    /// <summary>
    /// Stuurt een bericht voor de subscribers.
    /// </summary>
    /// <param name="message">Het bericht</param>
    public static void Publish(Message message)
    {
        Type messageType = message.GetType();
        // Matching is on the exact type: a listener for a base message type does not receive
        // subclass messages.
        if (messagesAndListeners.ContainsKey(messageType))
        {
            // Used only to log when listeners join or leave during dispatch.
            int startCount = messagesAndListeners[messageType].Count;
            // Count is read again on each pass, so listeners added during dispatch are called in
            // this same Publish.
            for (int i = 0; i < messagesAndListeners[messageType].Count; i++)
            {
                ReceiveMessageDelegate listener = messagesAndListeners[messageType][i];
                listener(message);
                // Een luisteraar die zich heeft afgemeld, heeft de volgende naar zijn plaats geschoven.
                if (i < messagesAndListeners[messageType].Count && messagesAndListeners[messageType][i] != listener)
                {
                    // The loop's i++ then returns to the same index. For [A,B,C], if B removes
                    // itself at i=1, C moves to 1, i becomes 0, then 1, and C is still called.
                    i--;
                }
            }
            int afterCount = messagesAndListeners[messageType].Count;
            if ( startCount != afterCount) {
                Debug.Log("START COUNT "+ startCount +" afterCount "+ afterCount);
            }
        }
    }

    /// <summary>
    /// Het type van het bericht.
    /// </summary>
    /// <param name="message"></param>
    public delegate void ReceiveMessageDelegate(Message message);
}
