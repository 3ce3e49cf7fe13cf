/*
 * Drives a first-person shooter player: it takes damage, fires weapons by raycast or by throwing a
 * bomb, toggles a scope view, reloads, and, off Android, moves a CharacterController with keyboard
 * keys. initPlay must run before Update, firing or hiding, because it finds the player object, the
 * CharacterController and the UI objects those calls use. Weapon and ammo state lives in GameData,
 * indexed by curSelectedGun. Animations and sounds are triggered with BroadcastMessage, and
 * setShoot re-enables firing, restores a scope view dropped for a shot or reload, and completes a
 * pending reload.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	
	public GameObject[] 	armGuiTextureObjs;
	
	/// <summary>
	/// Static, so it is shared by every Player; ApplyDamage lowers it and PlayerDie pins it to 0.
	/// </summary>
	public static int lifeValue = 100;
	/// <summary>
	/// Minimum seconds between shots, compared with beginShootTime in shoot; showArm uses its own
	/// fixed 0.2-second window.
	/// </summary>
	public static float ShootingInterval = 0.2f;
	public Transform 		shootPos;
		
	public GameObject 		fireEffect;
	public GameObject 		hitWallEffect;
	public GameObject 		bleedEffect;
	public GameObject 		playerController;
	public GameObject 		gunObject;
	public LayerMask 		layerMask;
	public GameObject 		bomb;
	
	/// <summary>
	/// Static, so initPlay creates the arm sprites only while these are still null and reuses them
	/// otherwise.
	/// </summary>
	private static UISprite armGuiTextures0;
	private static UISprite armGuiTextures1;
	
	private Vector3 		armSightVec3;
	private Vector3 		armVec3;
	/// <summary>
	/// Set by initPlay; Update broadcasts changeSkybox and draw once while it is true, then clears
	/// it.
	/// </summary>
	private bool 			bDraw = true;
	private float 			beginDoJump;
	private float 			beginFootStepTime;
	private float 			beginShootTime;
	public static bool 		bGameOver = false;
	public static bool 		bHide = false;
	private bool 			bPressed = false;
	private float 			bPressedTime;
	public static bool 		bSight = false;
	private bool 			bSquat = false;
	/// <summary>
	/// True while DoTmpNoSight has dropped the scope for a shot or reload; setShoot restores the
	/// scope, and SightBtnOnClick ignores presses meanwhile.
	/// </summary>
	private bool 			bTmpSight = false;
	private CharacterController cc;
	private float 			ccHeight;
	/// <summary>
	/// Gates shoot: cleared on init, after bomb throws, scoped shots and reloads, and set again by
	/// setShoot or on entering the scope view.
	/// </summary>
	private bool 			enableShoot = false;
	private ParticleSystem 	fireEffectParticleSystem;
	private RaycastHit 		hit;
	private Quaternion 		lowerBodyDeltaRotation;
	/// <summary>
	/// Net forward offset MoveGuns has applied to gunObject; huiFuMoveGuns moves it back and zeroes
	/// it.
	/// </summary>
	private float 			moveArmDistance = 0.0f;
	private GameObject 		player;
	private Quaternion 		qq;
	private Vector3 		rotateVec3;
	
	private static GameObject sightObject;
	private static GameObject FireButton;
	private static GameObject ReloadButton;
	private static GameObject SightButton;
	
	private float 			moveSpeed = 5.0f;
	private float 			normalMoveSpeed = 5.0f;
	private float 			rotateValue = 10.0f;
	private float 			squatMoveSpeed = 2.5f;
	/// <summary>
	/// Signed sway speed for MoveGuns; its sign flips at the ends of the 0 to 0.015 range.
	/// </summary>
	private float	 		stepD = 0.04f;
	private bool			bReload =false;
	
	private static Player _instance;
	
	/// <summary>
	/// Finds the scene Player on first access; OnDestroy clears the cache so the next access
	/// searches again.
	/// </summary>
	public static Player Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(Player)) as Player;
			}
				
			return _instance;
		}
	}
	
	void OnDestroy() {
		_instance = null;
	}
	
	/// <summary>
	/// Damage is scaled by GameData.defensePowerxs and truncated to int, e.g. lv 30 with factor 0.5
	/// removes 15. Nothing happens while GameData.bDesc is set or after game over.
	/// </summary>
	public void ApplyDamage(float lv)
	{
		if(GameData.bDesc)
			return;
		if (!bGameOver) {
			float tmpLv =lv*GameData.defensePowerxs;
			lifeValue -= (int) tmpLv;
			if (lifeValue <= 0)
			{
				PlayerDie();
			}
			
			// The bleed effect takes the player's z but shootPos's x and y.
			Vector3 tmpBleedEffectPos =transform.position;
			tmpBleedEffectPos.y =shootPos.position.y;
			tmpBleedEffectPos.x =shootPos.position.x;
			Instantiate(bleedEffect, tmpBleedEffectPos, Camera.mainCamera.transform.rotation);
			Messenger.Broadcast("updatePlayData");
		}
	}
	
	void Awake() {
		fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();
	}
	
	/// <summary>
	/// Moves the player to this map's PlayerHidePos tag, lowers playerController by 0.7 and cuts
	/// move speed from 5 to 2.5.
	/// </summary>
	public void DoHide() {
		Vector3 tmpvec3 = (GameObject.FindGameObjectWithTag("PlayerHidePos"+GameData.curMap)).transform.position;
		player.transform.position = tmpvec3;
		Vector3 ptmpvec3 = playerController.transform.position;
		ptmpvec3.y -= 0.7f;
		playerController.transform.position = ptmpvec3;
		moveSpeed = squatMoveSpeed;
		bSquat = true;
	}
	
	public void DoNoHide() {
		Vector3 tmpvec3 = (GameObject.FindGameObjectWithTag("PlayerPos"+GameData.curMap)).transform.position;
		player.transform.position = tmpvec3;
		Vector3 ptmpvec3 = playerController.transform.position;
		// Standing height comes from ccHeight, measured in initPlay, rather than from adding 0.7
		// back.
		ptmpvec3.y = cc.transform.position.y + ccHeight;
		playerController.transform.position = ptmpvec3;
		moveSpeed = normalMoveSpeed;
		bSquat = false;
	}

	void doShoot() {
		// One bullet is spent and the shot time stamped before branching, so the raycast and bomb
		// paths both count against ammo and ShootingInterval.
		GameData.gunBullets[GameData.curSelectedGun]--;
		beginShootTime = Time.time;
		
		if (GameData.curSelectedGun != (int)GUNS.BOMB) {
			Ray ray;
				
			// The muzzle flash plays only in the unscoped view, where the gun model is visible.
			if(!bSight)
			{
				if(shootPos==null)
				{
					GameObject tmpobj=GameObject.Find("shootPos");
					shootPos=tmpobj.transform;
				}
				fireEffect.transform.position = shootPos.position;
				fireEffect.transform.rotation = shootPos.rotation;
				fireEffectParticleSystem.Play();	
			}
			
			// Scoped shots aim at the screen centre, unscoped ones at armVec3, the arm sprite's
			// screen position.
			if (bSight) {
				ray = Camera.mainCamera.ScreenPointToRay(armSightVec3);
			} else {
				ray = Camera.mainCamera.ScreenPointToRay(armVec3);
			}
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask.value)) {
				// Head and body hits send ApplyDamage up the hierarchy with true or false, Medical
				// objects get ApplyDamage with no argument, and anything else only spawns the
				// wall-hit effect.
				if (hit.collider.gameObject.tag == "GangsterHead") {
					Instantiate(bleedEffect, hit.point, Camera.mainCamera.transform.rotation);			
					hit.collider.gameObject.SendMessageUpwards("ApplyDamage", true);
				} else if (hit.collider.gameObject.tag == "GangsterBody") {
					Instantiate(bleedEffect, hit.point, Camera.mainCamera.transform.rotation);
					hit.collider.gameObject.SendMessageUpwards("ApplyDamage", false);
				} else if (hit.collider.gameObject.tag =="Medical") {
					Instantiate(hitWallEffect, hit.point, Camera.mainCamera.transform.rotation);
					hit.collider.gameObject.SendMessage("ApplyDamage");
				}else {
					Instantiate(hitWallEffect, hit.point, Camera.mainCamera.transform.rotation);
				}
			}
			
			ShootSoundAndAnim();
			BroadcastMessage("ShootSound", SendMessageOptions.DontRequireReceiver);
		}else{
			// The bomb spawns after 1.4 seconds; firing stays off until setShoot turns it on.
			Invoke ("ThrowBomb",1.4f);
			enableShoot = false;
			BroadcastMessage("shoot1", SendMessageOptions.DontRequireReceiver);	
		}
	}

	/// <summary>
	/// For scoped weapons it blocks firing and, if scoped, drops the scope and records that in
	/// bTmpSight. After a plain shot G3SG is skipped and stays scoped; reload=true applies it to
	/// every scoped weapon.
	/// </summary>
	void DoTmpNoSight(bool reload = false) {
		 
		if (GameData.curSelectedGun != (int)GUNS.G3SG || reload) {
			if (isJuji()) {
				if (bSight) {
					bSight = false;
					switchSightOrNo();
					bTmpSight = true;
				}
				enableShoot = false;
			}
		}
	}

	void huiFuMoveGuns() {
		if (moveArmDistance != 0) {
			gunObject.transform.Translate(Vector3.forward * -moveArmDistance);
			moveArmDistance = 0f;
		}
	}
	
	/// <summary>
	/// Waits half a second, places both arm sprites, waits again, then replaces the provisional
	/// armVec3 with sprite 0's screen position.
	/// </summary>
	IEnumerator InitArmPos() {
		yield return new WaitForSeconds(0.5f);
		armGuiTextures0.transform.localPosition =new Vector3(0.0f, 150.0f, 0.0f);
		armGuiTextures1.transform.localPosition =new Vector3(0.0f, 150.0f, 0.0f);
		yield return new WaitForSeconds(0.5f);
		armVec3 = UICamera.currentCamera.WorldToScreenPoint ( armGuiTextures0.transform.position );
	}
	
	public void initPlay() {
		
		// The array slots are overwritten with the instances, so later calls use them instead of
		// the prefabs.
		if (armGuiTextures0 ==null){
			armGuiTextureObjs[0]=Instantiate(armGuiTextureObjs[0]) as GameObject;
			armGuiTextures0 = armGuiTextureObjs[0].GetComponent<UISprite>();
		}
		if (armGuiTextures1 ==null) {
			armGuiTextureObjs[1]=Instantiate(armGuiTextureObjs[1]) as GameObject;
			armGuiTextures1=armGuiTextureObjs[1].GetComponent<UISprite>();
		}
		
		// Provisional aim points, e.g. on a 960x640 screen the arm aim is (480, 150) and the scope
		// aim (480, 320).
		armVec3 = new Vector3(Screen.width*0.5f, 150.0f, 0.0f);
		armSightVec3 = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
		
		player = GameObject.Find("PlayerObj");
		cc = player.GetComponent<CharacterController>();
		// Height of playerController above the CharacterController, used by DoNoHide to restore
		// the standing pose.
		ccHeight=playerController.transform.position.y - cc.transform.position.y;
		
		if(sightObject==null)
		{
			sightObject = GameObject.Find("Sight");
		}
		sightObject.SetActive(false);
		
		if(FireButton==null)
		{
		 FireButton= GameObject.Find("FireButton");
		}
		if(ReloadButton==null)
		{
		 ReloadButton= GameObject.Find("ReloadButton");
		}
		if(SightButton==null)
		{
		 SightButton= GameObject.Find("SightButton");
		}
		
		enableShoot = false;
		bDraw = true;
		bSight = false;
		// Setting bDraw again makes Update repeat the draw broadcast on its first gameplay frame.
		BroadcastMessage("draw", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("BoltpullSound");
		StartCoroutine(InitArmPos());
	}

	bool isJuji()
	{
		// Every weapon except DESERTEAGLE and BOMB counts as scoped.
		return GameData.curSelectedGun != (int)GUNS.DESERTEAGLE && GameData.curSelectedGun != (int)GUNS.BOMB;
	}

	/// <summary>
	/// Each call moves gunObject by deltaTime*stepD, clamped to 0.015 when its size exceeds 0.016,
	/// reversing at 0.015 and 0; with stepD 0.04 and deltaTime 0.02 one call moves 0.0008.
	/// </summary>
	void MoveGuns() {
		float v = Time.deltaTime * stepD;
		if (Mathf.Abs(v) > 0.016f) {
			if (v < 0) {
				v = -0.015f;
			} else {
				v = 0.015f;
			}
		}
		moveArmDistance +=v;
		gunObject.transform.Translate(Vector3.forward * v);
		if (moveArmDistance >= 0.015f)
		{
			stepD = -Mathf.Abs(stepD);
		}
		else if (moveArmDistance <= 0.0f)
		{
			stepD = Mathf.Abs(stepD);
		}
	}

	public void PlayerDie() {
		bGameOver = true;
		lifeValue =0;
		Messenger.Broadcast("FailLevel");
	}

	/// <summary>
	/// Returns true when the press was consumed, by a reload under way, by starting a reload or by
	/// reporting no spare clips. forced (button) refuses only a full magazine. Otherwise it acts only on
	/// an empty one, so shoot turns a fire press on an empty magazine into a reload.
	/// </summary>
	bool ReloadGun(bool forced) {
		if (bReload) {
			return true;
		}
		if (!forced && GameData.gunBullets[GameData.curSelectedGun] != 0)
		{
			return false;
		}
		if (forced && GameData.gunBullets[GameData.curSelectedGun] == GameData.gunsBulletsPerClip[GameData.curSelectedGun])
		{
			return false;
		}
		if (GameData.gunsBulletsClip[GameData.curSelectedGun] > 0) {			
			DoTmpNoSight(true);
			bReload = true;
			BroadcastMessage("reload", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("ClipSound", SendMessageOptions.DontRequireReceiver);					
			enableShoot = false;
		} else {
			Messenger<string>.Broadcast("showMsg",GameData.buyBulletDesc);
			Messenger.Broadcast("dryFire");
			if(GameData.curSelectedGun==(int)GUNS.DESERTEAGLE)
			{
				BroadcastMessage("shootEmpty", SendMessageOptions.DontRequireReceiver);	
			}
			
		}
		return true;
	}

	public void setShoot(bool b) {
		enableShoot = b;
		if (bTmpSight) {
			bSight = true;
			switchSightOrNo();
			bTmpSight = false;
		}
		if(bReload) {
			// The reload takes effect here: the magazine is refilled to its clip size and one
			// spare clip is spent.
			GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
			GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] - 1);
			Messenger.Broadcast("updatePlayData");
			bReload = false;
			}
	}

	void shoot() {
		// ReloadGun(false) runs first and swallows the press when a reload is under way, starts,
		// or clips are out; doShoot fires only with bullets left and the interval elapsed.
		if (enableShoot && !ReloadGun(false)) {
			float r = Time.time - beginShootTime;
			if (r >=ShootingInterval) {
				doShoot();
			}
		}
	}

	void ShootSoundAndAnim() {
		DoTmpNoSight();
		BroadcastMessage("shoot1", SendMessageOptions.DontRequireReceiver);
	}

	void showArm() {
		// Shows sprite 1 for 0.2 seconds after a shot, then sprite 0.
		if (Time.time - beginShootTime >= 0.2f) {		
			armGuiTextures1.enabled=false;					
				armGuiTextures0.enabled=true;	
			
		}else{
			armGuiTextures0.enabled=false;					
				armGuiTextures1.enabled=true;	
		}
	}

	void switchSightOrNo() {
		// Entering the scope copies CameraSight's rotation, applies GameData.fov, hides the gun
		// and arm sprites and enables firing; leaving restores CameraMain's rotation and a 60 fov.
		if (bSight)
		{

			GameObject tmpobj = GameObject.Find("CameraSight");
			Camera.mainCamera.transform.rotation = tmpobj.transform.rotation;
			Camera.mainCamera.fov = GameData.fov;
			sightObject.SetActive(true);
			gunObject.SetActive(false);
			
			armGuiTextures0.enabled= false;
			armGuiTextures1.enabled =false;
			enableShoot =true;
		} else {
			GameObject tmpobj = GameObject.Find("CameraMain");
			Camera.mainCamera.transform.rotation = tmpobj.transform.rotation;
			Camera.mainCamera.fov = 60;
			sightObject.SetActive(false);
			gunObject.SetActive(true);

		}
	}
	
	void ThrowBomb()
	{
		GameObject tmpBomb=(Instantiate(bomb, shootPos.transform.position, Quaternion.identity)) as GameObject;
		// The bomb is pushed along GameSniper.playerController's forward direction.
		tmpBomb.rigidbody.AddForce(GameSniper.playerController.forward*2500);
	}

	void Update() {
		// Only in GAMEPLAY: airborne players get a fixed downward move, and off Android only the
		// first held key, in w, s, a, d order, moves the player each frame.
		if (GameData.gameState == GameState.GAMEPLAY) {						
			if (!cc.isGrounded) {
				cc.Move(Vector3.down * 5.1f * Time.deltaTime);		
			}
			if (!bSight) {
				showArm();
			}
			
			if (bDraw) {
				Messenger.Broadcast("changeSkybox");
				BroadcastMessage("draw", SendMessageOptions.DontRequireReceiver);
				bDraw = false;
			}
			if(Application.platform!=RuntimePlatform.Android)
			{
			if (Input.GetKey("w")) {
				Vector3 p = playerController.transform.TransformDirection(Vector3.forward);					
				cc.Move(p*Time.deltaTime*moveSpeed);					
				return;
			}
			else if (Input.GetKey("s")) {					
					Vector3 p = playerController.transform.TransformDirection(Vector3.back);
					cc.Move(p*Time.deltaTime*moveSpeed);	
					return;
				}
				else if (Input.GetKey("a")) {					
						Vector3 p = playerController.transform.TransformDirection(Vector3.left);
						cc.Move(p*Time.deltaTime*moveSpeed);	
						return; 
					}else if (Input.GetKey("d")) {					
						Vector3 p = playerController.transform.TransformDirection(Vector3.right);
						cc.Move(p*Time.deltaTime*moveSpeed);	
						return; 
					}
				}
		}
	}
	
	public void FireBtnOnClick()
	{
		shoot();
		Messenger.Broadcast("updatePlayData");
	}
	
	public void ReloadBtnOnClick()
	{
		ReloadGun(true);
		Messenger.Broadcast("buttonClick");
		Messenger.Broadcast("updatePlayData");
	}
	
	public void SightBtnOnClick()
	{
		Messenger.Broadcast("SwitchShotSound");
		// Presses are ignored for unscoped weapons and while a temporary scope drop is pending.
		if (isJuji()) {
				if (!bTmpSight) {
					bSight = !bSight;
					switchSightOrNo();
				}
		}
	}
	
}
