/*
 * Holds a stash row of MAX_COL blocks as a GUI component and scene singleton. Refill returns the
 * old blocks to BlockManager, places new hidden blocks of random or pattern types, and starts the
 * fill timer. Update then reveals one block per tick and publishes PuzzleStashReadyMessage on the
 * tick after the last, while FillNow reveals the rest at once. While player control is on, a click
 * publishes PuzzleStashClickedMessage and hovering blinks the blocks and draws hint arrows; game
 * clear or game over turns control off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleStash : CustomGUIComponent
{
	/// <summary>
	/// Holds fixed types for the non-random Refill, which reads all 11 slots by column, so MAX_COL
	/// must not exceed 11.
	/// </summary>
	[System.Serializable]
	public class Pattern
	{
	  public Block.Type slot1;
	  public Block.Type slot2;
	  public Block.Type slot3;
	  public Block.Type slot4;
	  public Block.Type slot5;
	  public Block.Type slot6;
	  public Block.Type slot7;
	  public Block.Type slot8;
	  public Block.Type slot9;
	  public Block.Type slot10;
	  public Block.Type slot11;
	}
	
	// singleton instance
	private static PuzzleStash instance;
	
	public static PuzzleStash Instance
	{
		get
		{
			if(instance == null)
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}

	public float blockSizeInStash = 0.75f;
	
	public float fillDelay = 0.5f;	// delay in s to fill 1 block
	
	public Vector2 offset;
	
	private const int MAX_COL = PuzzleBoard.NCOL;
	
	public Vector2 gap;
	
	private Vector2 myStartPosition;
	
	private float myStashWidth;
	
	private List<Block> myBlocksQueue = new List<Block>();
	
	public bool randomizedPatternEnabled;
	
	private List<Block.Type> myPatternList = new List<Block.Type>();
	
	public PuzzleStash.Pattern pattern;
	
	private int myFillCount;
	private TimedAction myFillTimer;

	public bool playerControlEnabled;

	private bool myHighlightsOn = false;

	/// <summary>
	/// Set whenever myHighlightsOn is written; Update copies the state into every queued block's
	/// blink once, then clears the flag.
	/// </summary>
	private bool myHighlightsFlag = false;
	
	public Texture2D hintArrow;
	
	public List<Block> blocksQueue
	{ 
		get { return myBlocksQueue; } 
	}
	
	public bool fillEnabled
	{
		set { myFillTimer.active = value; }
	}

	private void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		Init();
	}
		
	private void OnEnable()
	{
	  Messenger.Listen(typeof(GameClearMessage), OnGameClear);
	  Messenger.Listen(typeof(GameOverMessage), OnGameOver);
	}
	
	private void OnDisable()
	{
	  Messenger.Remove(typeof(GameClearMessage), OnGameClear);
	  Messenger.Remove(typeof(GameOverMessage), OnGameOver);
	}
	
	private void OnGameClear(Message message)
	{
		GameEnd();
	}

	private void OnGameOver(Message message)
	{
		GameEnd();
	}
	
	private void GameEnd()
	{
		playerControlEnabled = false;
	}

	private void Init()
	{
		myFillTimer = new TimedAction(fillDelay);
	}

	private void Start()
	{
		UpdateSizeProperties();
		GUIManager.Instance.Add(this, 0);
	}

	private void OnMouseDown()
	{
		if(playerControlEnabled) {
			new PuzzleStashClickedMessage();
		}
	}
	
	private void OnMouseEnter()
	{
		if(playerControlEnabled) {
			transform.localScale = Vector3.one * 1.02f;
		}
	}
	
	private void OnMouseOver()
	{
		if(playerControlEnabled) {
			myHighlightsOn = true;
			myHighlightsFlag = true;
		}
	}

	private void OnMouseExit()
	{
		transform.localScale = Vector3.one;
		myHighlightsOn = false;
		// Runs regardless of playerControlEnabled, so a highlight started before control was
		// turned off is still cleared.
		myHighlightsFlag = true;
	}
	
	public void Refill()
	{
		Clear();

		myPatternList.Clear();
		if(randomizedPatternEnabled)
		{			
			for(int col = 0; col<MAX_COL; col++)
				 myPatternList.Add(BlockManager.Instance.GetRandomType());
		}
		else 
		{
			myPatternList.Add(pattern.slot1);
			myPatternList.Add(pattern.slot2);
			myPatternList.Add(pattern.slot3);
			myPatternList.Add(pattern.slot4);
			myPatternList.Add(pattern.slot5);
			myPatternList.Add(pattern.slot6);
			myPatternList.Add(pattern.slot7);
			myPatternList.Add(pattern.slot8);
			myPatternList.Add(pattern.slot9);
			myPatternList.Add(pattern.slot10);
			myPatternList.Add(pattern.slot11);
		}
		for(int col = 0; col<MAX_COL; col++)
		{
			Block block = BlockManager.Instance.GetBlock(myPatternList[col]);	
			PutBlockAt(block, col);
			// Blocks are placed hidden so the timer can reveal them one per tick.
			block.sprite.hidden = true;
		}
		myFillTimer.Refresh();
		myFillTimer.active = true;
		
		myFillCount = 0;
	}

	public void FillNow()
	{
		if(myFillCount >= MAX_COL)
			return;
		
		// If the stash was never filled, Refill and return, leaving the timer to reveal the
		// blocks.
		if(myPatternList.Count == 0)
		{
			Refill();
			return;
		}	
		
		myFillTimer.active= false;
		
		
		for(int i=myFillCount; i<MAX_COL; i++)
		{
			myBlocksQueue[i].sprite.hidden = false;
		}
			
		myFillCount = MAX_COL;
		
		new PuzzleStashReadyMessage();
	}
	
	public void Clear()
	{
		for(int i=0; i<myBlocksQueue.Count; i++)
			BlockManager.Instance.ResetBlock(myBlocksQueue[i]);
		
		myBlocksQueue.Clear();
	}
	
	/// <summary>
	/// Queue order is call order, and Update and FillNow index the queue by column, so blocks must
	/// be added in column order, as Refill does.
	/// </summary>
	public void PutBlockAt(Block block, int slot)
	{
		PutBlockAt(block, slot, 0);
		myBlocksQueue.Add(block);
	}
	
	private void Update() 
	{
		if(myFillTimer.Ready(Timer.deltaTime))
		{
			// Covers a stash that was never refilled; the first block of the new row is revealed
			// in this same tick.
			if(myPatternList.Count == 0)
			{
				Refill();
			}

			if(myFillCount < MAX_COL)
			{
				myBlocksQueue[myFillCount].sprite.hidden = false;
				myFillCount++;
			}
			else
			{
				// Once all blocks are shown, the ready message goes out on the following tick and
				// the timer stops.
				myFillTimer.active = false;
				new PuzzleStashReadyMessage();
			}
				
			// A changed fillDelay takes effect on the next tick.
			if(myFillTimer.delay != fillDelay)
				myFillTimer.delay = fillDelay;
		}
		
		if (myHighlightsFlag) {
			for (int i = 0; i < myBlocksQueue.Count; ++i) {
				myBlocksQueue[i].blink = myHighlightsOn;
			}
			myHighlightsFlag = false;
		}
	}
	
	public override void Draw()
	{
		if (myHighlightsOn) {
			// 튜토리얼 힌트 보여주기
			Rect rt = rect;
			GUI.DrawTexture(rt, hintArrow);
			// The second arrow mirrors the first across the screen width, and the negative width
			// flips it: x 100 and width 50 on a 960-wide screen draw over 810 to 860.
			rt.x = GUIX.DefaultScreenWidth - rt.x;
			rt.width = -rt.width;
			GUI.DrawTexture(rt, hintArrow);
		}
	}

	private void UpdateSizeProperties()
	{
		myStashWidth = blockSizeInStash * MAX_COL;
		// Centres the row: with a block size of 0.75 and 11 columns, the width is 8.25, which puts
		// column 0 at -3.75 and column 10 at 3.75, plus offset.x.
		myStartPosition.x = (-myStashWidth + blockSizeInStash) / 2f + offset.x;
		myStartPosition.y = offset.y;
	}	
	
	private void PutBlockAt(Block block, int col, int row)
	{
		Vector3 position = GridToPuzzleSpace(col, row);
		
		block.transform.parent = transform;
		block.transform.localPosition = position;
		block.col = col;
		block.row = row;
		block.dropped = true;		
	}
	
	public Vector3 GridToPuzzleSpace(int col, int row)
	{
		// Recomputed on every call, so inspector changes to size or offset apply immediately.
		UpdateSizeProperties();
		
		float x = myStartPosition.x + (col*blockSizeInStash);
		float y = myStartPosition.y + (row*blockSizeInStash);
		float z = -0.5f;

		return new Vector3(x, y, z);
	}
}
