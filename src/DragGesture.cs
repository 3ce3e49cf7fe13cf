/*
 * Continuous gesture that carries drag movement: internal code sets DeltaMove, and TotalMove gives
 * the displacement from StartPosition to the current Position.
 */
using UnityEngine;

public class DragGesture : ContinuousGesture
{
    internal Vector2 LastPos = Vector2.zero;
    internal Vector2 LastDelta = Vector2.zero;

    private Vector2 deltaMove = Vector2.zero;

    public Vector2 DeltaMove
    {
        get { return deltaMove; }
        internal set { deltaMove = value; }
    }

    public Vector2 TotalMove { get { return Position - StartPosition; } }

}
