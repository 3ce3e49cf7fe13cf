/*
 * Holds the data of one finger event: the detector that raised it, the finger, the selected
 * object, the raycast hit and a name. Each has a public getter and an internal setter.
 */
using UnityEngine;

public class FingerEventB
{
    #region Fields

    private FingerEventDetector detector = null;
    private FingerGestures.Finger finger = null;
    private GameObject selection = null;
    private RaycastHit hit = new RaycastHit();
	private string name = string.Empty;
#endregion

    #region Properties

    public FingerEventDetector Detector
    {
        get { return detector; }
        internal set { detector = value; }
    }

    public FingerGestures.Finger Finger
    {
        get { return finger; }
        internal set { finger = value; }
    }

    public RaycastHit Hit
    {
        get { return hit; }
        internal set { hit = value; }
    }

    public string Name
    {
        get { return name; }
        internal set { name = value; }
    }

    /// <summary>
    /// Reading this needs finger to be set first. Setting it always throws NotSupportedException,
    /// and the message names the runtime type.
    /// </summary>
    public virtual Vector2 Position
    {
        get { return finger.Position; }
        internal set { throw new System.NotSupportedException("Setting position is not supported on " + GetType()); }
    }

    public GameObject Selection
    {
        get { return selection; }
        internal set { selection = value; }
    }

    #endregion

}
