/*
 * Carries a block type and its booster fill from 0 to 1, and publishes itself as soon as it is
 * constructed, so creating one sends it.
 */
using UnityEngine;

public class BoosterEnergyUpdateMessage : Message
{
    public Block.Type blockType;
    public float normalizedValue;

    public BoosterEnergyUpdateMessage(Block.Type blockType, float normalizedValue)
	{
        this.blockType = blockType;
        this.normalizedValue = normalizedValue;
		Publish();
	}
}
