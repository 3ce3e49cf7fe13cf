/*
 * Names ready poses for crouch, stand and hide with AK47 or ShotGun; None is 0, the default.
 */
using UnityEngine;

public enum READYFIGHT {
	None ,Idle_Crouch_AK47,Idle_Stand_AK47,Hide_Stand_Idle_AK47,Idle_Crouch_ShotGun,
	Idle_Stand_ShotGun,Hide_Stand_Idle_ShotGun
}
