/// <summary>
/// Game-wide enums: a cross-fire flag, per-state action variants for gangsters split by posture and
/// AK47 or shotgun, gun slots, game modes, screen states, gangster states and purchasable items.
/// </summary>
public enum CrossFireState
{
	NO_CrossFire = 0,
	CrossFire = 1
}

public enum DIE
{
	None = 0,
	Die_Crouch_AK47 = 1,
	Die_Crouch_ShotGun = 2,
	Die_FrontDown = 3,
	Die_BackDown = 4,
	Die_LeftDown = 5,
	Die_RightDown = 6
}

public enum FIGHTING
{
	None = 0,
	Hide_Stand_Walk_AK47 = 1,
	Hide_Stand_Walk_ShotGun = 2,
	Walk_ShootFront_AK47 = 3,
	Run_ShootFront_AK47 = 4,
	RUN_AK47 = 5,
	Stand_ShootFront_AK47 = 6,
	Crouch_ShootFront_AK47 = 7,
	Walk_ShootFront_ShotGun = 8,
	Run_ShootFront_ShotGun = 9,
	RUN_ShotGun = 10,
	Stand_ShootFront_ShotGun = 11,
	Crouch_ShootFront_ShotGun = 12,
	Walk_ShootUp_Ak47 = 13,
	Run_ShootUp_AK47 = 14,
	RUN_AK472 = 15,
	Stand_ShootUp_AK47 = 16,
	Crouch_ShootUp_Ak47 = 17,
	Walk_ShootUp_ShotGun = 18,
	Run_ShootUp_ShotGun = 19,
	RUN_ShotGun2 = 20,
	Stand_ShootUp_ShotGun = 21,
	Crouch_ShootUp_ShotGun = 22
}

public enum FINDINGPLAYER
{
	None = 0,
	Hide_Stand_Walk_AK47 = 1,
	RUN_AK47 = 2,
	Hide_Stand_Walk_ShotGun = 3,
	RUN_ShotGun = 4
}

/// <summary>
/// Values double as slot indices into GameData's per-gun arrays. Store shows two slots per weapons
/// page, so page 3 holds DESERTEAGLE (6) and BOMB (7), and it compares indices against these two
/// values to treat the pistol and bomb differently.
/// </summary>
public enum GUNS
{
	AWP = 0,
	AWPNEW1 = 1,
	Scout = 2,
	AWPNEW2 = 3,
	SG550 = 4,
	G3SG = 5,
	DESERTEAGLE = 6,
	BOMB = 7,
	NULL = 8
}

/// <summary>
/// Store's mode button toggles between these two values, and the custom-only settings objects are
/// shown only for Custom.
/// </summary>
public enum GameMode
{
	Level = 0,
	Custom = 1
}

/// <summary>
/// Store remembers which of these it was opened from, returns to it on Back, and reacts to Escape
/// only while the state is GAMESTORE.
/// </summary>
public enum GameState
{
	GAMEPLAY = 0,
	GAMEMENU = 1,
	GAMESWITCHWEAPONS = 2,
	GAMEBUY = 3,
	GAMEABOUT = 4,
	GAMESETTING = 5,
	GAMESHOP = 6,
	GAMESTORE = 7,
	GAMESHOWMSG = 8,
	GAMEDLG = 9,
	GAMENO = 10
}

/// <summary>
/// Listed in the order Idle, ReadyFight, Hide, Fighting, FindingPlayer, Reload, Die; None comes
/// last with value 7 rather than first with 0.
/// </summary>
public enum GangsterStateS
{
	Idle = 0,
	ReadyFight = 1,
	Hide = 2,
	Fighting = 3,
	FindingPlayer = 4,
	Reload = 5,
	Die = 6,
	None = 7
}

public enum GunType
{
	AK47 = 0,
	ShotGun = 1
}

public enum HIDE
{
	None = 0,
	Hide_Stand_Walk_AK47 = 1,
	RUN_AK47 = 2,
	Hide_Stand_Walk_ShotGun = 3,
	RUN_ShotGun = 4
}

public enum IDLE
{
	None = 0,
	Walk_Free = 1,
	Idle_Stand1 = 2,
	Idle_Stand2_ShotGun = 3,
	RUN_ShotGun = 4,
	Walk_Free2 = 5,
	Idle_Stand12 = 6,
	Walk_Free_AK47 = 7,
	RUN_AK47 = 8
}

public enum PAYITEM
{
	scene1 = 0,
	scene2 = 1,
	coins1w = 2,
	coins18w = 3,
	coins3w = 4,
	coins4w = 5,
	fireawp = 6,
	glodawp = 7,
	defence = 8,
	allguns = 9,
	allscenes = 10,
	coins7w = 11
}
