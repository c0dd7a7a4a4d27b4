/*
 * Carries the block type of a booster and publishes itself on construction.
 */
using UnityEngine;

public class BoosterTriggeredMessage : Message
{
	public Block.Type type;

	public BoosterTriggeredMessage(Block.Type type)
	{
		this.type = type;
		Publish();
	}
}
