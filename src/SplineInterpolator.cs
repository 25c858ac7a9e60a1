using System;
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
