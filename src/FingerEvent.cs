using UnityEngine;

/// <summary>
/// The view rotation gathered from finger drags; GameSniper.switchWeapon resets both to 0.
/// </summary>
public class FingerEvent
{
	public static float xRotateValue = 0f;
	public static float yRotateValue = 0f;
}
