using UnityEngine;
using System.Collections.Generic;

public class PathFinding : MonoBehaviour {
    public float margin;
    public float minDistance;
    public int maxLoop;

    //path update
    public float updateInterval;
    private TimedAction myUpdatePath;
    private Transform myTarget;
    public Transform target
    {
        get
        {
            return myTarget;
        }
        set
        {
            myTarget = value;
            // myUpdatePath is created in Awake, so assigning a target before Awake throws a
            // NullReferenceException.
            myUpdatePath.currentTick = myUpdatePath.delay;
        }
    }

    private List<Vector3> myPoints = new List<Vector3>();

    public LayerMask mask;

    public Vector3 offset;

    public Vector3 nextPoint
    {
        get
        {
            // Index 0 is always the start position, so index 1 is the first waypoint; zero means
            // there is none yet.
            if (myPoints.Count > 1)
                return myPoints[1];

            return Vector3.zero;
        }
    }

    private int myLevel = 0;

    void Awake()
    {
        // updateInterval is read once here, so later changes to it don't reach the timer.
        myUpdatePath = new TimedAction(updateInterval);
    }

    // Use this for initialization
    void Start()
    {
       
    }

    void Reset()
    {
        myPoints.Clear();
        myLevel = 0;
    }

    public void FindPath(Vector3 start, Vector3 dest, float margin, Vector3 continueWith)
    {
        // Recursive calls pass the last added point as start, so only the outermost call records
        // it.
        if (myLevel == 0)
            myPoints.Add(start);

        

        myLevel++;

        // myLevel is only cleared by Reset, so maxLoop caps the number of waypoints in one
        // rebuild.
        if (myLevel > maxLoop)
            return;

        // Close enough to the destination: dest itself is not appended, and the path ends at the
        // last waypoint.
        if (Vector3.Distance(start, dest) < minDistance)
            return;

        //is there anything in the way
        RaycastHit[] hits = Physics.RaycastAll(start, dest - start, (dest - start).magnitude, mask);

        //if no hit
        if (hits.Length == 0)
        {
            myPoints.Add(dest);
            return;
        }
       

        //we cast all in between to know if we could actually see the target
        List<GameObject> castInBetween = new List<GameObject>();
        for (int i = 0; i < hits.Length; i++)
        {
            castInBetween.Add(hits[i].transform.gameObject);
        }

      
        // The closest obstacle is picked by its transform position, not by where the ray hit it.
        float leastDistance = Mathf.Infinity;
        GameObject closest = null;

        for (int i = 0; i < castInBetween.Count; i++)
        {
            float distance = Vector3.Distance(start, castInBetween[i].transform.position);
            if (distance < leastDistance)
            {
                leastDistance = distance;
                closest = castInBetween[i];
            }
        }

        //could not find the object?
        if (closest == null)
            return;

        // Reaching the target's own collider ends the path at the target's position rather than at
        // dest.
        if (closest == target.gameObject)
        {
            myPoints.Add(target.transform.position);
            return;
        }

        //after getting the closest object, we find a way around it
        Vector3 point = FindPoint(closest, start, dest, margin);

        // Vector3.one from FindPoint means no visible corner. A real corner at exactly zero or one
        // also stops the search.
        if (point == Vector3.zero || point == Vector3.one)
        {
            return;
        }

        myPoints.Add(point);
      
        //next iteration.
        
        //there are some obstacles in the way, lets go up the chain.
        FindPath(myPoints[myPoints.Count - 1], dest, margin, continueWith);
    }

    float GetMinDistToGameObject(Vector3 start, GameObject obj, float margin)
    {
        Bounds bounds = obj.collider.bounds;
        
        Vector3 corner;

        float shortest = Mathf.Infinity;

        //y is not relevant on a top down view
        start.y = 0;

        //center + extents = top right corner
        corner = bounds.extents;
        corner.y = 0;

        // Each corner is pushed diagonally outward by margin. With extents (2,1,1) and margin 1,
        // the corner becomes center + (2.89, 0, 1.45).
        float distance = Vector3.Distance(start, bounds.center + corner + (corner.normalized * margin));
        if (shortest > distance)
        {
            shortest = distance;
        }

        //top left corner
        corner = bounds.extents;
        corner.y = 0;
        corner.x = -corner.x;
        distance = Vector3.Distance(start, bounds.center + corner + (corner.normalized * margin));
        if (shortest > distance)
        {
            shortest = distance;
        }
        
        

        //bot right corner
        corner = bounds.extents;
        corner.y = 0;
        corner.z = -corner.z;

        distance = Vector3.Distance(start, bounds.center + corner + (corner.normalized * margin));
        if (shortest > distance)
        {
            shortest = distance;
        }


        //bot left corner
        corner = bounds.extents;
        corner.y = 0;
        corner.x = -corner.x;
        corner.z = -corner.z;

        distance = Vector3.Distance(start, bounds.center + corner + (corner.normalized * margin));
        if (shortest > distance)
        {
            shortest = distance;
        }

        return shortest;
        
    }

