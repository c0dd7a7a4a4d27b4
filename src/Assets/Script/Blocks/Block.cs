/*
 * Represents one clickable tile on a grid, with its type, row, column and depth, plus flags that
 * other code reads and sets. Blink and paralysis are shown by moving the sprite's lower-left UV
 * vertically. Clicks are reported as a BlockClickedMessage unless the block is paralyzed. Movement
 * goes through the attached PositionAnimator, whose callbacks publish start and stop messages.
 * Wake and Reset switch the object on and off for reuse.
 */
using System;
using UnityEngine;

public class Block : MonoBehaviour
{
	[HideInInspector]
	public bool visited;

	public float moveSpeed = 15;
	float myOffsetY;

    public GameObject trailPrefab;
	[HideInInspector]
	public int row;
	[HideInInspector]
	public int col;
	[HideInInspector]
	public int depth;

	public Sprite sprite;
	
	[HideInInspector]
	public enum Type { Blue, Purple, Yellow, Green, None }
	Type myType;
    bool myDropped;
    bool myBlink;
    bool myCrashed;
    bool myParalyzed;
    bool myAddedToFloatBlock;

    public bool addedToFloatBlock
    {
        get { return myAddedToFloatBlock; }
        set { myAddedToFloatBlock = value; }
    }
    public bool crashed
    {
        get { return myCrashed; }
        set 
        { 
            // Only setting true on an active object spawns the trail and hides the sprite; setting
            // false leaves the sprite hidden.
            myCrashed = value;
            if (myCrashed && gameObject.active)
            {
                if (trailPrefab) Instantiate(trailPrefab, transform.position - Vector3.forward, Quaternion.identity);

                //Hide Sprite Here
                sprite.hidden = true;
            }
        }
    }
    public bool blink
    {
        get { return myBlink; }
        set 
        { 
            if (value == myBlink) return;
            
            myBlink = value;
            
            // Unity's overloaded equality treats a destroyed Block as null, so a late call stores
            // the flag but never touches the sprite.
            if (this == null) return;

            // A crashed block keeps its current UV region; otherwise blinking uses y 0.25 and the
            // normal look uses 0.75.
            if (!crashed)
            {
                Vector2 offset = sprite.lowerLeftUV;

                if(myBlink)
                {
                    offset.y = 0.25f;
                }
                else
                {
                    offset.y = 0.75f;
                }
                sprite.lowerLeftUV = offset;
            }
        }
    }
    public bool paralyzed
    {
        get { return myParalyzed; }
        set 
        {
            // Unlike blink, this applies even to crashed blocks, and clearing it writes 0.75 over
            // any blink offset.
            if (value == myParalyzed) return;

            myParalyzed = value;

            Vector2 offset = sprite.lowerLeftUV;
            if(myParalyzed)
            {
                offset.y = 0.5f;
            }
            else
            {
                offset.y = 0.75f;
            }
            sprite.lowerLeftUV = offset;
        }
    }

	public bool dropped
	{
		get { return myDropped; }
		set { myDropped = value; }
	}
	public Type type
	{
		get { return myType; }
		set { myType = value; }
	}
	public int typeIndex
	{
		get { return (int)myType; }
	}
	
	static public float blockSize {
		get { return 0.675f; }
	}
	
	void Start () {
    }
	
    /// <summary>
    /// Only the other block's crashed flag is checked, not this block's.
    /// </summary>
    public bool IsMatchFor(Block that)
    {
        if (that == null) return false;
        if (that.crashed) return false;
        return type == that.type;
    }

	void OnMouseDown()
	{
		if (!paralyzed)
		{
			new BlockClickedMessage(this);
		}
	}
	
	public void MoveSlowlyToPosition(Vector3 position)
	{
		myPositionAnimator.StartFixedSpeedAnimation(position, moveSpeed);
	}
	public void OnAnimationStart()
	{
		// The start message is published only when the animator is not already animating.
		if (!myPositionAnimator.IsAnimating())
		{
			new BlockStartMovingMessage(this);
		}
	}
	public void OnAnimationEnd()
	{
		new BlockStopMovingMessage(this);
	}
	public PositionAnimator myPositionAnimator
	{
		// Looked up with GetComponent on every access, so a PositionAnimator must be attached
		// before MoveSlowlyToPosition is called.
		get {  return((PositionAnimator)(gameObject.GetComponent(typeof(PositionAnimator)))); }
	}

    public void Wake()
    {
        gameObject.active = true;
        transform.rotation = Quaternion.identity;
    }

    public void Reset()
    {
        visited = false;
        gameObject.active = false;
        myDropped = false;
        // Crashed is cleared before blink so the blink setter is not skipped and can restore the
        // normal UV offset.
        crashed = false;
        blink = false;
        paralyzed = false;
        myAddedToFloatBlock = false;

        sprite.hidden = true;
    }
}
public class BlockClickedMessage : Message
{
    public Block obj;
	/// <summary>
	/// The constructor publishes the message, so creating it is all a sender needs to do.
	/// </summary>
	public BlockClickedMessage(Block block)
	{
		obj = block;
		Publish();
	}
}
