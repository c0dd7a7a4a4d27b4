/*
 * Carries a crashed block's type, how many blocks crashed and the chain count. Constructing one
 * publishes it at once.
 */
using UnityEngine;

public class BlockCrashedMessage : Message {
	
	private int numberOfBlocks;
	private Block.Type type;
	private int chain;
	
	public BlockCrashedMessage (Block.Type type, int numberOfBlocks, int chainCount) {
		this.type = type;
		this.numberOfBlocks = numberOfBlocks;
		this.chain = chainCount;
		this.Publish();
	}
	
	public int howMany {
		get { return numberOfBlocks; }
	}
	
	public Block.Type whatType {
		get { return type; }
	}

	public int chainCount {
		get { return chain; }
	}
}
