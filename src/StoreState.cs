/*
 * Lists five store screens; StoreSetting comes first, so it is the default value 0.
 */
using UnityEngine;

public enum StoreState {
	StoreSetting,StoreMedical ,StoreWeapons,StoreCoins,StoreBuyBullets 
}
