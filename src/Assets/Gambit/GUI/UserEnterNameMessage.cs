/*
 * Message that publishes itself as soon as it is constructed, carrying the entered name.
 */
using UnityEngine;

public class UserEnterNameMessage : Message {

	public string userName;
	
	public UserEnterNameMessage (string userName)
	{
		this.userName = userName;
		Publish();
	}
	
}