    /// <summary>
    /// The corners keep the height of the bounds center, and the rays are cast from pointOfView.
    /// </summary>
    List<Vector3> GetVisibleCorners(GameObject go, Vector3 pointOfView, float margin)
    {
        List<Vector3> ret = new List<Vector3>();

        Bounds bounds = go.collider.bounds;
        Vector3 corner;

        //center + extents = top right corner
        corner = bounds.extents;
        corner.y = 0;

        ret.Add(bounds.center + corner + (corner.normalized * margin));
        
        //top left corner
        corner = bounds.extents;
        corner.y = 0;
        corner.x = -corner.x;
        ret.Add(bounds.center + corner + (corner.normalized * margin));
    

        //bot right corner
        corner = bounds.extents;
        corner.y = 0;
        corner.z = -corner.z;
        ret.Add(bounds.center + corner + (corner.normalized * margin));
    

        //bot left corner
        corner = bounds.extents;
        corner.y = 0;
        corner.x = -corner.x;
        corner.z = -corner.z;
        ret.Add(bounds.center + corner + (corner.normalized * margin));



        List<Vector3> visableCorners = new List<Vector3>();

        for(int i = 0;i < ret.Count;i++)
        {
            
            //if we know that  something points there...
            if (ret[i] == myPoints[myPoints.Count-1])
                continue;

            
            if (!Physics.Linecast(pointOfView, ret[i], mask))
            {
                visableCorners.Add(ret[i]);
            }
            else
            {
                // Blocked corners show as green lines in the scene view.
                Debug.DrawLine(pointOfView, ret[i], Color.green);
            }
        }

        return visableCorners;
    }

    //returns the next point which has to move towards again
    Vector3 FindPoint(GameObject go, Vector3 start, Vector3 dest, float margin)
    {

        List<Vector3> corners = GetVisibleCorners(go, start, margin);

        if (corners.Count == 0)
        {
            return Vector3.one;
        }
            
        
        float shortDist = Mathf.Infinity;
        float destDist = Mathf.Infinity;

        Vector3 selected = Vector3.zero;
        Vector3 best = Vector3.zero;

        //get the visible corners which are the closest to the start and the dest
        for (int i = 0; i < corners.Count; i++)
        {
            float newDistShort = Vector3.Distance(start, corners[i]);

            if (newDistShort < shortDist)
            {
                shortDist = newDistShort;
                selected = corners[i];
            }
            
            float newDistLong = Vector3.Distance(dest, corners[i]);

            //we have to move around from somewhere
            if (newDistLong < destDist)
            {
                destDist = newDistLong;
                best = corners[i];
            }
        }

        //best points are possible, the closest point to start is not aproppriate
        if (!Physics.Linecast(start, best, mask))
            return best;

        return selected;
        
    }

    Vector3 FindPossiblePoints(Vector3 dest, Vector3 start, GameObject go, List<Vector3> cube)
    {
         


        //get a list of every visable corner
        //get the corner closest to the start one

        List<Vector3> gain = new List<Vector3>();
         
        for(int i = 0;i < cube.Count;i++)
        {
            cube[i] = start;
            Vector3 vec = start;
            Ray ray = new Ray(start, vec);

            if (!go.collider.bounds.IntersectRay(ray))
            {
                gain.Add(cube[i]);
            }
          
        }

        float leastDest = Mathf.Infinity;
        Vector3 newDest = Vector3.zero;

        for(int i = 0; i < gain.Count;i++)
        {
            float distance = Vector3.Distance(dest, gain[i]);
            if (distance < leastDest)
            {
                leastDest = distance;
                newDest = gain[i];
            }
        }
      

        return newDest;
    }
   
    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            if (myUpdatePath.Ready(Timer.deltaTime))
            {
                // Without clearing, points pile up and myLevel would already be past maxLoop.
                Reset();

                if (target.collider != null)
                {
                    // Aim at the collider's bounds center when there is one, so the final ray
                    // meets the target's collider.
                    FindPath(transform.position + offset, target.collider.bounds.center, margin, Vector3.zero);
                }
                else
                {
                    FindPath(transform.position + offset, target.position, margin, Vector3.zero);
                }
            }
        }

        // The current path is drawn every frame as red segments between consecutive points.
        for (int i = 0; i < myPoints.Count - 1; i++)
            Debug.DrawLine(myPoints[i], myPoints[i + 1], Color.red);

       

    }
}
