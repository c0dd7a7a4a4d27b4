/*
 * Carries the block type whose booster became full and publishes itself on construction.
 */
using UnityEngine;

public class BoosterEnergyMaxMessage : Message
{
	public Block.Type blockType;

	public BoosterEnergyMaxMessage(Block.Type blockType)
	{
		this.blockType = blockType;
		Publish();
	}
}
