/*
 * Runs one enemy gangster as a timed state machine. Update, during gameplay, calls DoPlay at most
 * every 0.2 s to pick a random animation sub-state for the current gState, then DoNavMeshAgent to
 * steer the NavMeshAgent for that sub-state, then DoAI to raise states once GameSniper reports
 * crossfire. Static counters and point arrays are shared by every instance and cap how many
 * gangsters fight at once. ApplyDamage and Killed handle hits, coins and wave progress. ShootGun
 * fires at the player after a line check and counts the clip down into Reload. Start must run
 * first, since it picks the gun and scales stats by level.
 */
using UnityEngine;


public class GangsterS : MonoBehaviour
{
	private float attackforce = 5f;	//造成伤害数值
	private bool bShootPlayer = true;	//是否打玩家
	/// <summary>
	/// Counted down by one per shot in ShootGun; at zero or below the gangster enters Reload, and
	/// ReloadComplete refills it to the gun's size.
	/// </summary>
	private float bulletsPerClip = 20F;	//每个弹匣子弹数量
	public GameObject fireEffect;	//射击效果
	public Transform ak47ShootPos;	//ak47射击位置
	public Transform shotGunShootPos;	//shotgun射击位置
	public GangsterStateS gState = GangsterStateS.None;	//幫派的狀態
	public IDLE gIdle = IDLE.None;//闲逛动画状态
	public READYFIGHT gReadyFight = READYFIGHT.None; //准备战斗动画
	public FIGHTING gFighting = FIGHTING.None;	//战斗动画状态
	public HIDE gHide = HIDE.None;//隐藏动画状态
	public FINDINGPLAYER gFindingPlayer = FINDINGPLAYER.None;		//寻找玩家动画状态
	public GameObject ak47Obj;	//ak47obj
	public GameObject shotGunObj;	//shotgunobj
	public GameObject bfObj;

	private float beginShootTime;	//開始射擊時間
	private float defense = 1f;	//防守力
	private float gBlood = 100f;	//幫派的血
	private CharacterController cc;
	private float DoNavTime;	//DoNavMeshAgent更新時間
	/// <summary>
	/// Time.time of the last DoPlay call, used by Update to run DoPlay at most once per 0.2 s.
	/// </summary>
	private float DoPlayTime;	//DoPlay更新時間
	private ParticleSystem fireEffectParticleSystem;	//射击效果粒子
	/// <summary>
	/// Static, so it is shared by every gangster; Start fills it only while it is null, using a tag
	/// built from the current map.
	/// </summary>
	public static GameObject[] gangsterPoints; //闲逛移动点
	private DIE gDie = DIE.None;//死亡动画
	private RELOAD gReload = RELOAD.None; //换子弹动画
	/// <summary>
	/// Shared count of gangsters holding a fight slot. Fighting, Reload and FindingPlayer all hold
	/// a slot, and Killed releases it for any of the three. DoAI grants new slots only while this
	/// is below fightingGCount.
	/// </summary>
	private static int hasFightingGCount = 0; //战斗stateAI人数
	/// <summary>
	/// Shared count that Killed decrements for a dying ReadyFight gangster and ResetGangster
	/// zeroes.
	/// </summary>
	private static int hasReadyFightGCount = 0; //准备战斗stateai人数
	public static GameObject[] hidePoints; //隐藏移动点
	private Transform hideTarget;	//隐藏目标
	private float intervalShootingTime;	//射击间隔时间
	private GunType gunType = GunType.ShotGun; //随机拾取枪
	private NavMeshAgent man;	//寻路
	private Transform moveTarget;	//移动目标
	/// <summary>
	/// Length in seconds of the current timed sub-state, measured from starTime; each timed branch
	/// redraws it.
	/// </summary>
	private float TIMELONG = 10.5f; //动画状态播放时间
	private static GameObject playerObj;	//玩家obj
	public static int fightingGCount = 1; //战斗AI最大数
	/// <summary>
	/// Chance that DoPlay picks a moving fight sub-state. It is static, so each gangster's Start
	/// overwrites the value that all instances then read.
	/// </summary>
	private static float moveFight = 0.3f; //移动战斗
	private static float moveToMoveFight = 0.15f; //移动-非移动战斗
	private int rewardCoins; //奖励金币
	private float shootTimeInterval = 10f;	//射击间隔时间
	private static int readyFightGCount = 2; //准备战斗AI最大数
	private Transform shootPos;	//射击位置
	/// <summary>
	/// Start of the current timed sub-state; 0 means no timer is running, and the next timed branch
	/// starts one.
	/// </summary>
	private float starTime;	//计时器
	private static Transform towardPlayer;		//朝向玩家
	/// <summary>
	/// Chance that a fired shot damages the player; Start redraws it per gangster between 0.45 and
	/// a level-based cap.
	/// </summary>
	private float hitPlayRandom = 0.5f;			//射击玩家几率
	/// <summary>
	/// Entry point for a hit. It switches the global crossfire state on, so every gangster's DoAI
	/// starts escalating, then may pull this gangster into the fight before Killed applies the
	/// damage. A dead gangster ignores further hits.
	/// </summary>
	public void ApplyDamage(bool bHitHead)
	{
		if (gState != GangsterStateS.Die)
		{
			if (GameSniper.crossFireState == CrossFireState.NO_CrossFire)
			{
				GameSniper.crossFireState = CrossFireState.CrossFire;
			}
			// A coin flip with Random.value above 0.5. This path does not check fightingGCount, so
			// the shared count can go above the cap. Example: a hiding gangster hit with a roll of
			// 0.7 becomes Fighting and takes a slot even if all slots are full.
			if (gState != GangsterStateS.Fighting && Random.value > 0.5f)
			{
				// A gangster already counted as a fighter (reloading or searching) takes no new slot.
				if (gState != GangsterStateS.Reload && gState != GangsterStateS.FindingPlayer)
				{
					hasFightingGCount++;
				}
				gState = GangsterStateS.Fighting;
			}
			Killed(bHitHead);
		}
	}

