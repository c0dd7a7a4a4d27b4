/*
 * Base for characters the player can select and order: the selected flag drives a highlight
 * renderer, and the order methods are empty virtual hooks.
 */
using UnityEngine;

public class ControllableCharacter : Target
{
    /// <summary>
    /// Highlight object for subclasses to assign; while it is unset, the selected setter skips it.
    /// </summary>
    protected GameObject            myHighlight;

    private bool                    mySelected  = false;
        
    ///////////////////////////////////////////////////////////////////////////

    public bool selected
    {
        get{ return mySelected; }
        set
        {
            mySelected = value;
            
            // Enable / disable our selected highlight
            if(myHighlight)
                myHighlight.renderer.enabled = value;
        }
    }

    ///////////////////////////////////////////////////////////////////////////
    // Implementation must be filled in by deriving classes

    public virtual void Attack(Target target)
    {
    }
    
    public virtual void MoveTo(Vector3 xz)
    {
    }
    
    public virtual void MoveTo(Target target)
    {
    }
    
    public virtual void StopMove()
    {
    }
}
