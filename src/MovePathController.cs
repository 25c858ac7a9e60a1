/*
 * Moves this object along a spline built from path points and draws that path in the editor. The
 * points come either from the child transforms of targetParentObject, sorted by name, or from the
 * nodes list. Each point gets a time key: durationTime split evenly, the per-segment moveTimes, or
 * distance divided by moveSpeed. Start adds a SplineInterpolator to this object and collects the
 * points once into objectPathLists. It then starts the path at once or polls until the Player is
 * in range. OnDrawGizmos rebuilds a throwaway interpolator from the same settings and samples it
 * into line segments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class NameComparer : System.Collections.IComparer
{
    public virtual int Compare(object trA, object trB)
    {
        Transform tr1= (trA as Transform);
        Transform tr2= (trB as Transform);
        return tr1.gameObject.name.CompareTo(tr2.gameObject.name);
    }
}

[System.Serializable]
public class MovePathController : MonoBehaviour
{
    // public variables
    public bool pathVisible= true;
    public Color pathColor= Color.cyan;

    /// <summary>
    /// When true the path points are targetParentObject's child transforms, with their rotations;
    /// when false they are the plain positions in nodes.
    /// </summary>
    public bool selectObject= false;
    public GameObject targetParentObject;
    public List<Vector3> nodes;
    public int nodeCount= 2;
    /// <summary>
    /// Per-segment durations for the nodes list when usingSpeed is false: entry i is the time from
    /// node i to node i+1, and with autoClose the last entry times the segment back to node 0, so
    /// the list then needs one entry per node, and one fewer otherwise.
    /// </summary>
    public List<float> moveTimes;

    /// <summary>
    /// When true, key times come from segment length divided by moveSpeed, and durationTime and
    /// moveTimes are not used for keys.
    /// </summary>
    public bool usingSpeed= false;      // evaluate speed between nodes or whole time
    public float durationTime= 10.0f;       // whole time
    public float moveSpeed= 20.0f;          // move speed
    /// <summary>
    /// Range in world units for the player check used when autoStart is false; see IsMoveRange.
    /// </summary>
    public float moveDistance= 100.0f;
    public eOrientationMode orientationMode= eOrientationMode.NODE;
    public eWrapMode wrapMode= eWrapMode.ONCE;

    public bool autoStart= true;            // start path on play game
    public bool autoClose= true;            // start node = end node
    public bool hideOnExecute= true;        // hide/show nodes
    
    // private variables
    private SplineInterpolator splineInterp;            // SplineInterpolator Script
    /// <summary>
    /// Path points captured once in Start: Transforms when selectObject is true, Vector3 values
    /// otherwise; the setup methods cast each item to match.
    /// </summary>
    private Array objectPathLists;

    /// <summary>
    /// Span of the path in seconds, used by OnDrawGizmos as its sampling range; Start sets it to
    /// durationTime and the speed-based setups replace it with the summed travel time.
    /// </summary>
    private float moveTime;                 // move time path node
    /// <summary>
    /// Set in Start; until then OnDrawGizmos resets moveTime to durationTime on each draw.
    /// </summary>
    private bool isStart;                   // check move path end
    
    private Transform movePathTransform;    // this object's transform
    private Transform player;               // player AI/object's transform

    /// <summary>
    /// Keeps the polling loop in CheckDistance running; cleared once the path starts.
    /// </summary>
    private bool isCheck;


    /*-----------------------------------------
	desc	: ON DRAW GIZMOS
	-----------------------------------------*/
    public virtual void OnDrawGizmos()
    {
        Array trans;
        if (selectObject)
        {
            trans = GetTransforms();
            // A path from child transforms needs at least two of them before anything is drawn.
            if (trans.length < 2) return;
        } else
            trans = new Array(nodes);

        SplineInterpolator interp = new SplineInterpolator();
        if (selectObject)
            SetupSplineInterpolator(interp, trans);
        else
            SetupSplineInterpolatorNodes(interp, trans);

        interp.StartInterpolation(null, false, wrapMode);

        // Before Start has run, the span is forced to durationTime after setup, so even a
        // speed-based setup is drawn over durationTime seconds; afterwards moveTime keeps whatever
        // the last setup left.
        if (!isStart)
            moveTime = durationTime;

        Vector3 current;
        if (selectObject)
            current = (trans[0] as Transform).localPosition;
        else
            current = (Vector3)trans[0];

        // Draws 100 segments sampled from t = moveTime/100 up to moveTime; with moveTime 10 the
        // samples fall at 0.1, 0.2 and so on up to 10.0.
        for (int i = 1; i <= 100; i++)
        {
            float t = i * moveTime / 100.0f;
            Vector3 next = interp.GetHermiteAtTime(t);
            // Red grows with the sampled step length, so faster stretches of the path draw redder:
            // a 0.25-unit step gives red 0.5.
            float dist = (next - current).magnitude * 2.0f;
            Gizmos.color = new Color(dist, 0, 0, 1);
            Gizmos.DrawLine(current, next);
            current = next;
        }
    }

    /*-----------------------------------------
	desc	: AWAKE
	-----------------------------------------*/
    public virtual void Awake()
    {
        // player stays null when no object carries the Player tag.
        GameObject plobj= GameObject.FindWithTag("Player");
        
        if (plobj != null)
            player = plobj.transform;
        
        // Cached transform used as the reference point in CheckDistance.
        movePathTransform = transform;
    }

    /*-----------------------------------------
	desc	: START
	-----------------------------------------*/
    public virtual void Start()
    {
        // The interpolator sits on this object, so its Update moves this object along the path.
        splineInterp = (SplineInterpolator)gameObject.AddComponent(typeof(SplineInterpolator));

        // Points are collected before DisableTransforms runs, because GetComponentsInChildren
        // skips inactive objects by default and would otherwise find none.
        if (selectObject)
            objectPathLists = GetTransforms();
        else
            objectPathLists = new Array(nodes);

        if (hideOnExecute)
            DisableTransforms();

        moveTime = durationTime;
        // From here on OnDrawGizmos stops forcing moveTime back to durationTime.
        isStart = true;

        // Without autoStart the path waits for the player; the coroutine is started by name so it
        // can be stopped by the same name.
        if(autoStart)
            FollowSpline();
        else
            StartCoroutine("CheckDistance");
    }

    /*-----------------------------------------
	desc	: CHECK DISTANCE PLAYER
	-----------------------------------------*/
    public virtual IEnumerator CheckDistance()
    {
        // Checks five times a second; once the player is in range the path starts and the loop
        // ends after the pending wait.
        isCheck = true;
        while(isCheck == true)
        {
            if (IsMoveRange(movePathTransform.position, player.position, moveDistance))
            {
                FollowSpline();
                isCheck = false;
            }
            yield return new WaitForSeconds(0.2f);
        }
        StopCoroutine("CheckDistance");
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR WITH TIME
	-----------------------------------------*/
    public virtual void SetupSplineInterpolatorWithTime(SplineInterpolator interp, Array trans)
    {
        // Reset clears earlier points and the closed flag, so repeated setups on the same
        // interpolator start fresh.
        interp.Reset();
        float timeParTrans;
        // A closed path has one more segment, from the last point back to the first, so the time
        // is split over count segments instead of count - 1. With 4 points and durationTime 10, a
        // closed path gives keys 0, 2.5, 5 and 7.5 plus a joining key at 10; an open path gives
        // 3.33 s per segment with the last key at 10.
        if(autoClose)
            timeParTrans = (float)(durationTime / trans.length);
        else
            timeParTrans = (float)(durationTime / (trans.length - 1));

        // i is declared outside the loop so that afterwards it equals the point count, which gives
        // the closing key time below.
        int i= 0;
        for (; i < trans.length; i++)
        {
            // NODE keeps each transform's own rotation. TANGENT faces the next point using the
            // transform's up vector. The last point faces the first on a closed path, or keeps its
            // own rotation on an open one.
            if (orientationMode == eOrientationMode.NODE)
            {
                // The easing pair (0, 1) maps the segment's time onto the whole segment, so
                // progress along it is linear in time.
                interp.AddPoint(
                    (trans[i] as Transform).position,
                    (trans[i] as Transform).rotation,
                    timeParTrans * i,
                    new Vector2(0, 1));
            } else if (orientationMode == eOrientationMode.TANGENT)
            {
                Quaternion rot;
                if (i != trans.length - 1)
                {
                    rot = Quaternion.LookRotation((trans[i + 1] as Transform).position - (trans[i] as Transform).position, (trans[i] as Transform).up);
                }
                else if (autoClose)
                {
                   rot = Quaternion.LookRotation((trans[0] as Transform).position - (trans[i] as Transform).position, (trans[i] as Transform).up);
                }
                else
                    rot = (trans[i] as Transform).rotation;
                interp.AddPoint(
                    (trans[i] as Transform).position,
                    rot,
                    timeParTrans * i,
                    new Vector2(0, 1));
            }
        }
        // SetAutoCloseMode appends a copy of the first point at this time, so the spline ends
        // where it began.
        if(autoClose)
            interp.SetAutoCloseMode(timeParTrans * i);
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR WITH SPEED
	-----------------------------------------*/
    public virtual void SetupSplineInterpolatorWithSpeed(SplineInterpolator interp, Array trans)
    {
        interp.Reset();
        // all accumulates travel time, so each point's key is the time to reach it from the first;
        // with moveSpeed 20 and segments of 40 and 60 units the keys are 0, 2 and 5.
        float all= 0;
        for (int i = 0; i < trans.length; i++)
        {
            if (orientationMode == eOrientationMode.NODE)
            {
                interp.AddPoint(
                    (trans[i] as Transform).position,
                    (trans[i] as Transform).rotation,
                    all,
                    new Vector2(0, 1));
            }
            else if (orientationMode == eOrientationMode.TANGENT)
            {
                Quaternion rot;
                if (i != trans.length - 1)
                {
                    rot = Quaternion.LookRotation((trans[i + 1] as Transform).position - (trans[i] as Transform).position, (trans[i] as Transform).up);
                }
                else if (autoClose)
                {
                    rot = Quaternion.LookRotation((trans[0] as Transform).position - (trans[i] as Transform).position, (trans[i] as Transform).up);
                }
                else
                    rot = (trans[i] as Transform).rotation;

                interp.AddPoint(
                    (trans[i] as Transform).position,
                    rot,
                    all,
                    new Vector2(0, 1));
            }
            // Adds the time of the segment leaving point i: for the last point that is the return
            // to the first on a closed path and zero on an open one, so all ends as the full
            // travel time.
            if(selectObject)
                all+= GetMoveTimeWithObject(i, trans);
            else
                all+= GetMoveTime(i, trans);
        }
        // Stored so OnDrawGizmos samples the whole travelled span rather than durationTime.
        moveTime = all;
        if(autoClose)
            interp.SetAutoCloseMode(all);
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR NODES WITH TIME
	-----------------------------------------*/
    public virtual void SetupSplineInterpolatorNodesWithTime(SplineInterpolator interp, Array trans)
    {
        interp.Reset();
        float all= 0;
        for (int i = 0; i < trans.length; i++)
        {
            // Key i is the sum of the moveTimes before it; with moveTimes 2, 3, 4 and three nodes
            // on a closed path the keys are 0, 2 and 5, and the joining key is 9.
            if (i > 0)
                all+= moveTimes[i - 1];
            if (orientationMode == eOrientationMode.NODE)
            {
                // Plain positions carry no rotation, so NODE mode uses identity.
                interp.AddPoint(
                    (Vector3)trans[i],
                    Quaternion.identity,
                    all,
                    new Vector2(0, 1));
            }
            else if (orientationMode == eOrientationMode.TANGENT)
            {
                Quaternion quaternion;
                if (i != trans.length - 1)
                {
                    Vector3 v1 = (Vector3)trans[i];
                    Vector3 v2 = (Vector3)trans[i + 1];
                    // TANGENT faces the next node using world up; the last node faces node 0 on a
                    // closed path, or gets identity on an open one.
                    quaternion = Quaternion.LookRotation(v2 - v1, Vector3.up);
                }
                else if (autoClose)
                {
                    Vector3 v1 = (Vector3)trans[i];
                    Vector3 v2= (Vector3)trans[0];
                    quaternion = Quaternion.LookRotation(v2 - v1, Vector3.up);
                }
                else
                    quaternion= Quaternion.identity;

                interp.AddPoint(
                    (Vector3)trans[i],
                    quaternion,
                    all,
                    new Vector2(0, 1));
            }
        }
        // The closing segment's time is the last moveTimes entry; this method leaves moveTime
        // unchanged.
        if (autoClose)
        {
            all += moveTimes[trans.length - 1];
            interp.SetAutoCloseMode(all);
        }
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR NODES WITH SPEED
	-----------------------------------------*/
    public virtual void SetupSplineInterpolatorNodesWithSpeed(SplineInterpolator interp, Array trans)
    {
        interp.Reset();
        // Same accumulation as SetupSplineInterpolatorWithSpeed, reading Vector3 nodes; it is
        // reached through SetupSplineInterpolatorNodes.
        float all = 0;
        for (int i = 0; i < trans.length; i++)
        {
            if (orientationMode == eOrientationMode.NODE)
            {
                interp.AddPoint(
                    (Vector3)trans[i],
                    Quaternion.identity,
                    all,
                    new Vector2(0, 1));
            }
            else if (orientationMode == eOrientationMode.TANGENT)
            {
                Quaternion quaternion;
                if (i != trans.length - 1)
                {
                    Vector3 v1= (Vector3)trans[i];
                    Vector3 v2= (Vector3)trans[i + 1];
                    quaternion = Quaternion.LookRotation(v2 - v1, Vector3.up);
                }
                else if (autoClose)
                {
                    Vector3 v1= (Vector3)trans[i];
                    Vector3 v2= (Vector3)trans[0];
                    quaternion = Quaternion.LookRotation(v2 - v1, Vector3.up);
                }
                else
                    quaternion = Quaternion.identity;

                interp.AddPoint(
                    (Vector3)trans[i],
                    quaternion,
                    all,
                    new Vector2(0, 1));
            }
            if (selectObject)
                all += GetMoveTimeWithObject(i, trans);
            else
                all += GetMoveTime(i, trans);
        }
        moveTime = all;
        if (autoClose)
            interp.SetAutoCloseMode(all);
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR
	-----------------------------------------*/
    public virtual void SetupSplineInterpolator(SplineInterpolator interp, Array trans)
    {
        // Distance-based keys when usingSpeed is set, otherwise keys spread evenly over
        // durationTime.
        if (usingSpeed)
            SetupSplineInterpolatorWithSpeed(interp, trans);
        else
            SetupSplineInterpolatorWithTime(interp, trans);
    }

    /*-----------------------------------------
	desc	: SETUP SPLINE INTERPOLATOR NODES
	-----------------------------------------*/
    public virtual void SetupSplineInterpolatorNodes(SplineInterpolator interp, Array trans)
    {
        // For the nodes list, usingSpeed picks distance-based keys, otherwise the per-segment
        // moveTimes.
        if (usingSpeed)
            SetupSplineInterpolatorNodesWithSpeed(interp, trans);
        else
            SetupSplineInterpolatorNodesWithTime(interp, trans);
    }

    /*-----------------------------------------
	desc	: GET TIME
	-----------------------------------------*/
    public virtual float GetTime(Vector3 current, Vector3 next)
    {
        float time = (float)0;
        float distance = Vector3.Distance(current, next);

        // Coincident points give zero time; otherwise time is distance over moveSpeed, so 50 units
        // at speed 20 gives 2.5 s.
        if (distance > 0)
            time = distance / moveSpeed;

        return time;
    }

    /*-----------------------------------------
	desc	: GET MOVE TIME
	-----------------------------------------*/
    public virtual float GetMoveTime(int index, Array trans)
    {
        Vector3 cPoint= Vector3.zero;
        Vector3 nPoint= Vector3.zero;

        // A missing or empty list, or an out-of-range index, counts as a segment of zero time.
        if (trans == null || trans.length == 0 || index >= trans.length)
            return 0; // error

        // On a closed path the last index pairs with node 0, timing the segment back to the start.
        if (autoClose)
        {
            if (index == trans.length - 1)
            {
                cPoint = (Vector3)trans[index];
                nPoint = (Vector3)trans[0];
            }
            else
            {
                cPoint = (Vector3)trans[index];
                nPoint = (Vector3)trans[index + 1];
            }
        }
        else
        {
            // On an open path the last node has no outgoing segment; both points stay at zero, so
            // GetTime returns 0.
            if (index < trans.length - 1)
            {
                cPoint = (Vector3)trans[index];
                nPoint = (Vector3)trans[index + 1];
            } // else do nothing
        }
        float timeVal= GetTime(cPoint, nPoint);

        return timeVal;
    }

    /*-----------------------------------------
	desc	: GET MOVE TIME WITH OBJECT
	-----------------------------------------*/
    public virtual float GetMoveTimeWithObject(int index, Array trans)
    {
        // Same as GetMoveTime, but reads world positions from Transforms.
        Vector3 cPoint = Vector3.zero;
        Vector3 nPoint = Vector3.zero;
        
        if (trans == null || trans.length == 0 || index >= trans.length)
            return 0; // error

        if (autoClose)
        {
            if (index == trans.length - 1)
            {
                cPoint = (trans[index] as Transform).position;
                nPoint = (trans[0] as Transform).position;
            }
            else
            {
                cPoint = (trans[index] as Transform).position;
                nPoint = (trans[index + 1] as Transform).position;
            }
        }
        else
        {
            if (index < trans.length - 1)
            {
                cPoint = (trans[index] as Transform).position;
                nPoint = (trans[index + 1] as Transform).position;
            }
        }
        float timeVal = GetTime(cPoint, nPoint);

        return timeVal;
    }

    /*-----------------------------------------
	desc	: GET TRANSFORMS
	-----------------------------------------*/
    public virtual Array GetTransforms()
    {
        // Without a parent the result is empty, and the callers then draw or start nothing.
        Array lists= new Array();
        if (targetParentObject != null)
        {
            ArrayList children= new ArrayList();

            // GetComponentsInChildren returns the parent's own Transform and those of all active
            // descendants, not only direct children, so the parent is skipped below.
            foreach (Transform trans in targetParentObject.GetComponentsInChildren(typeof(Transform)))
            {
                // except target parent object's transform
                if(trans != targetParentObject.transform)
                    children.Add(trans);
            }
            // Sorting by name makes the names of the point objects set their order along the path.
            children.Sort(new NameComparer());
            lists = new Array(children);
        }
        return lists;
    }

    /*-----------------------------------------
	desc	: DISABLE SELECTED OBJECT'S TRANSFORM
	-----------------------------------------*/
    public virtual void DisableTransforms()
    {
        // Deactivates the parent and every descendant; the points were already captured in Start.
        if (targetParentObject != null)
            targetParentObject.SetActiveRecursively(false);
    }

    /*-----------------------------------------
	desc	: MOVE ALONG WITH SPLINE
	-----------------------------------------*/
    public virtual void FollowSpline()
    {
        // With no points nothing starts; otherwise the same setup the gizmo uses is built on this
        // object's interpolator.
        if (objectPathLists.length > 0)
        {
            if (selectObject)
                SetupSplineInterpolator(splineInterp, objectPathLists);
            else
                SetupSplineInterpolatorNodes(splineInterp, objectPathLists);

            // Rotations are on here, so the object also turns with the interpolated node
            // rotations.
            splineInterp.StartInterpolation(null, true, wrapMode);
        }
    }

    /*-----------------------------------------
	desc	: CHECK DISTANCE OBJECT
	-----------------------------------------*/
    public virtual bool IsMoveRange(Vector3 startPosition, Vector3 targetPosition, float distance)
    {
        // set target distance & set opponent AI forward checking
        float betweenTwoValue = Vector3.Distance(startPosition, targetPosition);
        // In range only if the target is not further along +z and is within distance. With this
        // object at z 50 and the player at z -30, 80 units away, a distance of 100 gives true; a
        // player at z 60 gives false whatever the distance.
        bool checkZ = (targetPosition.z > startPosition.z) ? true : false;

        return (checkZ || betweenTwoValue > distance) ? false : true;
    }
}
