/*
 * Uses Unity mouse events over this object's collider to show or hide the linked HPBar and to
 * record whether the mouse is over it.
 */
using UnityEngine;

public class HPBarMouseSensor : MonoBehaviour
{
    public HPBar hpBar;

    private bool myIsMouseOver;

    public bool IsMouseOver{ get { return myIsMouseOver;} }

    void OnMouseEnter()
    {
        if (hpBar)
        {
            hpBar.show = true;
            myIsMouseOver = true;
        }
    }

    void OnMouseExit()
    {
        if (hpBar)
        {
            hpBar.show = false;
            myIsMouseOver = false;
        }
    }
}
