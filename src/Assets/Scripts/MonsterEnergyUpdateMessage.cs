/*
 * Carries the monster's energy fraction and publishes it as soon as it is built.
 */
using UnityEngine;

public class MonsterEnergyUpdateMessage : Message
{
	public float percentage;
	
	public MonsterEnergyUpdateMessage(float percentage) 
	{
		this.percentage = percentage;
		Publish();
	}
}
