/// <summary>
/// Phase and mode enums for finger gestures; in GestureRecognitionState, Ended and Recognized share
/// the value 4, so they compare equal.
/// </summary>
public enum ContinuousGesturePhase
{
	None = 0,
	Started = 1,
	Updated = 2,
	Ended = 3
}

public enum FingerHoverPhase
{
	None = 0,
	Enter = 1,
	Exit = 2
}

public enum FingerMotionPhase
{
	None = 0,
	Started = 1,
	Updated = 2,
	Ended = 3
}

public enum GestureRecognitionState
{
	Ready = 0,
	Started = 1,
	InProgress = 2,
	Failed = 3,
	Ended = 4,
	Recognized = 4
}

public enum GestureResetMode
{
	Default = 0,
	NextFrame = 1,
	EndOfTouchSequence = 2
}
