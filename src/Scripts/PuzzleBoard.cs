/*
 * Runs the puzzle grid as a per-frame state machine. The mouse position highlights a group of
 * matching blocks, and a click crashes it. After that, floating blocks drop, empty columns close
 * up, and new bottom rows are pushed in from PuzzleStash. Cells live in a Block[row, col] array
 * with row 0 at the bottom, and every method reads and edits that shared array directly. Update
 * dispatches on the state property, whose setter runs the OnExitState and OnEnterState hooks.
 * Messenger handlers mostly set flags or counters that the states poll, and the board counts
 * BlockStartMoving and BlockStopMoving messages so it can wait until animations finish before
 * moving on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//===================================================================================
public class PuzzleBoard : MonoBehaviour {
	//-----------------------------------------------------------------------------------
	// constants
	public const int NCOL = 11;
	/// <summary>
	/// The board array is indexed [row, col], so these give 13 rows of 11 columns, 143 cells in
	/// all.
	/// </summary>
	public const int NROW = 13;
	//-----------------------------------------------------------------------------------
	// public properties
	public Vector2 		offset;
	/// <summary>
	/// Extra spacing added to blockSize between cell centres on each axis; boardWidth, boardHeight
	/// and the min/max bounds leave it out.
	/// </summary>
	public Vector2 		gap;
	public float 		blockSize = 1.0f;	// blocks are square size
	public float 		blockCrashDelay = 0.1f;
	/// <summary>
	/// Read once by Init during Awake to build the shake timer, so changing it later has no effect
	/// on that timer.
	/// </summary>
	public float		shakeDuration = 1.0f;
	public Camera 		puzzleCamera;
	/// <summary>
	/// Gates the move from PlayerControl to ShiftingUp when the stash reports ready; cleared at
	/// game end and while Stopped.
	/// </summary>
	public bool 		shiftEnabled = true;
	/// <summary>
	/// A hovered group smaller than this is never highlighted, so it cannot be clicked to crash.
	/// </summary>
	public int 			minBlocksToCrash = 3;
	/// <summary>
	/// If the total number of blocks crashed in one chain reaction, summed over all connections,
	/// reaches this, the reaction adds the second explosion, the Shake state and the big-crash
	/// sound.
	/// </summary>
	public int 			minBlocksToShake = 9;
	public float 		dropTimeInterval;
	/// <summary>
	/// Read once by Init for the stop timer, which sets how long the board stays in Stopped.
	/// </summary>
	public float 		stopDuration;
	/// <summary>
	/// When false, PlayerControl skips all pointer handling, but state changes and stash shifts
	/// still run.
	/// </summary>
	public bool 		playerControlEnabled;
	//-----------------------------------------------------------------------------------
	public GameObject[] blockExplosion0Prefabs;
	public GameObject 	blockExplosion1Prefab;
	/// <summary>
	/// Indexed by (int)block.type, as blockExplosion0Prefabs is, so both arrays need an entry for
	/// every block type that can crash.
	/// </summary>
	public GameObject[] trailPrefabs;
	/// <summary>
	/// Indexed by mySameCrashCtr, which climbs while the same block type is clicked repeatedly and
	/// stops at the last clip.
	/// </summary>
	public List<AudioClip> sfxPuzzleCrashBlock;
	public AudioClip 	sfxPuzzleHighlightCrash;
	public AudioClip 	sfxPuzzleBlockAppear;
	public AudioClip	sfxBigCrashShake;
	public AudioClip	sfxInfiniteCrash;
	//-----------------------------------------------------------------------------------
	private Block[,] 				board;
	/// <summary>
	/// Board size from blockSize alone, without gap.
	/// </summary>
	private float 					boardWidth;
	private float 					boardHeight;
	/// <summary>
	/// World position of cell (0,0); every GridToPuzzleSpace call recomputes it, and the
	/// puzzle/world conversions add or subtract it.
	/// </summary>
	private float 					startX;
	private float 					startY;
	/// <summary>
	/// Bounds for IsBlockWithinBoundary: they start one block beyond the board's left and bottom
	/// and end at its right and top edge.
	/// </summary>
	private float 					minX, minY, maxX, maxY;
	/// <summary>
	/// Camera-to-board depth, used as the z of the mouse screen point so ScreenToWorldPoint lands
	/// on the board's plane.
	/// </summary>
	private float 					distanceFromCamera;
	/// <summary>
	/// Block under the pointer on the last handled frame; leaving PlayerControl resets it so the
	/// group is flood-searched again on return.
	/// </summary>
	private Block 					activeBlock           = null;
	/// <summary>
	/// Highlighted group of at least minBlocksToCrash blocks; a click adds this same list instance
	/// to connections, so emptying it through either reference empties both.
	/// </summary>
	private List<Block> 			activeConnection      = null;
	private List<Block> 			connectedBlocks       = null;
	/// <summary>
	/// Groups destroyed by the next chain reaction: one clicked group, or every block on the board
	/// when a stop times out.
	/// </summary>
	private List<List<Block>> 		connections           = new List<List<Block>>();	
	/// <summary>
	/// Blocks marked crashed during a chain reaction, emptied by ClearCrashedBlocks.
	/// </summary>
	private List<Block> 			crashedBlocks         = new List<Block>();
    /// <summary>
    /// Reset to 0 on each accepted click and passed to BlockCrashedMessage.
    /// </summary>
    private int                     chainCounter          = 0;
    /// <summary>
    /// Together with myPrevCrashedBlock it picks the crash clip: the type of the last clicked group
    /// and how many times in a row that type was clicked.
    /// </summary>
    private int                     mySameCrashCtr        = 0;
    private Block.Type              myPrevCrashedBlock    = Block.Type.None;
    //=====================
    private List<Block> 			collapseFloatBlocks   = new List<Block>();
	/// <summary>
	/// Blocks left and right of the empty column across all rows; they accumulate, so
	/// ClearCollapseBlockList must run before the next search.
	/// </summary>
	private List<Block> 			collapseLeftBlocks    = new List<Block>();
	private List<Block> 			collapseRightBlocks   = new List<Block>();
	/// <summary>
	/// Row and column of the hole found by FindEmptyRow.
	/// </summary>
	private int                     emptyRowIndex         = 0;
	private int                     emptyRowIndexColumn   = 0;
	private int                     numberOfLeftBlocks    = 0;
	private int                     numberOfRightBlocks   = 0;
	/// <summary>
	/// First empty column found by FindEmptyColumn.
	/// </summary>
	private int                     emptyColumnIndex      = 0;
	//=====================
	private int						numberOfBlocksReadyForDestroy;
	/// <summary>
	/// Net count from BlockStartMoving and BlockStopMoving messages; reaching 0 calls
	/// AllBlocksDidStopMoving.
	/// </summary>
	private int						numberOfMovingBlocks;
	enum CollapseDirection { Left, Right };     	// collapse direction when column has empty grid
	/// <summary>
	/// Set by DetermineCollapseDirection: Right moves the left-side blocks right, Left moves the
	/// right-side blocks left.
	/// </summary>
	private CollapseDirection 		collapseDir;
	//=====================
	protected enum State {
		/// <summary>
		/// Flow: Drop goes to WaitForDropFinished or Collapse, and Collapse goes to DoNothing or
		/// PlayerControl. A click runs Crash, then WaitForCrashFinished, then Shake or Drop. A full
		/// top row or a scientist hit enters Stopped.
		/// </summary>
		PlayerControl,
		ShiftingUp,
		Crash,				// find crashes
		WaitForCrashFinished,
		Drop,				// find drops
		WaitForDropFinished,
		Collapse,			// find columns to collapse
		ApplyTokenEffects,
		DebugBreak,
		DoNothing,
		Stopped,
        Shake
	};                           // game state
	/// <summary>
	/// Write through the state property so the exit and enter hooks run.
	/// </summary>
	private State 					myState;
	private State 					myPrevState;
	/// <summary>
	/// Counts down while Stopped; a scientist hit refreshes it, and so does leaving Stopped.
	/// </summary>
	private TimedAction 			myStopTimer;
	private TimedAction 			myShakeTimer;
	/// <summary>
	/// Booster matching the last-used booster type stored in player prefs; crashed blocks of its
	/// type get a trail while it is unlocked.
	/// </summary>
	private BoosterEnergy 			myBoosterEnergy = null;
	/// <summary>
	/// Set by PuzzleStashReadyMessage; together with shiftEnabled it triggers ShiftingUp, and a
	/// successful shift clears it.
	/// </summary>
	private bool 					myStashReady    = false;
	/// <summary>
	/// Last warning level sent, so the warning-on message fires only when the level turns on.
	/// </summary>
	private bool 					myWarning       = false;
	/// <summary>
	/// Makes PlayerControl enter Stopped, and makes that stop end by returning to play instead of
	/// crashing the board.
	/// </summary>
	private bool 					myScientistHitFlag = false;
	/// <summary>
	/// Keeps controls off when Stopped exits after a game over or clear.
	/// </summary>
	private bool 					myGameEnded = false;
	/// <summary>
	/// Decided once per chain reaction in StartChainReaction; read by the effects, the audio and
	/// the final state choice.
	/// </summary>
	private bool 					myShake      = false;
	/// <summary>
	/// Token handshake: a request moves PlayerControl into ApplyTokenEffects, the board sends one
	/// ack, and the end flag sends it on to Drop. The enter and exit hooks reset these flags.
	/// </summary>
	private bool 					myTokenEffectRequested = false;
	private bool 					myTokenEffectAcked = false;
	private bool 					myTokenEffectEnded = false;
	/// <summary>
	/// Size and first-block type of the last highlighted group; a change in either re-arms the
	/// highlight sound.
	/// </summary>
	private int 					prevBlockCount = 0;
	private int 					prevBlockType = 0;
	private bool 					playHighlightSoundFlag = true;
	//-----------------------------------------------------------------------------------
	// Code

	/// singleton pattern ///

	/// singleton
	private static PuzzleBoard instance;

	/// Awake //
	void Awake() {
		// Only the first board keeps the singleton and runs Init; later copies destroy their
		// GameObject.
		if (instance != null) {
			Destroy (gameObject);
			return;
		} // if

		instance = this;

		Init();
	} // Awake

	/// Instance //
	public static PuzzleBoard Instance {
		get {
			// Logs, but still returns null if no board has woken yet.
			if (instance == null) Debug.Log ("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			return instance;
		} // get
	} // Instance 

	public void OnApplicationQuit() {
		// Drops the static reference when the application quits.
		instance = null;
	} // OnApplicationQuit
	//-----------------------------------------------------------------------------------
	// public methods
	public List<Block> allBlocksInPlay { // returns all blocks currently on the board
		get {
			// Builds a fresh list on each call in column-major order, column 0 bottom to top
			// first, so callers can keep it or add it to connections without touching the board.
			List<Block> list = new List<Block>();
			for (int col = 0; col < NCOL; col++) {
				for (int row = 0; row < NROW; row++) {
					Block block = board [row, col];
					if (block != null) list.Add (block);
				} // for
			} // for
			return list;
		} // get
	} // allBlocksInPlay 

	/// <summary>True when the board has finished checking for crashes, drops and collapses and waits for the player again.</summary>
	public bool IsCheckComplete {
		get { return myState == State.PlayerControl; }
	} // IsCheckComplete


	//===================================================================================
	#region State
	/// state
	protected State state {
		get { return myState; }
		set {
			// The exit hook sees the old state and the enter hook the new one; assigning the
			// current state again still runs both.
			myPrevState = myState;
			OnExitState (myPrevState);
			myState = value;
			OnEnterState (myState);
		} // set
	} // state


	//===================================================================================
	void Init() {
		// Durations are captured here, in Awake, before Start runs.
		myStopTimer = new TimedAction(stopDuration);
		myShakeTimer = new TimedAction(shakeDuration);
	} // Init


	//===================================================================================
	void OnEnable() {
		// Every listener added here is removed in OnDisable with the same handler, so the two
		// lists must stay in step.
		Messenger.Listen ( typeof(GamePauseMessage), 			OnGamePause );
		Messenger.Listen ( typeof(GameOverMessage), 			OnGameOver );
		Messenger.Listen ( typeof(GameClearMessage),			OnGameClear );
		Messenger.Listen ( typeof(BlockClickedMessage), 		OnBlockClicked );
		Messenger.Listen ( typeof(BlockStartMovingMessage),		OnBlockStartMoving );
		Messenger.Listen ( typeof(BlockStopMovingMessage),		OnBlockStopMoving );
		Messenger.Listen ( typeof(PuzzleStashReadyMessage), 	OnPuzzleStashReady );
		Messenger.Listen ( typeof(PuzzleStashClickedMessage),	OnPuzzleStashClicked );
		Messenger.Listen ( typeof(TokenEffectRequestMessage),	OnTokenEffectRequest );
		Messenger.Listen ( typeof(TokenEffectEndMessage),		OnTokenEffectEnd );
		Messenger.Listen ( typeof(ScientistHitMessage),		 	OnScientistHit );
	} // OnEnable


	//===================================================================================
	void OnDisable() {
		Messenger.Remove ( typeof(GamePauseMessage),			OnGamePause );
		Messenger.Remove ( typeof(GameOverMessage), 			OnGameOver );
		Messenger.Remove ( typeof(GameClearMessage),			OnGameClear );
		Messenger.Remove ( typeof(BlockClickedMessage), 		OnBlockClicked );
		Messenger.Remove ( typeof(BlockStartMovingMessage),		OnBlockStartMoving );
		Messenger.Remove ( typeof(BlockStopMovingMessage),		OnBlockStopMoving );
		Messenger.Remove ( typeof(PuzzleStashReadyMessage), 	OnPuzzleStashReady );
		Messenger.Remove ( typeof(PuzzleStashClickedMessage),	OnPuzzleStashClicked );
		Messenger.Remove ( typeof(TokenEffectRequestMessage),	OnTokenEffectRequest );
		Messenger.Remove ( typeof(TokenEffectEndMessage),		OnTokenEffectEnd );
		Messenger.Remove ( typeof(ScientistHitMessage),		 	OnScientistHit );
	} // OnDisable 


	//===================================================================================
	void OnTokenEffectRequest(Message message) {
		// Acted on only in PlayerControl; the flag waits through any other state.
		myTokenEffectRequested = true;
	} // OnTokenEffectRequest


	//===================================================================================
	void OnTokenEffectEnd(Message message) {
		myTokenEffectEnded = true;
	} // OnTokenEffectEnd


	//===================================================================================
	void OnPuzzleStashClicked(Message message) {
		PuzzleStash.Instance.FillNow ();
	} // OnPuzzleStashClicked


	//===================================================================================
	void OnPuzzleStashReady(Message message) {
		myStashReady = true;
	} // OnPuzzleStashReady


	//===================================================================================
	void OnGamePause(Message message) {
		GamePauseMessage msg = (GamePauseMessage)message;
		// Pause only stops pointer handling on the board and stash input; the state machine keeps
		// running.
		playerControlEnabled = !msg.paused; 
		PuzzleStash.Instance.playerControlEnabled = !msg.paused;
	} // OnGamePause

	
	//===================================================================================
	void OnGameOver(Message message) {
		GameEnd ();
	} // OnGameOver


	//===================================================================================
	void OnGameClear(Message message) {
		GameEnd ();
	} // OnGameClear


	//===================================================================================
	void GameEnd() {
		// Never cleared in this class; it stops the exit from Stopped from turning control back
		// on.
		myGameEnded = true;
		playerControlEnabled = false;
		shiftEnabled = false;
	} // GameEnd


	//===================================================================================
	void OnScientistHit(Message message) {
		// Restarts the stop timer, so the stop lasts a full stopDuration from this hit.
		myStopTimer.Refresh ();
		myScientistHitFlag = true;
	} // OnScientistHit
	#endregion
	
	
	//===================================================================================
	void Start () {
		// create blank board
		board = new Block[NROW, NCOL];
		for (int row = 0; row < NROW; row++) {
			for (int col = 0; col < NCOL; col++) {
				board[row, col] = null;
			} // for
		} // for
		
		boardWidth = (NCOL * blockSize);
		boardHeight = (NROW * blockSize);
		
		// Centres the board on the transform plus offset. Example: transform x 0, offset 0 and
		// blockSize 1 give startX = -11 / 2 = -5.5.
		startX = - boardWidth / 2f + transform.position.x + offset.x;
		startY = - boardHeight / 2f + transform.position.y + offset.y;
		
		// Continuing the example: minX = -6.5 and maxX = -6.5 + 11 + 1 = 5.5, so
		// IsBlockWithinBoundary accepts x in (-6.5, 5.5].
		minX = startX - blockSize;
		minY = startY - blockSize;
		
		maxX = minX + boardWidth + blockSize;
		maxY = minY + boardHeight + blockSize;
		
		distanceFromCamera = transform.position.z - puzzleCamera.transform.position.z;
		
		// setup booster
		Block.Type boosterType = (Block.Type)(PlayerPrefsManager.boosterLastUsed);
		// The stored player-prefs value is cast straight to Block.Type before the lookup.
		myBoosterEnergy = BoosterEnergyManager.Instance.FindBoosterEnergyOfType(boosterType);
		
		// Begins with a drop pass; on an empty board it passes through Collapse to PlayerControl
		// over two frames.
		state = State.Drop;
	} // Start
	
	
	//===================================================================================
	bool ShiftUp() {
		// Return false if top-most row is not empty.
		bool emptyTopColumn = false;
		// The shift fails when any top-row cell is occupied, since that row would be pushed off
		// the board.
		int emptyRow = NROW - 1;
		for (int col = 0; col < NCOL; col++) {
			if (board [emptyRow, col] != null) {
				emptyTopColumn = true;
				break;
			} // if
		} // for
		
		if (emptyTopColumn) {
			return false;
		} // if
		
		// Send warning message if the row two below the top is not empty
		bool newWarning = false;
		// Row NROW-3, which is row 10 of 13; a block there is two shifts from the top row.
		int secondRow = NROW - 1 - 2;
		for (int col = 0; col < NCOL; col++) {
			if (board [secondRow, col] != null) {
				newWarning = true;
				break;
			} // if
		} // for
		// Warning-on is sent only on the transition, while warning-off is sent on every shift
		// during which that row is empty.
		if (newWarning && !myWarning) {
			new PuzzleWarningMessage (true);
		} else if (!newWarning) {
			new PuzzleWarningMessage (false);	// reset
		} // else if
		myWarning = newWarning;
		
		Block block = null;

		// Works top-down so each block is moved up before the block below it is written into its
		// old cell. PutBlockAt repositions instantly and does not clear the source cell.
		for (int row = NROW - 1; row >= 0; row--) {
			for (int col = 0; col < NCOL; col++) {
				// Row 0 takes a new block of the type in stash entry [col], so the stash queue
				// must hold at least NCOL blocks.
				if (row == 0) { // first row comes from the stash
					Block.Type type = PuzzleStash.Instance.blocksQueue [col].type;
					block = BlockManager.Instance.GetBlock(type);
					PutBlockAt(block, col, row);
				} 
				else if (board[row - 1, col] != null) {
					block = board[row - 1, col];
					PutBlockAt(block, col, row);				
				} // else if
			} // for
		} // for
		return true;
	} // ShiftUp
	
	
	//===================================================================================
	void OnBlockClicked(Message message) {
		// Clicks during crashes, drops, shifts or stops are ignored.
		if (this.state != State.PlayerControl) {
			return;
		} // if
		
		BlockClickedMessage msg = (BlockClickedMessage)message;
		Block block = msg.obj;
		
		// Only a blinking block counts, which means it belongs to the highlighted group of at
		// least minBlocksToCrash blocks.
		if (block.blink && activeConnection != null) {
			// update crash counter to vary audio
            if( myPrevCrashedBlock != block.type ) {
                myPrevCrashedBlock = block.type;
                mySameCrashCtr = 0;
            } 
            else if( myPrevCrashedBlock == block.type && mySameCrashCtr < (sfxPuzzleCrashBlock.Count - 1) ) {
                mySameCrashCtr++;
            }
            
			// The highlighted list itself is queued, not a copy.
			connections.Add (activeConnection);
            chainCounter = 0;
            // Setting Crash first runs OnExitState(PlayerControl), which clears activeBlock but
            // leaves activeConnection for the message below.
            state = State.Crash;
            new BlockCrashedMessage(activeConnection[0].type, activeConnection.Count, chainCounter);
		}
	} // OnBlockClicked
	
	
	//===================================================================================
	void OnEnterState(State s) {
		// Entering Stopped freezes every block and all input until the stop timer expires.
		if (s == State.Stopped) {
			playerControlEnabled = false;
			shiftEnabled = false;
			foreach (Block b in allBlocksInPlay) {
				b.paralyzed = true;
			} // foreach
		} // if
		else if (s == State.ApplyTokenEffects) {
			myTokenEffectRequested = false;
		} // else if
		else if (s == State.Shake) {
            // Unity SendMessage calls a Shake method on components of this GameObject, passing
            // 0.25.
            SendMessage("Shake", 0.25f);
        } // else if
	} // OnEnterState
	
	
	//===================================================================================
	void OnExitState(State s) {
		if (s == State.PlayerControl) {
			// Forces a fresh flood search the next time PlayerControl reads the pointer.
			activeBlock = null;
		} // if
		else if (s == State.ApplyTokenEffects) { 
			myTokenEffectEnded = false;
			myTokenEffectAcked = false;
		} // else if
		else if (s == State.Stopped) {
			// Rearms the stop timer for the next stop.
			myStopTimer.Refresh ();
			playerControlEnabled = !myGameEnded;	// a game over or clear while stopped keeps the board still
			shiftEnabled = !myGameEnded;
		} // else if
		else if (s == State.Shake) {
            myShakeTimer.Refresh();
        } // else if
	} // OnExitState
	
	
	//===================================================================================
	void Update () {
		// One step per frame; a state set during this frame is handled on the next Update.
		switch (state) {

		//===================================================================================
		case State.PlayerControl:
			UpdatePlayerControlState ();
			break;
		
		//===================================================================================
		case State.ShiftingUp: { // shift all blocks up
			// Waits until no block is still animating before moving the grid.
			if (numberOfMovingBlocks == 0) {
				if (ShiftUp ()) {
					PuzzleStash.Instance.Refill ();
					myStashReady = false;
					if (audio.volume > 0f ) {
						audio.PlayOneShot (sfxPuzzleBlockAppear);
					} // if
					new PuzzleBoardShiftedUpMessage ();
					state = State.PlayerControl;
				} 
				else { // puzzle cannot shift up any more
					// The board then sits in Stopped, and when the stop timer ends every block is
					// crashed.
					new PuzzleBoardTopReachedMessage ();
					state = State.Stopped;
				} // else
			} // if
			break;
		} // State.ShiftingUp
		
		
		//===================================================================================
		case State.Crash: {
			// The state is set before the reaction because PlayEffectsForDestroy sets Shake or
			// Drop on its last block within this same call. The reverse order would overwrite that
			// and leave the board in WaitForCrashFinished.
			state = State.WaitForCrashFinished;
			StartChainReaction (true);
			break;
		} // State.Crash
		
		
		//===================================================================================
		case State.WaitForCrashFinished: {
			// waiting for call to PlayEffectsForDestroy
			break;
		} // State.WaitForCrashFinished
		
		
		//===================================================================================
		case State.Drop: // iterate through board to find floating blocks and move them using the smallest distance to travel
			UpdateDropState ();
			break;
		
		
		//===================================================================================
		case State.WaitForDropFinished: { // blocks are still dropping
			// waiting for call from AllBlocksDidStopMoving
			break;
		} // State.WaitForDropFinished
		
		
		//===================================================================================
		case State.Collapse: // empty columns between other columns
			UpdateCollapseState ();
			break;
		
		
		//===================================================================================
		case State.ApplyTokenEffects: { // token effects are applied after blocks have stopped moving
			// The ack is sent once per visit; OnExitState clears the flag for the next one.
			if (!myTokenEffectAcked) {
				new TokenEffectAckMessage ();
				myTokenEffectAcked = true;
			} // if
			
			if (myTokenEffectEnded) {
				state = State.Drop;
			} // if
						
			break;
		} // State.ApplyTokenEffects
		
		
		//===================================================================================
		case State.DoNothing: {
			break;
		} // State.DoNothing
		
		//===================================================================================
		case State.Stopped: {
			if (myStopTimer.Ready (Timer.deltaTime)) {
				foreach (Block block in allBlocksInPlay) {
					block.paralyzed = false;
				} // foreach
				
				// A stop caused by a full top row crashes every remaining block at once, without
				// trails; a stop caused by a scientist hit just returns to play.
				if (!myScientistHitFlag) {
					List<Block> allBlocks = allBlocksInPlay;
					if (allBlocks.Count > 0) {
						ClearActiveConnection ();
						ClearConnections ();
						
						connections.Add (allBlocks);
						// The state stays Stopped until the last block processed in this call
						// switches it to Shake or Drop, which also runs the Stopped exit hook.
						StartChainReaction (false);
					} // if
				} // if
				else {
					state = State.PlayerControl;
					myScientistHitFlag = false;
				} // else
			} // if
			break;
		} // State.Stopped
			
		//===================================================================================
		case State.Shake: {
			if (myShakeTimer.Ready (Timer.deltaTime)) {
				state = State.Drop;
			} // if
			break;
		} // State.Shake
		} // switch
	} // Update
	
	
	//===================================================================================
	void UpdatePlayerControlState () {
		// A scientist hit outranks a token request, which outranks pointer handling.
		if (myScientistHitFlag) {
			state = State.Stopped;
		} // if
		else if (myTokenEffectRequested) {
			state = State.ApplyTokenEffects;
		} // else if
		else {
			if (playerControlEnabled) {
				Vector3 mousePosition = Input.mousePosition;
				Vector3 screenPoint = new Vector3 (mousePosition.x, mousePosition.y, distanceFromCamera);
				Vector3 worldPoint = puzzleCamera.ScreenToWorldPoint (screenPoint);
				Vector3 puzzlePos = WorldToPuzzleSpace (worldPoint);
				
				// Find block that mouse is over or near
				Point2 gridPos = PuzzleToGridSpace (puzzlePos);
				// PuzzleToGridSpace rounds to the nearest cell, so a point slightly outside the
				// edge can still map to an edge cell.
				if (IsGridPosWithinBoard (gridPos)) {
					Block block = board [gridPos.y, gridPos.x];
					if (block != null) {
						// flood search for matching blocks
						if (activeBlock != block) {
							
							activeBlock = block;							
							// The flood search runs only when the hovered block changes, not every
							// frame.
							connectedBlocks = BlocksConnectedTo (activeBlock);
							ClearActiveConnection ();
							
							if (connectedBlocks.Count >= minBlocksToCrash) {
								activeConnection = connectedBlocks;
								// The highlight sound re-arms when the group's size or first-block
								// type differs from the last highlight, so moving within the same
								// group does not replay it.
								if( prevBlockCount != connectedBlocks.Count || prevBlockType != connectedBlocks[0].typeIndex ) {
									playHighlightSoundFlag = true;
								} // if
								prevBlockCount = connectedBlocks.Count;
								prevBlockType = connectedBlocks[0].typeIndex;
								if( playHighlightSoundFlag ) {
									if (audio.volume > 0f ) {
										audio.PlayOneShot (sfxPuzzleHighlightCrash);
									} // if
									playHighlightSoundFlag = false;
								} // if
								BlinkConnection (activeConnection, true);
							} 
						} // if
					} // if
					else {
						// mouse is over empty cell, so cease blinking
						playHighlightSoundFlag = true;
						// Hovering an empty cell re-arms the sound; leaving the board does not.
						ClearActiveConnection ();
						activeBlock = null;
					} // else
				} 
				else { // mouse pointer is outside the puzzle area
					// cease blinking
					ClearActiveConnection ();
					activeBlock = null;
				} // else
				
			} // if
			// Checked whether or not playerControlEnabled is set, so pausing alone does not stop
			// shifts.
			if (myStashReady && shiftEnabled) {
				state = State.ShiftingUp;
			} // if
		} // else
	} // UpdatePlayerControlState


	//===================================================================================
	void UpdateCollapseState() { // Seek 2 adjacent empty columns
		// firstTime records whether at least one collapse happened in this pass.
		bool firstTime = false;
		int gap;
		// MoveBlockTo updates the board cells at once, so each search sees the previous collapse
		// even while blocks are still animating.
		while ((gap = FindEmptyColumn()) > 0) { // seek non-contiguous empty columns
			firstTime = true;
			DetermineNumberOfBlocks (emptyColumnIndex);
			DetermineCollapseDirection ();
			CollapseBlocks (emptyColumnIndex, gap);
			ClearCollapseBlockList ();
		} // while
		
		if (firstTime) {
			ClearCollapseBlockList ();
			// AllBlocksDidStopMoving ends DoNothing and returns to PlayerControl once the moving
			// count reaches 0.
			state = State.DoNothing; // wait to see if any drops are created
			ClearConnections ();
			ClearActiveConnection ();
		} else {
			ClearCollapseBlockList ();
			state = State.PlayerControl;	// go back as quickly as possible so user can see next potential crash
			ClearConnections ();
			ClearActiveConnection ();
		} // else
	} // UpdateCollapseState


	//===================================================================================
	void UpdateDropState()
	{ // Iterate through board to find floating blocks and move them.
		// firstTime records whether any column was compacted in this pass.
		bool firstTime = false;
		// Each loop compacts one column from its lowest hole upward, repeating until no hole has a
		// live block above it.
		while (FindEmptyRow ()) {
			firstTime = true;
			DetermineFloatBlocks ();
			CollapseFloatBlocks ();
			ClearFloatBlocksList ();
		} // while
		
		if (firstTime) {
			ClearFloatBlocksList ();
			state = State.WaitForDropFinished;
		} // if
		else {
			ClearFloatBlocksList ();
			state = State.Collapse;
		} // else
	} // UpdateDropState
	
	
	//===================================================================================
	List<Block> BlocksConnectedTo(Block block) {
		// This local list shadows the connections field.
		List<Block> connections = new List<Block>();
		
		// start at block
		// add block to connections
		// if adjacent block is a match, recurse
		
		block.depth = 0;
		// Breadth-first search: depth records the number of steps from the start block.
		block.visited = true;
		
		Queue queue = new Queue();
		queue.Enqueue(block);
		
		while (queue.Count > 0) {
			Block b = (Block)queue.Dequeue ();
			connections.Add (b);
			List<Block> matches = MatchBlocksAdjacentTo (b);
			foreach (Block match in matches) {
				// Checking both the result and the queue keeps each block once; each check scans a
				// list, so the cost grows with the square of the group size.
				if (!connections.Contains (match) && !queue.Contains(match)) {
					match.depth = b.depth + 1;
					match.visited = true;
					queue.Enqueue (match);
				} // if
			} // foreach
		} // while
		// The result always includes the start block, so its count is at least 1.
		return connections;
	} // BlocksConnectedTo
	
	
	//===================================================================================
	List<Block> MatchBlocksAdjacentTo(Block block) {
		// Checks up, right, down and left in that order, within bounds, using Block.IsMatchFor.
		List<Block> list = new List<Block>();
		
		Block match = null;
		int col = block.col;
		int row = block.row;
		
		if (row + 1 < NROW) {
			match = board [row + 1, col];
			if (match != null) {		
				if (block.IsMatchFor (match)) {
					list.Add (match);
				} // if
			} // if
		} // if
		if (col + 1 < NCOL) {
			match = board [row, col + 1];
			if (match != null) {
				if (block.IsMatchFor (match)) {
					list.Add (match);
				} // if
			} // if
		} // if
		if (row > 0) {
			match = board [row - 1, col];
			if (match != null) {
				if (block.IsMatchFor (match)) {
					list.Add (match);
				} // if
			} // if
		} // if
		if (col > 0) {
			match = board [row, col - 1];
			if (match != null) {				
				if (block.IsMatchFor (match)) {
					list.Add (match);								
				} // if
			} // if
		} // if
		return list;
	} // MatchBlocksAdjacentTo
	
	
	//===================================================================================
	void StartChainReaction(bool trail) {
		// Counts every block across all connections before any are processed, so the last one
		// processed can end the reaction.
		numberOfBlocksReadyForDestroy = 0;
		
		foreach (List<Block> connection in connections) {			// iterate through connections
			numberOfBlocksReadyForDestroy += connection.Count;
		} // foreach
				
		// Example: with minBlocksToShake 9, a 9-block group shakes and an 8-block group does not.
		myShake = numberOfBlocksReadyForDestroy >= minBlocksToShake;
	
		foreach (List<Block> connection in connections) {			// iterate through connections
			foreach (Block block in connection) { 					// delete all blocks in each connection group
				PlayEffectsForDestroy (block, blockCrashDelay, trail);
			} // foreach
		} // foreach
		AudioPlayBlockCrashesSound (trail);
	} // StartChainReaction

	
	//===================================================================================
	void PlayEffectsForDestroy(Block block, float delay, bool trail) {
		// The explosion spawns one unit in negative z from the block.
		Instantiate(blockExplosion0Prefabs[(int) block.type], block.transform.position - Vector3.forward, Quaternion.identity);
		if (myShake) {
			Instantiate(blockExplosion1Prefab, block.transform.position - Vector3.forward, Quaternion.identity);
		} // if
		
		block.trailPrefab = null;
		// A trail needs a booster, a block of its type, the booster unlocked, and a click-started
		// crash (trail true).
		if (myBoosterEnergy) {
			if (block.type == myBoosterEnergy.blockType) {
				if (!myBoosterEnergy.locked) {				
					if (trail) {
						block.trailPrefab = trailPrefabs[(int) block.type];
					} // if
				} // if
			} // if
		} // if

		// crashed makes FindEmptyRow and FindEmptyColumn treat the cell as empty until
		// ClearCrashedBlocks removes it.
		block.crashed = true;
		crashedBlocks.Add (block);
		 
		// Blocks are handled inside the caller's loop, so the counter reaches 0 on the final block
		// of the same StartChainReaction call.
		if (--numberOfBlocksReadyForDestroy == 0) {		// last block destroyed in group of connections
			ClearCrashedBlocks ();
			state = myShake ? State.Shake : State.Drop;
		} // if
		
	} // PlayEffectsForDestroy
	
	
	//===================================================================================
	public void RemoveBlock(Block block) {
		// Uses the block's own row and col, so they must match its cell.
		board[block.row, block.col] = null;		
		BlockManager.Instance.ResetBlock (block);		
	} // RemoveBlock
	
	
	//===================================================================================
	public void MoveBlockTo(Block block, int col, int row) {
		// from
		board[block.row, block.col] = null;
		
		// to
		board[row, col] = block;
		// The old cell is cleared before the new one is set, so moving a block onto its own cell
		// leaves it in place.
		block.col = col;
		block.row = row;
	} // MoveBlockTo
	
	
	//===================================================================================
	public void SetBlockTo(Block block, int col, int row) { // used for bomb blocks in editor creation
		// to
		board[row, col] = block;
		// Unlike MoveBlockTo, any cell the block held before is left as it was.
		block.col = col;
		block.row = row;
	} // SetBlockTo

	
	//===================================================================================
	public Block GetBlockAt(int col, int row) {
		// Out-of-range coordinates return null instead of throwing.
		if (col < 0 || col >= NCOL || row < 0 || row >= NROW) {
			return null;
		} // if

		return board[row, col];
	} // GetBlockAt
	
	
	//===================================================================================
	void ClearCrashedBlocks() {
		// allBlocksInPlay is a copy, so emptying board cells does not disturb this loop.
		foreach (Block b in allBlocksInPlay) {
			if (b.crashed) {
				RemoveBlock (b);
			} // if
		} // foreach
		
		// remove blocks from list and return them to queue
		for (int i = crashedBlocks.Count - 1; i >= 0; i--) {
			Block block = crashedBlocks [i];
			crashedBlocks.RemoveAt (i);
			if (block != null) {
				BlockManager.Instance.ResetBlock (block);
			} // if
		} // for
	} // ClearCrashedBlocks
	
	
	//===================================================================================
	void ClearConnections() {
		// Inner lists are emptied before being dropped; since a clicked group is the same list as
		// activeConnection, this empties that too.
		foreach (List<Block> connection in connections) {
			for (int i = connection.Count - 1; i >= 0; i--) {
				connection.RemoveAt (i);
			} // for
		} // foreach
		
		for (int i = connections.Count - 1; i >= 0; i--) {
			connections.RemoveAt (i);
		} // for
	} // ClearConnections
	
	
	//===================================================================================
	void ClearConnection(List<Block> connection) {
		for (int i = connection.Count - 1; i >= 0; i--) {
			connection.RemoveAt (i);
		} // for
	} // ClearConnection
	
	
	
	//===================================================================================
	void ClearActiveConnection() {
		// Unblinks first, then empties the list in place, so any other holder of the same list
		// sees it empty.
		if (activeConnection != null) {
			BlinkConnection (activeConnection, false);
			ClearConnection (activeConnection);
			activeConnection = null;
		} // if
	} // ClearActiveConnection
	
	
	//===================================================================================
	void OnBlockStartMoving(Message message) {
		numberOfMovingBlocks++;
	} // OnBlockStartMoving
	
	
	//===================================================================================
	void OnBlockStopMoving(Message message) {
		// Reaching 0 signals that the drop or collapse animations are done.
		if (--numberOfMovingBlocks == 0) {
			AllBlocksDidStopMoving ();
		} //  if
	} // OnBlockStopMoving
	
	
	//===================================================================================
	bool CheckBelow(Block block) {
		// check for adjacent block matches
		
		// down
		if (block.row - 1 >= 0) {
			// Returns true when the block directly below matches; a block on row 0 has nothing
			// below and returns false.
			Block otherBlock = board[block.row - 1, block.col]; 
			if (block.IsMatchFor (otherBlock)) {
				return true;
			} // if
		} // if
		
		return false;
	} // CheckBelow
	
	
	//===================================================================================
	void AllBlocksDidStopMoving() {
		// after all blocks and effects have stopped moving, move on to next processing state
		if (state == State.DoNothing) {					// just finished collapsing columns
			// Other states ignore this signal; ShiftingUp polls the moving count itself.
			state = State.PlayerControl;
		} // if
		else if (state == State.WaitForDropFinished) {	// done dropping, but need to check for collapses
			state = State.Collapse;						// check if left or right columns have 0 blocks and shift the other side by one block in opposite direction
		} // if
	} // AllBlocksDidStopMoving
	
	
	//===================================================================================
	public void PutBlockAt(Block block, int col, int row) {
		// Places the block instantly with no animation, parents it to the board and marks it
		// dropped; the previous cell is not cleared.
		Vector3 position = GridToPuzzleSpace (col, row);
		block.transform.position = position;
		block.transform.parent = transform;
		board [row, col] = block;
		block.col = col;
		block.row = row;
		block.dropped = true;
	} // PutBlockAt
	
	
	//===================================================================================
	public void RemoveAllBlocks() {
		// Returns every block to BlockManager and nulls every cell.
		for (int col = 0; col < NCOL; col++) {
			for (int row = 0; row < NROW; row++) {
				Block block = board [row, col];
				if (block != null) {
					BlockManager.Instance.ResetBlock (block);
				} // if
				board[row, col] = null;
			} // for
		} // for
	} // RemoveAllBlocks


	//===================================================================================
	void BlinkConnection(List<Block> connection, bool blink) {
		foreach (Block block in connection) {
			// blink is also the flag OnBlockClicked checks before accepting a click.
			block.blink = blink;
		} // foreach
	} // BlinkConnection


	//===================================================================================
	// seek floating blocks starting at column 0 and row 0 until we have exhausted
	// all combinations; return the first empty cell found with a block above it
	bool FindEmptyRow() {
		// Scans rows 0 to NROW-2 bottom-up and columns left to right; the top row is skipped
		// because nothing can sit above it.
		emptyRowIndex = 0;
		emptyRowIndexColumn = 0;
		
		for (int row = 0; row < NROW - 1; row++) {
			for (int col = 0; col < NCOL; col++) {
				if (board [row, col] == null || board[row, col].crashed) {	// empty or crashed 
					bool anyBlocksBelow = false;
					bool anyBlocksAbove = false;
					
					// The search starts at the empty cell itself, so it finds only lower live
					// blocks; on row 0 it finds none.
					for (int r = row; r >= 0; r--) {
						if (board [r, col] != null && !board [r, col].crashed) {
							anyBlocksBelow = true;
							break;
						} // if
					} // for

					for (int r = row; r < NROW; r++) {
						if (board [r, col] != null && !board [r, col].crashed) {
							anyBlocksAbove = true;
							// A hole on row 0 counts as supported, so blocks above it drop to the
							// floor.
							if (row == 0) {
								anyBlocksBelow = true;
							} // if
							break;
						} // if
					} // for
					
					if( anyBlocksAbove ) {
						if( anyBlocksBelow ) {	// empty row discovered
							emptyRowIndex = row;
							emptyRowIndexColumn = col;
							return true;
						} // if
					} // if
				} // if
			} // for
		} // for
		return false;
	} // FindEmptyRow


	//===================================================================================
	void DetermineFloatBlocks() {
		for(int r = emptyRowIndex; r < NROW; r++) {
			if( board[r, emptyRowIndexColumn] != null && !board[r, emptyRowIndexColumn].crashed) {
				collapseFloatBlocks.Add (board[r, emptyRowIndexColumn]);
			} // if
		} // for
	} // DetermineFloatBlocks


	//===================================================================================
	void CollapseFloatBlocks() {
		// Example: a hole at row 2 with rows 3, 5 and 6 empty and live blocks at rows 4 and 7
		// moves those blocks to rows 2 and 3, compacting the column.
		for(int i = 0; i < collapseFloatBlocks.Count; i++) {
			Block block = collapseFloatBlocks[i];
			MoveBlockTo(block, block.col, emptyRowIndex + i);
			Vector3 position = GridToPuzzleSpace (block.col, block.row);
			// The board data is already updated before the animation starts; a
			// MissingReferenceException from the move is logged and skipped.
			try {
				block.MoveSlowlyToPosition(position);
			} 
			catch (MissingReferenceException e) {			// very odd error where block cannot move to position
				Debug.Log (e + "");
			} // catch
		} // for
	} // CollapseFloatBlocks


	//===================================================================================
	void ClearFloatBlocksList() {
		for (int i = collapseFloatBlocks.Count - 1; i >= 0; i--) {
			collapseFloatBlocks.RemoveAt (i);
		} // for
		collapseFloatBlocks.Clear();
	} // ClearFloatBlocksList


	//===================================================================================
	int FindEmptyColumn() {
		// Only row 0 is scanned, columns 1 to NCOL-2; after a drop pass, an empty bottom cell
		// means the whole column holds no live blocks.
		int row = 0;
		for(int col = 1; col < NCOL - 1; col++) {
			if( board[row, col] == null || board[row, col].crashed) {
				int leftColumn = -1;
				int rightColumn = -1;
				
				for(int c = col - 1; c >= 0; c--) {
					if( board[row, c] != null && !board[row, c].crashed) {
						leftColumn = c;
						break;
					} // if
				} // for
				
				for(int c = col + 1; c < NCOL; c++) {
					if( board[row, c] != null && !board[row, c].crashed) {
						rightColumn = c;
						break;
					} // if
				} // for
				
				// Needs live columns on both sides and returns the length of the empty run between
				// them. Example: columns 2 and 6 live and 3 to 5 empty give emptyColumnIndex 3 and
				// gap 6 - 2 - 1 = 3.
				if (leftColumn != -1 && rightColumn != -1) {
					emptyColumnIndex = col;
					return ((rightColumn - leftColumn) - 1);
				} // if
			} // if
		} // for
		
		return 0;
	} // FindEmptyColumn


	//===================================================================================
	void DetermineNumberOfBlocks(int emptyCol) {
		// Counts live blocks in every row on each side of emptyCol and appends them to the side
		// lists.
		numberOfLeftBlocks = 0;
		numberOfRightBlocks = 0;
		for(int row = 0; row < NROW; row++) {
			for(int col = emptyCol - 1; col >= 0; col--) {
				if( board[row, col] != null && !board[row, col].crashed) {
					numberOfLeftBlocks++;
					collapseLeftBlocks.Add (board[row, col]);
				} // if
			} // for
		} // for
		
		for(int row = 0; row < NROW; row++) {
			for(int col = emptyCol + 1; col < NCOL; col++) {
				if( board[row, col] != null && !board[row, col].crashed) {
					numberOfRightBlocks++;
					collapseRightBlocks.Add (board[row, col]);
				} // if
			} // for
		} // for
	} // DetermineNumberOfBlocks


	//===================================================================================
	void DetermineCollapseDirection() {
		// The side with fewer blocks moves; on a tie the right side moves left.
		if (numberOfRightBlocks > numberOfLeftBlocks) {
			// shift right
			collapseDir = CollapseDirection.Right;
		} // if
		else {
			// shift left
			collapseDir = CollapseDirection.Left;
		} // else
	} // DetermineCollapseDirection


	//===================================================================================
	void CollapseBlocks(int emptyCol, int gap) {
		// Moves every block on the chosen side by gap columns toward the other side, closing the
		// whole empty run at once.
		switch (collapseDir) {
		case CollapseDirection.Left: {
				foreach (Block block in collapseRightBlocks) {
					MoveBlockTo(block, block.col - gap, block.row);
					Vector3 position = GridToPuzzleSpace (block.col, block.row);
					try {
						block.MoveSlowlyToPosition (position);
					}
					catch( MissingReferenceException e) {
						Debug.Log (e + "");
					} // catch
				} // foreach
				break;
			} // CollapseDirection.Left
		case CollapseDirection.Right: {
			foreach (Block block in collapseLeftBlocks) {
					MoveBlockTo(block, block.col + gap, block.row);
					Vector3 position = GridToPuzzleSpace (block.col, block.row);
					try {
						block.MoveSlowlyToPosition (position);
					}
					catch( MissingReferenceException e) {
						Debug.Log (e + "");
					} // catch
				} // foreach
				break;
			} // CollapseDirection.Right
		} // switch
	} // CollapseBlocks


	//===================================================================================
	void ClearCollapseBlockList() {
		for (int i = collapseLeftBlocks.Count - 1; i >= 0; i--) {
			collapseLeftBlocks.RemoveAt (i);
		} // for
		
		for (int i = collapseRightBlocks.Count - 1; i >= 0; i--) {
			collapseRightBlocks.RemoveAt (i);
		} // for

		collapseLeftBlocks.Clear();
		collapseRightBlocks.Clear();
	} // ClearCollapseBlockList
	
	
	//===================================================================================
	public void AudioPlayBlockCrashesSound(bool trail) {
		if( audio != null ) {
			// The Special cursor state swaps the normal crash clip for sfxInfiniteCrash and also
			// adds the big-crash sound.
			if( CustomCursor.Instance.state == CustomCursor.State.Special ) {
				if (audio.volume > 0f ) {
					audio.PlayOneShot(sfxInfiniteCrash);
				} // if
			}
			else {
				if (audio.volume > 0f ) {
					audio.PlayOneShot(sfxPuzzleCrashBlock[mySameCrashCtr]);
				} // if
			} // else
			// && binds tighter than ||, so this reads as (shake and trail) or Special cursor; a
			// stop-started reaction, with trail false, gets the sound only through the cursor.
			if (myShake && trail != false ||
				CustomCursor.Instance.state == CustomCursor.State.Special) {
				if (audio.volume > 0f ) {
					audio.PlayOneShot(sfxBigCrashShake);
				} // if
			} // if
		} // if
	} // AudioPlayBlockCrashesSound


	//===================================================================================
	public Vector3 GridToWorldSpace(int col, int row) {
		return GridToPuzzleSpace (col, row);	// GridToPuzzleSpace already starts from the board's corner in the world (startX, startY)
	} // GridToWorldSpace


	//===================================================================================
	public Vector3 GridToPuzzleSpace(int col, int row) {
		// Refreshes startX and startY from the current transform on every call, which also moves
		// the origin used by the world/puzzle conversions.
		startX = - boardWidth / 2f + transform.position.x + offset.x;
		startY = - boardHeight / 2f + transform.position.y + offset.y;

		Vector3 position;
		// Example: startX -5.5, blockSize 1, gap.x 0.1 and col 2 give x = -5.5 + 2 * 1.1 = -3.3.
		float x = startX + col * (blockSize + gap.x);
		float y = startY + row * (blockSize + gap.y);
		// Blocks sit 1.5 units in negative z from the board's transform.
		float z = transform.position.z - 1.5f;
		position = new Vector3 ( x, y, z);
		
		return position;
	} // GridToPuzzleSpace


	//===================================================================================
	public Vector3 PuzzleToWorldSpace(Vector3 position) {
		// from puzzle coords to world coords
		Vector3 result;
		
		// Adds the cached origin with z unchanged; WorldToPuzzleSpace subtracts the same origin,
		// so each undoes the other.
		Vector3 o = new Vector3 (startX, startY, 0f);
		
		result = position + o;
		
		return result;
	} // PuzzleToWorldSpace


	//===================================================================================
	public Vector3 WorldToPuzzleSpace(Vector3 position) {
		// from world coords to puzzle coords
		Vector3 result;
		
		Vector3 o = new Vector3 (startX, startY, 0f);
		
		result = position - o;
		
		return result;
	} // WorldToPuzzleSpace


	//===================================================================================
	public Point2 PuzzleToGridSpace(Vector3 position) {
		Point2 p;
		// Rounds to the nearest cell. Example: pitch 1.1 and puzzle x 1.6 give 1.45, which rounds
		// to column 1; negative results fail IsGridPosWithinBoard.
		p.x = Mathf.RoundToInt (position.x / (blockSize + gap.x));
		p.y = Mathf.RoundToInt (position.y / (blockSize + gap.y));
		return p;
	} // PuzzleToGridSpace


	//===================================================================================
	public bool IsGridPosWithinBoard(Point2 gridPos) {
		// x is the column and y the row.
		return ((0 <= gridPos.x && gridPos.x < NCOL) && (0 <= gridPos.y && gridPos.y < NROW));
	} // IsGridPosWithinBoard


	//===================================================================================
	public bool IsBlockWithinBoundary(Block block) {
		float x, y;
		x = block.transform.position.x;
		y = block.transform.position.y;
		// The lower bound is exclusive and the upper bound inclusive on both axes.
		return ( (minX < x && x <= maxX) && (minY < y && y <= maxY));
	} // IsBlockWithinBoundary
} // PuzzleBoard
