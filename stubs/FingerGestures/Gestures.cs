// Stand-in for the base parts of the FingerGestures library that the game's gesture files extend: gestures,
// recognizers, fingers, the event detector, point-cloud templates and the samples' UI. Not the library; see
// README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
	GestureRecognitionState state = GestureRecognitionState.Ready;

	/// <summary>The recognizer told of each change of state.</summary>
	public GestureRecognizer Recognizer;
	public Vector2 Position;
	public Vector2 StartPosition;
	public GestureRecognitionState PreviousState { get; private set; }

	public GestureRecognitionState State
	{
		get { return state; }
		set
		{
			PreviousState = state;
			state = value;
			if (Recognizer != null) Recognizer.StateChanged(this);
		}
	}
}

public class ContinuousGesture : Gesture
{
}

public abstract class GestureRecognizer : MonoBehaviour
{
	internal abstract void StateChanged(Gesture gesture);
}

public abstract class GestureRecognizer<T> : GestureRecognizer where T : Gesture, new()
{
	/// <summary>The listeners that RaiseEvent hands a gesture to.</summary>
	public event Action<T> OnGesture;

	internal override void StateChanged(Gesture gesture) { OnStateChanged(gesture); }

	protected virtual void OnStateChanged(Gesture sender) { }

	protected void RaiseEvent(T gesture)
	{
		if (OnGesture != null) OnGesture(gesture);
	}

	/// <summary>Puts the gesture back to Ready, telling no one.</summary>
	protected virtual void Reset(T gesture)
	{
		gesture.Recognizer = null;
		gesture.State = GestureRecognitionState.Ready;
		gesture.Recognizer = this;
	}
}

public class FingerGestures
{
	public class Finger
	{
		public Vector2 Position;
	}
}

public class FingerEventDetector : MonoBehaviour
{
}

public class PointCloudGestureTemplate
{
	public List<Vector2> Points = new List<Vector2>();
	public int PointCount { get { return Points.Count; } }
	public Vector2 GetPosition(int index) { return Points[index]; }
}

public class SampleUI : MonoBehaviour
{
	public string helpText = string.Empty;
}
