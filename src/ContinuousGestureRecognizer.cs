/// <summary>
/// Raises the gesture event when a continuous gesture starts or ends. On failure it raises the
/// event only if the gesture had left Ready, so a gesture that fails before starting stays silent.
/// </summary>
public abstract class ContinuousGestureRecognizer<T> : GestureRecognizer<T>
    where T : ContinuousGesture, new()
{
    protected ContinuousGestureRecognizer()
    {
    }

    protected override void OnStateChanged(Gesture sender)
    {
        base.OnStateChanged(sender);

        T gesture = (T)sender;

        switch (gesture.State)
        {
            case GestureRecognitionState.Started:
                RaiseEvent(gesture);
                break;

            case GestureRecognitionState.Failed:
                if (gesture.PreviousState != GestureRecognitionState.Ready)
                    RaiseEvent(gesture);
                break;

            case GestureRecognitionState.Ended:
                RaiseEvent(gesture);
                break;
        }
    }

    protected override void Reset(T gesture)
    {
        base.Reset(gesture);

    }

}
