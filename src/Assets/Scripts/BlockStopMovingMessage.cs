/*
 * Publishes itself on construction, carrying the block that stopped moving.
 */
using UnityEngine;

public class BlockStopMovingMessage : Message
{

	public Block source;
	
	public BlockStopMovingMessage (Block block)
	{
		source = block;
		this.Publish();
	}
}
