/*
 * Message that carries the converted Building and publishes itself on construction.
 */
using UnityEngine;

public class BuildingConvertedMessage : Message
{
	public Building obj;

	public BuildingConvertedMessage(Building building)
	{
		obj = building;
		Publish();
	}
}
