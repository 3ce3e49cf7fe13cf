/*
 * Abstract input source: subclasses give how many fingers they track and, for each finger index,
 * whether it is down and where it is.
 */
using UnityEngine;

public abstract class FGInputProvider : MonoBehaviour
{
    public abstract int MaxSimultaneousFingers { get; }
	
    public abstract void GetInputState(int fingerIndex, out bool down, out Vector2 position);
}
