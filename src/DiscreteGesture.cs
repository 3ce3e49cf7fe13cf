/// <summary>
/// Marker subclass of Gesture with no members; discrete recognizers restrict their gesture type to
/// it.
/// </summary>
public class DiscreteGesture : Gesture
{
}
