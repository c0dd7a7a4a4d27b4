/*
 * Adds no members of its own to CustomGUIComponent.
 */
using UnityEngine;

public class NotificationManager : CustomGUIComponent {

}
