/// <summary>
/// Raises the gesture event once, only when a discrete gesture reaches Ended, after the base class
/// has handled the state change.
/// </summary>
public abstract class DiscreteGestureRecognizer<T> : GestureRecognizer<T>
    where T : DiscreteGesture, new()
{
    protected DiscreteGestureRecognizer()
    {
    }

    protected override void OnStateChanged(Gesture sender)
    {
        base.OnStateChanged(sender);

        T gesture = (T)sender;

        if (gesture.State == GestureRecognitionState.Ended)
            RaiseEvent(gesture);
    }
}
