/*
 * Publishes itself on construction, carrying the block that started moving.
 */
using UnityEngine;

public class BlockStartMovingMessage : Message
{

	public Block source;
	
	public BlockStartMovingMessage (Block block)
	{
		source = block;
		this.Publish();
	}
}
