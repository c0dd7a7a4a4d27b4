/*
 * Accumulates booster charge from cleared blocks, clamps it to between 0 and maxEnergy, and
 * publishes the normalized fill after each change, plus a max message once full. ResetWithExcess
 * starts the next cycle from whatever overflowed.
 */
using UnityEngine;

public class BoosterEnergy : MonoBehaviour
{
    public int maxEnergy = 50;
    public int energyPerBlock = 1;
    public bool locked = false;
    private int myEnergy = 0;
    private int myExcess = 0;
	
	public int energy
	{
		get { return myEnergy; }
		set	{
			myEnergy = Mathf.Clamp(value,0,maxEnergy);
		}
	}
	
	public void Add(int numberOfBlocks)
	{
		// Once full, Add is ignored, so no further overflow is recorded until a reset.
		if (energy < maxEnergy){
            int energyAdded = numberOfBlocks * energyPerBlock;
            // Example: energy 48, maxEnergy 50, 5 blocks at 1 each gives excess 3 and a clamped
            // energy of 50.
            if (energy + energyAdded >= maxEnergy) myExcess = energy + energyAdded - maxEnergy;
            energy = energy + energyAdded;
			float normalizedValue = Mathf.Clamp01(energy * 1f / maxEnergy);
			new BoosterEnergyUpdateMessage(blockType, normalizedValue);

			if (energy >= maxEnergy)
				new BoosterEnergyMaxMessage(blockType);
		}
	}
	
	//reset whole Booster thing when booster is fully charged
	public void ResetToZero()
	{
		energy = 0;
		new BoosterEnergyUpdateMessage(blockType, 0);
	}

    public void ResetWithExcess()
    {
        energy = myExcess;
        myExcess = 0;
        float normalizedValue = energy * 1f / maxEnergy;
        new BoosterEnergyUpdateMessage(blockType, normalizedValue);
        // The stored excess is clamped to maxEnergy, so a large overflow reports full again right
        // away.
        if (energy >= maxEnergy) new BoosterEnergyMaxMessage(blockType);
    }

    public Block.Type blockType;
}
