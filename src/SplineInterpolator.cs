using System;
using System.Collections.Generic;
using UnityEngine;

public enum eWrapMode {ONCE, LOOP, PINGPONG}
public enum eOrientationMode {NODE, TANGENT}

[Serializable]
public class SplineNode
{
    public Vector3 point;
    public Quaternion rot;
    public float time;
    public Vector2 easeIO;

    public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
    {
        point = p;
        rot = q;
        time = t;
        easeIO = io;
    }

    // copy constructor
    public SplineNode(SplineNode o)
    {
        // Every field is a struct, so the copy shares no state with o.
        point = o.point;
        rot = o.rot;
        time = o.time;
        easeIO = o.easeIO;
    }
}

public delegate void OnEndCallback();

/// <summary>
/// Moves its object along a Hermite spline through the added nodes, once, looping or back and
/// forth, from StartInterpolation on. Each node has a time; between two nodes the curve follows
/// the tangents of their neighbours (with autoClose, the path wraps back to the first node).
/// </summary>
[Serializable]
public class SplineInterpolator : MonoBehaviour
{
    private List<SplineNode> mNodes = new List<SplineNode>();
    private bool mAutoClose = false;
    private bool mRotations = false;
    private bool mRunning = false;
    private eWrapMode mWrapMode = eWrapMode.ONCE;
    private float mCurrentTime = 0;
    private OnEndCallback mOnEndCallback;

    public virtual void Reset()
    {
        mNodes.Clear();
        mAutoClose = false;
        mRunning = false;
        mCurrentTime = 0;
    }

    public virtual void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        mNodes.Add(new SplineNode(pos, quat, timeInSeconds, easeInOut));
    }

    /// <summary>The path closes back to the first node, reached at joiningPointTime.</summary>
    public virtual void SetAutoCloseMode(float joiningPointTime)
    {
        if (mNodes.Count == 0)
            return;

        SplineNode first = new SplineNode(mNodes[0]);
        first.time = joiningPointTime;
        mNodes.Add(first);
        mAutoClose = true;
    }

    public virtual void StartInterpolation(OnEndCallback endCallback, bool bRotations, eWrapMode mode)
    {
        mOnEndCallback = endCallback;
        mRotations = bRotations;
        mWrapMode = mode;
        mRunning = mNodes.Count >= 2;
        mCurrentTime = mNodes.Count > 0 ? mNodes[0].time : 0;
    }

    public virtual void Update()
    {
        if (!mRunning)
            return;

        mCurrentTime += Time.deltaTime;
        float start = mNodes[0].time;
        float end = mNodes[mNodes.Count - 1].time;
        float duration = end - start;
        float t = mCurrentTime;

        if (mWrapMode == eWrapMode.ONCE || duration <= 0)
        {
            if (t >= end)
            {
                t = end;
                mRunning = false;
            }
        }
        else if (mWrapMode == eWrapMode.LOOP)
        {
            t = start + (t - start) % duration;
        }
        else
        {
            float phase = (t - start) % (2 * duration);
            t = start + (phase <= duration ? phase : 2 * duration - phase);
        }

        transform.position = GetHermiteAtTime(t);
        if (mRotations)
            transform.rotation = GetRotationAtTime(t);

        if (!mRunning && mOnEndCallback != null)
            mOnEndCallback();
    }

    /// <summary>Index of the node that starts the segment holding time t.</summary>
    private int GetSegment(float t)
    {
        int i = 0;
        while (i < mNodes.Count - 2 && t >= mNodes[i + 1].time)
            i++;
        return i;
    }

    /// <summary>The neighbour of node idx, wrapping around a closed path (whose last node repeats the first).</summary>
    private SplineNode GetNode(int idx)
    {
        int count = mNodes.Count;
        if (mAutoClose && count > 2)
        {
            if (idx < 0) return mNodes[count - 2];
            if (idx >= count) return mNodes[1];
        }
        return mNodes[Math.Max(0, Math.Min(idx, count - 1))];
    }

    private float GetSegmentParam(int i, float t)
    {
        SplineNode a = mNodes[i];
        SplineNode b = mNodes[i + 1];
        float span = b.time - a.time;
        float u = span > 0 ? Mathf.Clamp((t - a.time) / span, 0, 1) : 0;
        // easeIO gives the part of the segment that the time maps onto; (0, 1) is the whole segment.
        return Mathf.Lerp(a.easeIO.x, a.easeIO.y, u);
    }

    public virtual Vector3 GetHermiteAtTime(float timeParam)
    {
        if (mNodes.Count == 0)
            return Vector3.zero;
        if (mNodes.Count == 1)
            return mNodes[0].point;

        int i = GetSegment(timeParam);
        float u = GetSegmentParam(i, timeParam);
        Vector3 p0 = GetNode(i - 1).point;
        Vector3 p1 = mNodes[i].point;
        Vector3 p2 = mNodes[i + 1].point;
        Vector3 p3 = GetNode(i + 2).point;
        Vector3 t1 = (p2 - p0) * 0.5f;
        Vector3 t2 = (p3 - p1) * 0.5f;

        float u2 = u * u;
        float u3 = u2 * u;
        return p1 * (2 * u3 - 3 * u2 + 1) + t1 * (u3 - 2 * u2 + u) + p2 * (-2 * u3 + 3 * u2) + t2 * (u3 - u2);
    }

    private Quaternion GetRotationAtTime(float timeParam)
    {
        int i = GetSegment(timeParam);
        return Quaternion.Slerp(mNodes[i].rot, mNodes[i + 1].rot, GetSegmentParam(i, timeParam));
    }
}
