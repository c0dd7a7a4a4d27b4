/*
 * Singleton pool of click-hint markers. Each marker is a prefab clone with an animated pointer
 * sprite and a static background sprite, held by index in two parallel lists. PointAt places a
 * marker from GUI coordinates or a world position and re-registers it, while Show and Hide add or
 * remove the pair with the GUI manager at layerPriority. Valid indexes run from 0 to maxInstances
 * minus 1, as read when Awake fills the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MouseClickHintManager : MonoBehaviour
{
	private static MouseClickHintManager instance;

	public GameObject mouseClickHintPrefab;
	public int maxInstances = 3;
	public int layerPriority = 1;

    private List<GUIAnimatedSprite> myMouseClickPtrList = new List<GUIAnimatedSprite>();
    private List<GUIStaticSprite> myMouseClickBgList = new List<GUIStaticSprite>();

    void Awake()
    {
        // A second copy destroys its own object, so only the first instance runs Init and owns the
        // pool.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    	Init ();
    }

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    /// <value>
    /// The instance.
    /// </value>
    public static MouseClickHintManager Instance
    {
		get
        {
			// When no instance has registered yet, this logs the message and then returns null.
			if (instance == null)
            {
				Debug.Log("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			
			return instance;
        }
	}   

    /// <summary>
    /// Sets the instance to null when app quit.
    /// </summary>
    public void OnApplicationQuit() {
        instance = null;
    }

    public void PointAt(int index, float x, float y)
    {
        // Rect is a struct, so copies are edited and then written back. For example, PointAt(0,
        // 100, 50) puts the background at (100, 50) and the pointer at (121, 53).
        Rect ptrRect = myMouseClickPtrList[index].rect;
        Rect bgRect = myMouseClickBgList[index].rect;
        ptrRect.x = x + 21;
        bgRect.x = x;
        ptrRect.y = y + 3;
        bgRect.y = y;
        myMouseClickPtrList[index].rect = ptrRect;
        myMouseClickBgList[index].rect = bgRect;
        // The marker is removed before being added again, so it is registered once at its new
        // position.
        Hide(index);
        Show(index);
    }

    public void PointAt(int index, Vector3 pos)
    {
        Vector3 scaledPos = WorldToScaledScreenPoint(pos);
        PointAt(index, scaledPos.x, scaledPos.y);
    }

    public void Show(int index)
    {
        GUIManager.Instance.Add(myMouseClickBgList[index], layerPriority);
        GUIManager.Instance.Add(myMouseClickPtrList[index], layerPriority);
    }

    public void Hide(int index)
    {
        GUIManager.Instance.Remove(myMouseClickBgList[index], layerPriority);
        GUIManager.Instance.Remove(myMouseClickPtrList[index], layerPriority);
    }

    private void Init()
    {
        for (int i = 0; i < maxInstances; ++i)
        {
            GameObject clone = (GameObject) Instantiate(mouseClickHintPrefab);
            GUIAnimatedSprite ptr = clone.GetComponent<GUIAnimatedSprite>();
            GUIStaticSprite bg = clone.GetComponent<GUIStaticSprite>();
            myMouseClickPtrList.Add(ptr);
            // Both sprites come from the same clone, so each clone is placed under the manager's
            // transform.
            myMouseClickPtrList[i].transform.parent = transform;
            myMouseClickBgList.Add(bg);
            myMouseClickBgList[i].transform.parent = transform;
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Converts a world point to GUI space. The screen pixels are divided by guiScale and shifted
    /// left by screenStartX. The y value is flipped against DefaultScreenHeight so that 0 is at the
    /// top.
    /// </summary>
    private Vector3 WorldToScaledScreenPoint(Vector3 position)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(position);
        screenPos /= GUIManager.Instance.guiScale;
        screenPos.x -= GUIManager.Instance.screenStartX;
        screenPos.y = GUIX.DefaultScreenHeight - screenPos.y;
        return screenPos;
    }
}
