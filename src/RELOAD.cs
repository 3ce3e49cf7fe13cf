/*
 * Names reload poses for run, stand and crouch per weapon; None is 0, the default.
 */
using UnityEngine;

public enum RELOAD {
	None, Run_Reload_AK47,Stand_Reload_AK47,Crouch_Reload_AK47,Run_Reload_ShotGun,
	Stand_Reload_ShotGun,Crouch_Reload_ShotGun
}
