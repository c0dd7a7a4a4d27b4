using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockManager : MonoBehaviour {

	//** MEMBER VARIABLES**//
	private const int BLOCKS_PER_TYPE = 52;
	/// <summary>
	/// Pool lists and UV_RECTS are both indexed by (int)Block.Type, so they hold one entry per type
	/// up to this count.
	/// </summary>
	private const int MAX_BLOCK_TYPE = 4;

	private static BlockManager instance;

	public Block blockPrefab;
	public int numOfType = MAX_BLOCK_TYPE;


	//multidemnsional list of blocks
	//easy look up for a pool of blocks and to give out blocks of a certain type
	private List<List<Block>> myBlockPool = new List<List<Block>>();
	

	//if we keep a list of blocks that are being used and only they are updated each frame, we save it from going through hundreds of blocks
	private List<Block> myUsedBlockList = new List<Block>();

	//a list of block types that are being used by this level.. so we can build the bombs properly
	private List<Block.Type> myUsedBlockTypes = new List<Block.Type>();

	//reference to the spritemanager because we can't use the singleton in the constructor for the blocks
	private SpriteManager mySpriteManager;

	private int myCounter;
	/// <summary>
	/// One cell per type, a quarter of the texture wide, all in the top quarter row: x = 0, 0.25,
	/// 0.5, 0.75 at y = 0.75.
	/// </summary>
	private Rect[] UV_RECTS = {new Rect(0, 3/4f, 1/4f, 1/4f),
							   new Rect(1/4f, 3/4f, 1/4f, 1/4f),
							   new Rect(2/4f, 3/4f, 1/4f, 1/4f),
							   new Rect(3/4f, 3/4f, 1/4f, 1/4f)};

	//** INITIALIZATION **//
	void Awake () 
	{
		// Singleton: a second manager destroys itself before Init, so only the first keeps its
		// pools.
		if (instance != null) 
		{
			Destroy (gameObject);
			return;
		}
		instance = this;
		Init ();
	}
	
	public static BlockManager Instance 
	{
		get {
			if (instance == null) 
			{
				// This is not ideal... could probably be enforced that all scenes use this object by adding it via code rather than in the editor
				Debug.Log ("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}

	public void OnApplicationQuit ()
	{
		instance = null;
	}


	private void Init () 
	{
		//because the constructor can't reference singletons
		mySpriteManager = GetComponent<SpriteManager>();
	}


	IEnumerator Start () 
	{
		//are we playing with power block?
		if(PlayerPrefsManager.boosterLastUsed == -1)
		{
			for(int i = 0; i < numOfType; i++)
			{
				myUsedBlockTypes.Add ((Block.Type)i);
			}
		}
		else
		{
			// The booster type goes first, then the others fill up to numOfType. For example,
			// booster 2 with numOfType 3 gives [2, 0, 1].
			myUsedBlockTypes.Add ((Block.Type)PlayerPrefsManager.boosterLastUsed);
			for(int i = 0; i < MAX_BLOCK_TYPE && myUsedBlockTypes.Count < numOfType; i++)
			{
				if(i == PlayerPrefsManager.boosterLastUsed)
				{
					continue;
				}
				myUsedBlockTypes.Add ((Block.Type)i);
			}
		}

		myCounter = 0;
		
		//create the blocks
		for (int j = 0; j < MAX_BLOCK_TYPE; j++)
		{
			//a temporary list to store this pool of blocks in
			List<Block> tempBlockPool = new List<Block>();

			//don't make additional blocks for types we're not using right now
			if(myUsedBlockTypes.Contains((Block.Type)j) == false)
			{
				// Unused types still get an empty list, so myBlockPool[type] stays aligned with
				// the type index.
				myBlockPool.Add (tempBlockPool);
				continue;
			}

			for(int i = 0; i < BLOCKS_PER_TYPE; i++)
			{
				// Instantiate a block and hide it away till we need it
				Block tempBlock = CreateNewBlock((Block.Type)j);
				tempBlock.gameObject.active = false;
				tempBlock.transform.parent = transform;
				
				tempBlockPool.Add (tempBlock);
				
				myCounter++;
				// Yields every 10 instantiations, spreading the work over frames: all 4 × 52 = 208
				// blocks take about 21 frames. GetBlock needs the pool for its type to exist, so
				// it only works once Start has reached it.
				if(myCounter == 10)
				{
					myCounter = 0;
					yield return 0;
				}
			}
			myBlockPool.Add (tempBlockPool);

		}

	}

	//superhelpful UV dispatcher so you don't have to remember the weird slanted UVs from the single strip image
	private Rect GetUVRectForBlockTypeIndex(int index)
	{
		return UV_RECTS[index];
	}

	
	//Loop through all the block and return the first unused one you find
	//The results will vary wildly based on the environment.  Fine tune the blocks per scene
	public Block GetBlock (Block.Type type)
	{
	    bool matchMade = false;
		int index = (int)type;
		Rect uv = GetUVRectForBlockTypeIndex(index);
		foreach (Block block in myBlockPool[index])
		{
			if (!block.gameObject.active) 
			{
				
				// Sprites are created lazily, on first use of each block.
				if(block.sprite == null)
				{
					block.sprite = mySpriteManager.AddSprite(block.gameObject, 1f, 1f, new Vector2(uv.x, uv.y), new Vector2(uv.width, uv.height));
				}
				else
				{
					if(block.type != type)
					{
						block.sprite.lowerLeftUV = new Vector2(uv.x, uv.y);
						block.type = type;
					}
					block.sprite.hidden = false;
				}
				
				block.Wake();
				
				myUsedBlockList.Add(block);
				
				matchMade = true;
				
				return block;
			}
		}
		
		// Fallback: takes an inactive block from another used type's pool and retypes it. The
		// block stays in that other pool's list.
		if(matchMade == false)
		{
			//otherwise, see if we can break apart any unused blocks and repurpose them
			for(int i = 0; i < myUsedBlockTypes.Count; i++)
			{
				int tempType = (int)myUsedBlockTypes[i];
				
				//we skip comparing the exact same type, so we don't needlessly do some extra work
				if(tempType == index)
					continue;
				
				foreach (Block block in myBlockPool[tempType])
				{
					if (!block.gameObject.active) 
					{
						
						if(block.sprite == null)
						{
							block.sprite = mySpriteManager.AddSprite(block.gameObject, 1f, 1f, new Vector2(uv.x, uv.y), new Vector2(uv.width, uv.height));
							block.type = type;
						}
						else
						{
							
							block.sprite.lowerLeftUV = new Vector2(uv.x, uv.y);
							block.type = type;
							block.sprite.hidden = false;	
						}
						
						block.Wake();
						
						myUsedBlockList.Add(block);
						
						return block;
						
					}
				}
			}
		}
		
		
		
		Debug.Log ("Could not find Block type: " + type);
		// Null when every used pool is fully active.
		return null;
	}
	
	//gets the type of block we are currently using
	public Block.Type GetRandomType()
	{
		// Needs at least one used type, which Start provides.
		return myUsedBlockTypes[Random.Range (0, myUsedBlockTypes.Count)];
	}
	
	//grabs the next random unused block
	public Block GetRandomBlock()
	{
		//the types in use not tried yet; each is tried once, so that the loop ends when every pool is in use
		List<Block.Type> untriedTypes = new List<Block.Type>(myUsedBlockTypes);
		bool done = false;
		Block block = null;
		
		while(!done && untriedTypes.Count > 0)
		{
			int randomCounter = Random.Range (0, untriedTypes.Count);
			int index = (int)untriedTypes[randomCounter];
			// Each type is removed once tried, so the loop ends with null when every pool is full.
			untriedTypes.RemoveAt(randomCounter);
			Rect uv = GetUVRectForBlockTypeIndex(index);

			//find a block that we're not already using
			foreach (Block potentialBlock in myBlockPool[index])
			{
				// This could probably be made a bit smarter.  Perhaps keep a list of unused blocks instead of looping thought the entire array.
				// Might be better to make it so we don't setActive(false) on each block when a powerup goes off but only
				// set conflicting blocks to not active.
				if (!potentialBlock.gameObject.active) 
				{
					if(potentialBlock.sprite == null)
					{
						potentialBlock.sprite = mySpriteManager.AddSprite(potentialBlock.gameObject, 1f, 1f, new Vector2(uv.x, uv.y), new Vector2(uv.width, uv.height));
					}
					else
					{
						potentialBlock.sprite.hidden = false;	
					}
					
					potentialBlock.Wake();
					
					myUsedBlockList.Add(potentialBlock);
					
					block = potentialBlock;
					
					done = true;
					
					break;
				}
			}
			
		}
		return block;
		
	}

	
	//resets a specific block
	public void ResetBlock (Block block)
	{
		block.Reset();
		// Blocks taken after use go back under this manager. ResetAllBlocks also resets every
		// pooled block, not only used ones.
		myUsedBlockList.Remove(block);
		block.transform.parent = transform;
		
	}
	
	//resets all the active blocks
	public void ResetAllBlocks ()
	{
		//Loop through all blocks and make them unused, ready for the next level
		for (int i = myUsedBlockList.Count - 1 ; i >= 0; i--)
		{
			ResetBlock(myUsedBlockList[i]);
		}
		
		foreach(List<Block> blockList in myBlockPool)
		{
			foreach (Block block in blockList)
			{
				block.Reset();
			}

		}
	}

	public Block CreateNewBlock(Block.Type type)
	{
		Block block = (Block) Instantiate(blockPrefab);
		block.type = type;
		
		return block;
	}

	public Block CreateNewRandomBlock()
	{
		// Chooses from all MAX_BLOCK_TYPE types, not just those used by the level.
		Block.Type type = (Block.Type) Random.Range(0, MAX_BLOCK_TYPE);
		
		return CreateNewBlock(type);
	}
}