	private void BfTexture()
	{
	}

	/// <summary>
	/// Horizontal distance with both heights flattened to 0. The vectors are structs passed by
	/// value, so the caller's values are not changed. Example: (0,5,0) and (3,0,4) give 5, not
	/// about 7.07.
	/// </summary>
	private float Distance2Pos(Vector3 pos1, Vector3 pos2)
	{
		pos1.y = (pos2.y = 0f);
		return Vector3.Distance(pos1, pos2);
	}

	/// <summary>
	/// Does nothing until crossfire has started. It runs after DoNavMeshAgent in Update, so any
	/// state it sets drives movement from the next frame on.
	/// </summary>
	private void DoAI()
	{
		if (GameSniper.crossFireState == CrossFireState.CrossFire)
		{
			// fightingGCount is a static cap shared by all gangsters. Once the cap is reached,
			// gangsters that are still in None or Idle state are sent to hide instead.
			if (hasFightingGCount < fightingGCount)
			{
				// ReadyFight gangsters, which are waiting at a hide point, may also take a free
				// slot, but they are not sent to hide again when the slots are full.
				if (gState == GangsterStateS.None || gState == GangsterStateS.Idle || gState == GangsterStateS.ReadyFight)
				{
					gState = GangsterStateS.Fighting;
					hasFightingGCount++;
				}
			}
			else if (gState == GangsterStateS.None || gState == GangsterStateS.Idle)
			{
				gState = GangsterStateS.Hide;
			}
		}
	}

	/// <summary>
	/// Sends the gangster to one random hide point, keeps that point until it is reached, and then
	/// waits there in ReadyFight once he faces the player. hidePoints must not be empty, or the
	/// index throws.
	/// </summary>
	private void DoHide()
	{
		if (hideTarget == null)
		{
			hideTarget = hidePoints[Random.Range(0, hidePoints.Length)].transform;
		}
		man.SetDestination(hideTarget.position);
		// This is a full 3D distance, unlike the flattened Distance2Pos. TowardPlayer2 turns him a
		// step each frame and returns false only once the yaw change for that frame is 0.1 degrees
		// or less.
		if (Vector3.Distance(base.transform.position, man.destination) < 1f && !TowardPlayer2())
		{
			gState = GangsterStateS.ReadyFight;
		}
	}

	/// <summary>
	/// Runs every frame. It first makes sure a move target exists, then dispatches by state. None,
	/// Reload and Die have no case, so those states issue no agent commands here.
	/// </summary>
	private void DoNavMeshAgent()
	{
		if (moveTarget == null)
		{
			GameObject point;
			// An even chance of patrolling to a wander point or to a hide point. Both arrays must
			// be non-empty for the index to work.
			if (Random.value > 0.5f)
			{
				point = gangsterPoints[Random.Range(0, gangsterPoints.Length)];
			}
			else
			{
				point = hidePoints[Random.Range(0, hidePoints.Length)];
			}
			// A point that compares equal to null, such as a destroyed object, leaves moveTarget
			// null, so the pick is retried on the next frame.
			if (point != null)
			{
				moveTarget = point.transform;
			}
		}
		switch (gState)
		{
			case GangsterStateS.Idle:
				DoNavMeshAgentIdle();
				break;
			case GangsterStateS.ReadyFight:
				DoNavMeshAgentReadyFight();
				break;
			case GangsterStateS.Hide:
				DoHide();
				break;
			case GangsterStateS.Fighting:
				DoNavMeshAgentFighting();
				break;
			case GangsterStateS.FindingPlayer:
				DoNavMeshAgentFindingPlayer();
				break;
		}
	}

