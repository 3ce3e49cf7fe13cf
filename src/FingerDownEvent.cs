/*
 * Finger-down event type that reuses all FingerEventB data and adds nothing.
 */
using UnityEngine;

public class FingerDownEvent : FingerEventB
{

}
