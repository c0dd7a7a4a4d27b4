/*
 * Two dialog message types. Each constructor fills its fields and then calls Publish, so creating
 * an instance is enough to notify listeners; the object itself need not be kept.
 */
using UnityEngine;

public class UserEndDialogMessage : Message {
	public CustomGUIComponent source;
	public bool yes;
	
	public UserEndDialogMessage(CustomGUIComponent source, bool yes) {
		this.source = source;
		this.yes = yes;
		Publish();
	}
}

public class DialogClickedMessage : Message {
	public CustomGUIComponent source;
	public int count;
	
	public DialogClickedMessage(CustomGUIComponent source, int count) {
		this.source = source;
		this.count = count;
		Publish();
	}
}