	/// <summary>
	/// Drives the current fight sub-state. Moving sub-states walk at 1.8 or run at 3.5 toward
	/// moveTarget until within 1 m, then switch to a standing or crouching sub-state of the same
	/// group. Standing and crouching sub-states hold still on a timer and then clear gFighting, so
	/// DoPlay draws a new one. The final check decides whether to fire this frame.
	/// </summary>
	private void DoNavMeshAgentFighting()
	{
		switch (gFighting)
		{
			case FIGHTING.Walk_ShootFront_AK47:
			case FIGHTING.Run_ShootFront_AK47:
			case FIGHTING.RUN_AK47:
				// moveTarget was set by DoNavMeshAgent earlier in the same frame, so it is
				// non-null here unless the chosen point was null.
				man.SetDestination(moveTarget.position);
				if (gFighting != FIGHTING.Walk_ShootFront_AK47)
				{
					man.speed = 3.5f;
				}
				else
				{
					man.speed = 1.8f;
				}
				if (Distance2Pos(base.transform.position, man.destination) < 1f)
				{
					// Random.Range with ints excludes the upper bound, so this picks 6 or 7:
					// on arrival the gangster stands or crouches to shoot with the same gun
					// (Stand_ShootFront_AK47 or Crouch_ShootFront_AK47).
					gFighting = (FIGHTING)Random.Range(6, 8);
					moveTarget = null;
					starTime = Time.time;
					// starTime is set here, so the stationary branch on the next frame keeps this
					// 5.1 to 10.1 s window and does not draw its own 5.5 to 10.5 s one.
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
			case FIGHTING.Stand_ShootFront_AK47:
			case FIGHTING.Crouch_ShootFront_AK47:
			case FIGHTING.Stand_ShootFront_ShotGun:
			case FIGHTING.Crouch_ShootFront_ShotGun:
			case FIGHTING.Stand_ShootUp_AK47:
			case FIGHTING.Crouch_ShootUp_Ak47:
			case FIGHTING.Stand_ShootUp_ShotGun:
			case FIGHTING.Crouch_ShootUp_ShotGun:
				man.Stop();
				if (starTime == 0f)
				{
					starTime = Time.time;
					TIMELONG = Random.Range(5.5f, 10.5f);
				}
				// Example: with starTime 10 and TIMELONG 7.3, the sub-state ends at Time.time 17.3
				// and starTime goes back to 0 for the next timer.
				if (Time.time - starTime >= TIMELONG)
				{
					gFighting = FIGHTING.None;
					starTime = 0f;
				}
				setGunProperty();
				break;
			case FIGHTING.Walk_ShootFront_ShotGun:
			case FIGHTING.Run_ShootFront_ShotGun:
			case FIGHTING.RUN_ShotGun:
				man.SetDestination(moveTarget.position);
				if (gFighting != FIGHTING.Walk_ShootFront_ShotGun)
				{
					man.speed = 3.5f;
				}
				else
				{
					man.speed = 1.8f;
				}
				if (Distance2Pos(base.transform.position, man.destination) < 1f)
				{
					// Picks 11 or 12 (Stand_ShootFront_ShotGun or Crouch_ShootFront_ShotGun).
					gFighting = (FIGHTING)Random.Range(11, 13);
					moveTarget = null;
					starTime = Time.time;
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
			case FIGHTING.Walk_ShootUp_Ak47:
			case FIGHTING.Run_ShootUp_AK47:
			case FIGHTING.RUN_AK472:
				man.SetDestination(moveTarget.position);
				if (gFighting != FIGHTING.Walk_ShootUp_Ak47)
				{
					man.speed = 3.5f;
				}
				else
				{
					man.speed = 1.8f;
				}
				if (Distance2Pos(base.transform.position, man.destination) < 1f)
				{
					// Picks 16 or 17 (Stand_ShootUp_AK47 or Crouch_ShootUp_Ak47).
					gFighting = (FIGHTING)Random.Range(16, 18);
					moveTarget = null;
					starTime = Time.time;
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
			case FIGHTING.Walk_ShootUp_ShotGun:
			case FIGHTING.Run_ShootUp_ShotGun:
			case FIGHTING.RUN_ShotGun2:
				man.SetDestination(moveTarget.position);
				if (gFighting != FIGHTING.Walk_ShootUp_ShotGun)
				{
					man.speed = 3.5f;
				}
				else
				{
					man.speed = 1.8f;
				}
				if (Distance2Pos(base.transform.position, man.destination) < 1f)
				{
					// Picks 21 or 22 (Stand_ShootUp_ShotGun or Crouch_ShootUp_ShotGun).
					gFighting = (FIGHTING)Random.Range(21, 23);
					moveTarget = null;
					starTime = Time.time;
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
		}
		// The four RUN_ sub-states never fire. Every other sub-state fires only when TowardPlayer
		// returns false, meaning he is facing the player or an 0.8 s window allows a shot while he
		// is still turning.
		if (gFighting != FIGHTING.RUN_ShotGun2 && gFighting != FIGHTING.RUN_AK472 && gFighting != FIGHTING.RUN_ShotGun && gFighting != FIGHTING.RUN_AK47 && !TowardPlayer())
		{
			ShootGun();
		}
	}

	/// <summary>
	/// A gangster reaches this state only through FindPlayer, when the line to the player is
	/// blocked. He roams between points for 3 to 5 s at a time until a clear line is found, then
	/// returns to Fighting in a standing or crouching sub-state. He keeps the fight slot he already
	/// holds, so the shared count is unchanged.
	/// </summary>
	private void DoNavMeshAgentFindingPlayer()
	{
		if (playerObj == null)
		{
			playerObj = GameObject.Find("_Player");
		}
		if (starTime == 0f)
		{
			starTime = Time.time;
			TIMELONG = Random.Range(3f, 5f);
		}
		// When the time runs out, clearing moveTarget makes DoNavMeshAgent pick a fresh point on
		// the next frame. This timer is independent of arrival.
		if (Time.time - starTime >= TIMELONG)
		{
			moveTarget = null;
			starTime = 0f;
		}
		switch (gFindingPlayer)
		{
			case FINDINGPLAYER.Hide_Stand_Walk_AK47:
			case FINDINGPLAYER.RUN_AK47:
				if (moveTarget != null)
				{
					man.SetDestination(moveTarget.position);
				}
				if (gFighting == FIGHTING.Walk_ShootFront_AK47)
				{
					man.speed = 1.8f;
				}
				else
				{
					man.speed = 3.5f;
				}
				// FindPlayer also returns true while Player.bHide is set, so a hidden player ends
				// the search.
				if (FindPlayer())
				{
					gState = GangsterStateS.Fighting;
					gFighting = (FIGHTING)Random.Range(6, 8);
					moveTarget = null;
					starTime = Time.time;
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
			case FINDINGPLAYER.Hide_Stand_Walk_ShotGun:
			case FINDINGPLAYER.RUN_ShotGun:
				if (moveTarget != null)
				{
					man.SetDestination(moveTarget.position);
				}
				if (gFighting == FIGHTING.Walk_ShootFront_ShotGun)
				{
					man.speed = 1.8f;
				}
				else
				{
					man.speed = 3.5f;
				}
				if (FindPlayer())
				{
					gState = GangsterStateS.Fighting;
					gFighting = (FIGHTING)Random.Range(11, 13);
					moveTarget = null;
					starTime = Time.time;
					TIMELONG = Random.Range(5.1f, 10.1f);
				}
				setGunProperty();
				break;
		}
	}

	/// <summary>
	/// The walking and running cases that fall through to the end of the method choose Idle_Stand1
	/// or Idle_Stand2_ShotGun on arrival. The AK47 cases return early and use Idle_Stand12 instead.
	/// Every other sub-state, None included, is the timed standing branch.
	/// </summary>
	private void DoNavMeshAgentIdle()
	{
		switch (gIdle)
		{
			case IDLE.Walk_Free:
			case IDLE.RUN_ShotGun:
			case IDLE.Walk_Free2:
				man.SetDestination(moveTarget.position);
				if (gIdle != IDLE.RUN_ShotGun)
				{
					man.speed = 1.8f;
				}
				else
				{
					man.speed = 3.5f;
				}
				break;
			case IDLE.Walk_Free_AK47:
			case IDLE.RUN_AK47:
				man.SetDestination(moveTarget.position);
				if (gIdle != IDLE.RUN_AK47)
				{
					man.speed = 1.8f;
				}
				else
				{
					man.speed = 3.5f;
				}
				if (Distance2Pos(base.transform.position, man.destination) < 1f)
				{
					gIdle = IDLE.Idle_Stand12;
					moveTarget = null;
					starTime = Time.time;
					// The 2 to 5.1 s timer starts now, so the default branch on later frames keeps
					// this shorter pause.
					TIMELONG = Random.Range(2f, 5.1f);
				}
				return;
			// Standing still until the timer runs out, then resetting gIdle to None so that DoPlay
			// draws a new walk or stand sub-state.
			default:
				man.Stop();
				if (starTime == 0f)
				{
					starTime = Time.time;
					TIMELONG = Random.Range(5.5f, 10.5f);
				}
				if (Time.time - starTime >= TIMELONG)
				{
					gIdle = IDLE.None;
					starTime = 0f;
				}
				return;
		}
		if (Distance2Pos(base.transform.position, man.destination) < 1f)
		{
			// Picks 2 or 3 (Idle_Stand1 or Idle_Stand2_ShotGun), both of which fall into the
			// default timed-standing branch above.
			gIdle = (IDLE)Random.Range(2, 4);
			moveTarget = null;
			starTime = Time.time;
			TIMELONG = Random.Range(2f, 5.1f);
		}
	}

	private void DoNavMeshAgentReadyFight()
	{
		man.Stop();
	}

	/// <summary>
	/// Draws a sub-state only when the current one is None, so a chosen sub-state lasts until the
	/// movement code resets it. It then sends the matching animation name. Which random band is
	/// used depends on the gun picked in Start.
	/// </summary>
	private void DoPlay()
	{
		switch (gState)
		{
			case GangsterStateS.Idle:
				if (gIdle == IDLE.None)
				{
					if (gunType != GunType.AK47)
					{
						// Shotgun carriers pick from 1 to 4 (Walk_Free through RUN_ShotGun); AK47
						// carriers pick from 5 to 8 (Walk_Free2 through RUN_AK47).
						gIdle = (IDLE)Random.Range(1, 5);
					}
					else
					{
						gIdle = (IDLE)Random.Range(5, 9);
					}
				}
				PlayIdle();
				break;
			case GangsterStateS.ReadyFight:
				if (gReadyFight == READYFIGHT.None)
				{
					if (gunType != GunType.AK47)
					{
						gReadyFight = (READYFIGHT)Random.Range(4, 7);
					}
					else
					{
						gReadyFight = (READYFIGHT)Random.Range(1, 4);
					}
				}
				PlayReadyFight();
				break;
			case GangsterStateS.Hide:
				if (gHide == HIDE.None)
				{
					if (gunType != GunType.AK47)
					{
						gHide = (HIDE)Random.Range(3, 5);
					}
					else
					{
						gHide = (HIDE)Random.Range(1, 3);
					}
				}
				PlayHide();
				break;
			case GangsterStateS.Fighting:
				if (gFighting == FIGHTING.None)
				{
					// The pick depends on GameData.bLookDownMap: when it is set, the FIGHTING
					// values come from 13 to 22 instead of 3 to 12.
					if (!GameData.bLookDownMap)
					{
						if (gunType == GunType.AK47)
						{
							// Example: with moveFight 0.3, a roll of 0.25 picks a moving
							// sub-state, while a roll of 0.4 picks standing or crouching. A false
							// bShootPlayer always forces moving.
							if (Random.value < moveFight || !bShootPlayer)
							{
								// Picks 3 to 5: Walk_ShootFront_AK47, Run_ShootFront_AK47,
								// RUN_AK47.
								gFighting = (FIGHTING)Random.Range(3, 6);
							}
							else
							{
								gFighting = (FIGHTING)Random.Range(6, 8);
							}
						}
						else if (Random.value < moveFight || !bShootPlayer)
						{
							gFighting = (FIGHTING)Random.Range(8, 11);
						}
						else
						{
							gFighting = (FIGHTING)Random.Range(11, 13);
						}
					}
					else if (gunType != GunType.AK47)
					{
						if (Random.value < moveFight || !bShootPlayer)
						{
							gFighting = (FIGHTING)Random.Range(18, 21);
						}
						else
						{
							gFighting = (FIGHTING)Random.Range(21, 23);
						}
					}
					else if (Random.value < moveFight || !bShootPlayer)
					{
						gFighting = (FIGHTING)Random.Range(13, 16);
					}
					else
					{
						gFighting = (FIGHTING)Random.Range(16, 18);
					}
				}
				PlayFight();
				break;
			case GangsterStateS.FindingPlayer:
				if (gFindingPlayer == FINDINGPLAYER.None)
				{
					if (gunType != GunType.AK47)
					{
						gFindingPlayer = (FINDINGPLAYER)Random.Range(3, 5);
					}
					else
					{
						gFindingPlayer = (FINDINGPLAYER)Random.Range(1, 3);
					}
				}
				PlayFindPlayer();
				break;
			// The reload animation follows the posture of the last fight sub-state. RUN_
			// sub-states and None match no case, which leaves gReload at None, and PlayReload then
			// sends nothing.
			case GangsterStateS.Reload:
				switch (gFighting)
				{
					case FIGHTING.Walk_ShootFront_AK47:
					case FIGHTING.Run_ShootFront_AK47:
					case FIGHTING.Walk_ShootUp_Ak47:
					case FIGHTING.Run_ShootUp_AK47:
						gReload = RELOAD.Run_Reload_AK47;
						break;
					case FIGHTING.Stand_ShootFront_AK47:
					case FIGHTING.Stand_ShootUp_AK47:
						gReload = RELOAD.Stand_Reload_AK47;
						break;
					case FIGHTING.Crouch_ShootFront_AK47:
					case FIGHTING.Crouch_ShootUp_Ak47:
						gReload = RELOAD.Crouch_Reload_AK47;
						break;
					case FIGHTING.Walk_ShootFront_ShotGun:
					case FIGHTING.Run_ShootFront_ShotGun:
					case FIGHTING.Walk_ShootUp_ShotGun:
					case FIGHTING.Run_ShootUp_ShotGun:
						gReload = RELOAD.Run_Reload_ShotGun;
						break;
					case FIGHTING.Stand_ShootFront_ShotGun:
					case FIGHTING.Stand_ShootUp_ShotGun:
						gReload = RELOAD.Stand_Reload_ShotGun;
						break;
					case FIGHTING.Crouch_ShootFront_ShotGun:
					case FIGHTING.Crouch_ShootUp_ShotGun:
						gReload = RELOAD.Crouch_Reload_ShotGun;
						break;
				}
				PlayReload();
				break;
			case GangsterStateS.Die:
				if (gDie == DIE.None)
				{
					// The death animation is drawn once, because gDie is never reset, so PlayDie
					// also runs only once per gangster.
					gDie = (DIE)Random.Range(1, 7);
					PlayDie();
				}
				break;
		}
	}

	/// <summary>
	/// Returns true when Player.bHide is set, or when a linecast from the muzzle to the "towardto"
	/// object first hits a collider named "PlayerObj". A cast that hits nothing returns false with
	/// no state change. A hit on any other collider switches the gangster to FindingPlayer, and
	/// this is the only place in the class that sets that state.
	/// </summary>
	private bool FindPlayer()
	{
		if (!Player.bHide)
		{
			if (towardPlayer == null)
			{
				towardPlayer = GameObject.Find("towardto").transform;
			}
			var target = towardPlayer.position;
			RaycastHit raycastHit;
			if (!Physics.Linecast(shootPos.position, target, out raycastHit))
			{
				return false;
			}
			if (raycastHit.collider.gameObject.name != "PlayerObj")
			{
				gState = GangsterStateS.FindingPlayer;
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Damage is gunsAttackPower for the selected gun times defense, and a headshot drops health
	/// straight to 0. Example: power 40 and defense 0.8 take 32, so health goes from 100 to 68 and
	/// 0.68 is broadcast as the bar fraction.
	/// </summary>
	public void Killed(bool bHitHead)
	{
		if (bHitHead)
		{
			gBlood = 0f;
		}
		else
		{
			gBlood -= GameData.gunsAttackPower[GameData.curSelectedGun] * defense;
		}
		if (gBlood > 0f)
		{
			Messenger<float>.Broadcast("showEnemyBlood", 0.01f * gBlood);
			Messenger.Broadcast("PlayHit");
		}
		else
		{
			gBlood = 0f;
			// Releases the slot counted for this state before the state changes to Die, so that
			// DoAI can hand it to another gangster.
			if (gState == GangsterStateS.Fighting || gState == GangsterStateS.Reload || gState == GangsterStateS.FindingPlayer)
			{
				hasFightingGCount--;
			}
			else if (gState == GangsterStateS.ReadyFight)
			{
				hasReadyFightGCount--;
			}
			gState = GangsterStateS.Die;
			if (bHitHead)
			{
				// A headshot raises the reward by 30% and truncates it: 100 becomes 130. "$" in
				// the message text is replaced by the coin count.
				rewardCoins = (int)(1.3f * (float)rewardCoins);
				Messenger<string>.Broadcast("showKillEnemyMsg", GameData.headshot.Replace("$", string.Empty + rewardCoins));
				Messenger.Broadcast("PlayNiceSound");
			}
			else
			{
				Messenger<string>.Broadcast("showKillEnemyMsg", GameData.addcoins.Replace("$", string.Empty + rewardCoins));
			}
			Messenger<float>.Broadcast("showEnemyBlood", 0f);
			Messenger.Broadcast("MoneyTakeSound");
			GameData.saveCoinCount(GameData.coinCount + rewardCoins);
			// The tag is changed before the search below, so this gangster no longer counts among
			// the living "Gangsters".
			base.gameObject.tag = "GangstersDeath";
			man.Stop();
			if (GameData.curMode == GameMode.Level)
			{
				GameData.gCountKilled_DefaultMode++;
			}
			else
			{
				GameData.gCountKilled_CustomMode++;
			}
			// Only the last living gangster triggers progress: the next level or custom round
			// after a 2 s Invoke once the kill target is met, otherwise a new wave. Invoke finds
			// the method by name, so the strings must match those method names.
			if (GameObject.FindGameObjectsWithTag("Gangsters").Length == 0)
			{
				if (GameData.curMode == GameMode.Level)
				{
					if (GameData.gCountKilled_DefaultMode >= GameData.gCountOneLevel_DefaultMode)
					{
						base.Invoke("MakeNextLevel", 2f);
					}
					else
					{
						Messenger.Broadcast("makeGangstersWaveDefaultMode");
					}
				}
				else if (GameData.gCountKilled_CustomMode >= GameData.gCount_CustomMode)
				{
					base.Invoke("makeNextCustom", 2f);
				}
				else
				{
					Messenger.Broadcast("makeGangstersWaveCustomMode");
				}
			}
		}
	}

	/// <summary>
	/// Counts a kill without any health or coin handling. It asks for a new wave only while kills
	/// are below the custom total and no "Gangsters"-tagged objects remain. It never starts the
	/// next custom round.
	/// </summary>
	public void Killed_CustomMode()
	{
		GameData.gCountKilled_CustomMode++;
		if (GameData.gCountKilled_CustomMode < GameData.gCount_CustomMode && GameObject.FindGameObjectsWithTag("Gangsters").Length == 0)
		{
			Messenger.Broadcast("makeGangstersWaveCustomMode");
		}
	}

	private void makeNextCustom()
	{
		Messenger.Broadcast("makeGangstersCustom");
		Messenger.Broadcast("PlayNextLevelSound");
	}

	private void MakeNextLevel()
	{
		Messenger.Broadcast("makeGangstersLevel");
		Messenger.Broadcast("PlayNextLevelSound");
	}

	private void PlayDie()
	{
		switch (gDie)
		{
			case DIE.Die_Crouch_AK47:
				base.SendMessage("playAnimByName", "die_crouch_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case DIE.Die_Crouch_ShotGun:
				base.SendMessage("playAnimByName", "die_crouch_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case DIE.Die_FrontDown:
				base.SendMessage("playAnimByName", "die_frontdown", SendMessageOptions.DontRequireReceiver);
				break;
			case DIE.Die_BackDown:
				base.SendMessage("playAnimByName", "die_backdown", SendMessageOptions.DontRequireReceiver);
				break;
			case DIE.Die_LeftDown:
				base.SendMessage("playAnimByName", "die_leftdown", SendMessageOptions.DontRequireReceiver);
				break;
			case DIE.Die_RightDown:
				base.SendMessage("playAnimByName", "die_rightdown", SendMessageOptions.DontRequireReceiver);
				break;
		}
		// This send uses the default SendMessage option, so Unity reports an error if no component
		// on the object handles "PlayerdDie".
		base.SendMessage("PlayerdDie");
	}

	private void PlayFight()
	{
		switch (gFighting)
		{
			case FIGHTING.Walk_ShootFront_AK47:
				base.SendMessage("playAnimByName", "walk_shootfront_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Run_ShootFront_AK47:
				base.SendMessage("playAnimByName", "run_shootfront_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			// The two RUN values share one clip. They stay separate because DoNavMeshAgentFighting
			// sends RUN_AK47 on to the ShootFront stand and crouch sub-states and RUN_AK472 on to
			// the ShootUp ones.
			case FIGHTING.RUN_AK47:
			case FIGHTING.RUN_AK472:
				base.SendMessage("playAnimByName", "run_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Stand_ShootFront_AK47:
				base.SendMessage("playAnimByName", "stand_shootfront_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Crouch_ShootFront_AK47:
				base.SendMessage("playAnimByName", "crouch_shootfront_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Walk_ShootFront_ShotGun:
				base.SendMessage("playAnimByName", "walk_shootfront_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Run_ShootFront_ShotGun:
				base.SendMessage("playAnimByName", "run_shootfront_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.RUN_ShotGun:
			case FIGHTING.RUN_ShotGun2:
				base.SendMessage("playAnimByName", "run_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Stand_ShootFront_ShotGun:
				base.SendMessage("playAnimByName", "stand_shootfront_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Crouch_ShootFront_ShotGun:
				base.SendMessage("playAnimByName", "crouch_shootfront_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Walk_ShootUp_Ak47:
				base.SendMessage("playAnimByName", "walk_shootup_Ak47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Run_ShootUp_AK47:
				base.SendMessage("playAnimByName", "run_shootup_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Stand_ShootUp_AK47:
				base.SendMessage("playAnimByName", "stand_shootup_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Crouch_ShootUp_Ak47:
				base.SendMessage("playAnimByName", "crouch_shootup_Ak47", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Walk_ShootUp_ShotGun:
				base.SendMessage("playAnimByName", "walk_shootup_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Run_ShootUp_ShotGun:
				base.SendMessage("playAnimByName", "run_shootup_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Stand_ShootUp_ShotGun:
				base.SendMessage("playAnimByName", "stand_shootup_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FIGHTING.Crouch_ShootUp_ShotGun:
				base.SendMessage("playAnimByName", "crouch_shootup_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	/// <summary>
	/// Sets the agent speed along with the animation, at walking 1.8 or running 3.5. DoPlay calls
	/// this every 0.2 s, so the speed is reapplied after other code changes it.
	/// </summary>
	private void PlayFindPlayer()
	{
		switch (gFindingPlayer)
		{
			case FINDINGPLAYER.Hide_Stand_Walk_AK47:
				man.speed = 1.8f;
				base.SendMessage("playAnimByName", "hide_stand_walk_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FINDINGPLAYER.RUN_AK47:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case FINDINGPLAYER.Hide_Stand_Walk_ShotGun:
				man.speed = 1.8f;
				base.SendMessage("playAnimByName", "hide_stand_walk_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case FINDINGPLAYER.RUN_ShotGun:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	/// <summary>
	/// Like PlayFindPlayer, this sets the speed together with the clip, because DoHide sets only
	/// the destination.
	/// </summary>
	private void PlayHide()
	{
		switch (gHide)
		{
			case HIDE.Hide_Stand_Walk_AK47:
				man.speed = 1.8f;
				base.SendMessage("playAnimByName", "hide_stand_walk_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case HIDE.RUN_AK47:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case HIDE.Hide_Stand_Walk_ShotGun:
				man.speed = 1.8f;
				base.SendMessage("playAnimByName", "hide_stand_walk_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case HIDE.RUN_ShotGun:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	private void PlayIdle()
	{
		switch (gIdle)
		{
			case IDLE.Walk_Free:
			case IDLE.Walk_Free2:
				base.SendMessage("playAnimByName", "walk_free", SendMessageOptions.DontRequireReceiver);
				break;
			case IDLE.Idle_Stand1:
			case IDLE.Idle_Stand12:
				base.SendMessage("playAnimByName", "idle_stand_free1", SendMessageOptions.DontRequireReceiver);
				break;
			case IDLE.Idle_Stand2_ShotGun:
				base.SendMessage("playAnimByName", "idle_stand_free2", SendMessageOptions.DontRequireReceiver);
				break;
			case IDLE.RUN_ShotGun:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case IDLE.Walk_Free_AK47:
				base.SendMessage("playAnimByName", "walk_free_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case IDLE.RUN_AK47:
				man.speed = 3.5f;
				base.SendMessage("playAnimByName", "run_AK47", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	private void PlayReadyFight()
	{
		switch (gReadyFight)
		{
			case READYFIGHT.Idle_Crouch_AK47:
				base.SendMessage("playAnimByName", "idle_crouch_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case READYFIGHT.Idle_Stand_AK47:
				base.SendMessage("playAnimByName", "idle_stand_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case READYFIGHT.Hide_Stand_Idle_AK47:
				base.SendMessage("playAnimByName", "hide_stand_idle_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case READYFIGHT.Idle_Crouch_ShotGun:
				base.SendMessage("playAnimByName", "idle_crouch_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case READYFIGHT.Idle_Stand_ShotGun:
				base.SendMessage("playAnimByName", "idle_stand_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case READYFIGHT.Hide_Stand_Idle_ShotGun:
				base.SendMessage("playAnimByName", "hide_stand_idle_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
		}
	}

	private void PlayReload()
	{
		switch (gReload)
		{
			case RELOAD.Run_Reload_AK47:
				base.SendMessage("playAnimByName", "run_reload_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case RELOAD.Stand_Reload_AK47:
				base.SendMessage("playAnimByName", "stand_reload_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case RELOAD.Crouch_Reload_AK47:
				base.SendMessage("playAnimByName", "crouch_reload_AK47", SendMessageOptions.DontRequireReceiver);
				break;
			case RELOAD.Run_Reload_ShotGun:
				base.SendMessage("playAnimByName", "run_reload_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case RELOAD.Stand_Reload_ShotGun:
				base.SendMessage("playAnimByName", "stand_reload_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
			case RELOAD.Crouch_Reload_ShotGun:
				base.SendMessage("playAnimByName", "crouch_reload_ShotGun", SendMessageOptions.DontRequireReceiver);
				break;
		}
		// Cleared after sending, so the next DoPlay in Reload maps gReload again from gFighting
		// instead of keeping a stale value.
		gReload = RELOAD.None;
	}

	/// <summary>
	/// Ends the Reload state that ShootGun entered and refills the clip. A dead gangster is left
	/// alone, so a late call cannot bring him back to Fighting.
	/// </summary>
	private void ReloadComplete()
	{
		if (gState != GangsterStateS.Die)
		{
			// The clip refills to the gun's size: 20 for an AK47, 12 for a shotgun.
			bulletsPerClip = (gunType == GunType.AK47) ? 20f : 12f;
			gState = GangsterStateS.Fighting;
		}
	}

	/// <summary>
	/// The counters are static and would carry over between rounds otherwise, blocking slots for
	/// gangsters that no longer exist.
	/// </summary>
	public static void ResetGangster()
	{
		hasFightingGCount = 0;
		hasReadyFightGCount = 0;
	}

	/// <summary>
	/// Called on every fight frame, so the interval is redrawn each frame, and ShootGun compares
	/// elapsed time against the latest draw.
	/// </summary>
	private void setGunProperty()
	{
		if (gunType == GunType.AK47)
		{
			shootTimeInterval = Random.Range(0.5f, 1.1f);
		}
		else
		{
			shootTimeInterval = Random.Range(0.8f, 1.5f);
		}
	}

	/// <summary>
	/// beginShootTime set to 0 means the shot timer is not started; the first call starts it. Once
	/// the interval has passed, no shot is fired and the timer is not reset while the player hides
	/// or cannot be seen. Each fired shot uses one bullet whether it hits or not.
	/// </summary>
	private void ShootGun()
	{
		if (beginShootTime == 0f)
		{
			beginShootTime = Time.time;
		}
		if (Time.time - beginShootTime >= shootTimeInterval)
		{
			if (Player.bHide)
			{
				return;
			}
			if (!FindPlayer())
			{
				return;
			}
			fireEffect.transform.position = shootPos.position;
			fireEffect.transform.rotation = shootPos.rotation;
			fireEffectParticleSystem.Play();
			if (playerObj == null)
			{
				playerObj = GameObject.Find("_Player");
			}
			// Example: with hitPlayRandom 0.6, a roll of 0.55 sends attackforce as damage to the
			// player object, and a roll of 0.7 misses.
			if (Random.value <= hitPlayRandom)
			{
				if (playerObj != null)
				{
					playerObj.SendMessage("ApplyDamage", attackforce, SendMessageOptions.DontRequireReceiver);
				}
			}
			bulletsPerClip -= 1f;
			beginShootTime = Time.time;
			if (gunType == GunType.AK47)
			{
				base.SendMessage("AK47ShootSound");
			}
			else
			{
				base.SendMessage("GunShootSound");
			}
		}
		// This check runs on every call, not only after a shot. Reload keeps the fight slot, and
		// the reset timer makes the next fight wait a full interval before shooting.
		if (bulletsPerClip <= 0f)
		{
			gState = GangsterStateS.Reload;
			beginShootTime = 0f;
			if (gunType == GunType.AK47)
			{
				base.SendMessage("AK47ClipSound");
			}
			else
			{
				base.SendMessage("GunClipSound");
			}
		}
	}

	private void Start()
	{
		cc = GetComponent<CharacterController>();
		fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();
		// Casts 0 or 1 to GunType. The other gun's model is deactivated, and the clip size and
		// muzzle follow the gun picked.
		gunType = (GunType)Random.Range(0, 2);
		if (gunType == GunType.AK47)
		{
			shotGunObj.SetActiveRecursively(false);
			bulletsPerClip = 20f;
			shootPos = ak47ShootPos;
		}
		else
		{
			ak47Obj.SetActiveRecursively(false);
			bulletsPerClip = 12f;
			shootPos = shotGunShootPos;
		}
		// The point arrays are static, so they are filled once and shared by all gangsters.
		// GangsterManagerS.makeGangsters clears them, so each round finds its own map's points.
		if (gangsterPoints == null)
		{
			gangsterPoints = GameObject.FindGameObjectsWithTag("GangstersPoint" + GameData.curMap);
		}
		if (hidePoints == null)
		{
			hidePoints = GameObject.FindGameObjectsWithTag("GangstersHidePoint" + GameData.curMap);
		}
		man = GetComponent<NavMeshAgent>();
		BfTexture();
		int level;
		if (GameData.curMode == GameMode.Level)
		{
			level = GameData.level_DefaultMode;
		}
		else
		{
			level = GameData.terroristsIntelligent;
		}
		// Stats scale with level L. Example for L = 10: the defense floor is 0.5, so defense falls
		// in 0.5 to 1.1. The moveFight cap is 0.3, and the cap is 0.5 at most. Attack tops out at
		// 7, with a maximum of 45. The hit-chance cap is 0.6, with a maximum of 0.8. Each value is
		// then drawn at random below its cap.
		float minDefense = 1f - level * 0.05f;
		if (minDefense < 0.2f)
		{
			minDefense = 0.2f;
		}
		defense = Random.Range(minDefense, 1.1f);
		moveFight = level * 0.02f + 0.1f;
		if (moveFight > 0.5f)
		{
			moveFight = 0.5f;
		}
		moveFight = Random.Range(0.1f, moveFight);
		moveToMoveFight = level * 0.05f + 0.1f;
		if (moveToMoveFight >= 0.8f)
		{
			moveToMoveFight = 0.8f;
		}
		moveToMoveFight = Random.Range(0.1f, moveToMoveFight);
		attackforce = level * 0.2f + 5f;
		if (attackforce > 45f)
		{
			attackforce = 45f;
		}
		attackforce = Random.Range(5f, attackforce);
		hitPlayRandom = 0.45f + level * 0.015f;
		if (hitPlayRandom > 0.8f)
		{
			hitPlayRandom = 0.8f;
		}
		hitPlayRandom = Random.Range(0.45f, hitPlayRandom);
		// The reward goes down as defense goes up. Example: defense 0.8 gives (int)6.25 = 6, then
		// 6 × 20 = 120 in Level mode, while custom mode gives 5 × 20 = 100.
		if (GameData.curMode == GameMode.Level)
		{
			rewardCoins = (int)(5f / defense);
		}
		else
		{
			rewardCoins = (int)(4f / defense);
		}
		rewardCoins *= 20;
	}

	/// <summary>
	/// Turns the gangster toward "towardto" by a Slerp step of deltaTime × 5 and measures how far
	/// the yaw moved this frame. A change of 0.1 degrees or less counts as facing and returns
	/// false, allowing a shot. While he is still turning it returns false at most once per 0.8 s
	/// and true otherwise.
	/// </summary>
	private bool TowardPlayer()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		var lookRotation = Quaternion.LookRotation(towardPlayer.position - base.transform.position, Vector3.up);
		var eulerAngles = base.transform.rotation.eulerAngles;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, lookRotation, Time.deltaTime * 5f);
		eulerAngles -= base.transform.rotation.eulerAngles;
		bool result;
		if (Mathf.Abs(eulerAngles.y) <= 0.1f)
		{
			result = false;
		}
		else if (Time.time - intervalShootingTime > 0.8f)
		{
			intervalShootingTime = Time.time;
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Applies the same turning step as TowardPlayer but has no shot window. It returns true for as
	/// long as the yaw still changes by more than 0.1 degrees per frame.
	/// </summary>
	private bool TowardPlayer2()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		var lookRotation = Quaternion.LookRotation(towardPlayer.position - base.transform.position, Vector3.up);
		var eulerAngles = base.transform.rotation.eulerAngles;
		base.transform.rotation = Quaternion.Slerp(base.transform.rotation, lookRotation, Time.deltaTime * 5f);
		eulerAngles -= base.transform.rotation.eulerAngles;
		return Mathf.Abs(eulerAngles.y) > 0.1f;
	}

	private void Update()
	{
		// Outside gameplay, or after game over, the agent is halted and no AI runs. The null check
		// covers an object without a NavMeshAgent.
		if (GameData.gameState != GameState.GAMEPLAY || Player.bGameOver)
		{
			if (man != null)
			{
				man.Stop();
			}
		}
		else
		{
			// Before crossfire, a new gangster starts by wandering. Once crossfire has begun, DoAI
			// decides his state instead.
			if (gState == GangsterStateS.None && GameSniper.crossFireState == CrossFireState.NO_CrossFire)
			{
				gState = GangsterStateS.Idle;
			}
			if (Time.time - DoPlayTime > 0.2f)
			{
				DoPlay();
				DoPlayTime = Time.time;
			}
			// This order matters. DoPlay draws the sub-states that DoNavMeshAgent reads, and
			// DoNavMeshAgent sets moveTarget before its state methods use it.
			DoNavMeshAgent();
			DoAI();
		}
	}
}
