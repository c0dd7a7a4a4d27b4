/*
 * Carries the danger flag and publishes it as soon as it is built.
 */
using UnityEngine;

public class MonsterInDangerMessage : Message {

	public bool value;
	
	public MonsterInDangerMessage(bool value) 
	{
		this.value = value;
		Publish();
	}
}
