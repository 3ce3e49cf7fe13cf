/*
 * Runs the in-game HUD. Button handlers forward actions to Player or Messenger, buy items through
 * GameData.ClickBuy and refresh labels with updatePlayData. Update works only in GAMEPLAY: it
 * shows the zoom slider in sight mode, re-shows the selected gun icon whenever bInit is false,
 * mirrors Player.bHide into the hide buttons and blinks icons whose count is empty. DoBack and
 * DoClear destroy live and dead gangsters and save bullets. DoBack also returns to the menu, while
 * DoClear only hides the play page. Static bBack lets other components request DoBack after game
 * over.
 */
using UnityEngine;

public class Play : MonoBehaviour {
	
	public GameObject playObj;
	public GameObject menuObj;
	public GameObject[] gunsObj;
	
	public GameObject backObj;
	
	public GameObject hideObj;
	public GameObject noHideObj;
		
	public GameObject medicalObj;
	public GameObject switchObj;
	
	public UILabel gunClip;
	public GameObject clipObj;
	
	
	public UILabel medicalCount;
	public UILabel coinsCount;
	
	public UILabel level;
	public GameObject levelObj;
	
	public UILabel bloodV;
	public UISprite bloodValue;
	
	public UISlider cameraFovS;
	
	public UILabel kulou;
	
	public static bool bBack = false; 

	/// <summary>
	/// Clearing this makes the next GAMEPLAY Update re-show the current gun icon and refresh
	/// labels; weapon switches and leaving GAMEPLAY clear it.
	/// </summary>
	private bool bInit = false;
	/// <summary>
	/// Last slider value applied to the camera; DoCameraFovS ignores changes below 0.05 from it.
	/// </summary>
	private float preCameraFovSV;
	
	/// <summary>
	/// Separate blink timers for the medkit and clip icons, so each toggles on its own 0.5 s
	/// schedule.
	/// </summary>
	private float timeS;
	private float timeS2;

	
	// Use this for initialization
	void Start () {
		
		Messenger.AddListener("updatePlayData", new Callback(updatePlayData));		
		
		Messenger.AddListener("DoClear", new Callback(DoClear));
		
		preCameraFovSV = cameraFovS.value;
		// Maps slider 0..1 onto fovmax..fovmin, inverted as in DoCameraFovS.
		GameData.fov = (1-cameraFovS.value)*(GameData.fovmax-GameData.fovmin)+GameData.fovmin;
	}
	
	public void FireOnClick()
	{
		// In tutorial mode the matching tutorial step is advanced before the action itself runs.
		if( GameData.bDesc )
		{
			GameData.DoDesc("FireButton");			
		}						
		Player.Instance.FireBtnOnClick();
	}
	
	public void ReloadOnClick()
	{
		
		if( GameData.bDesc )
		{
			GameData.DoDesc("Reload");			
		}						
		Player.Instance.ReloadBtnOnClick();
	}
	
	public void SightOnClick()
	{
		if( GameData.bDesc )
		{
			GameData.DoDesc("SwitchShoot");			
		}						
		Player.Instance.SightBtnOnClick();
	}
	
	public void BulletOnClick()
	{
		if( GameData.bDesc )
		{
			GameData.DoDesc("Bullet");			
		}						
		int buy_bullets = GameData.ClickBuy(5, 
			GameData.gunsBulletsPrice[GameData.curSelectedGun]);
		
		// A non-zero count from ClickBuy is added to this gun's gunsBulletsClip and saved.
		if( buy_bullets != 0 )
		{
			GameData.saveGunBulletsClip(GameData.curSelectedGun, 
				GameData.gunsBulletsClip[GameData.curSelectedGun]+buy_bullets);
			
			
			updatePlayData();
			
		}
		Messenger.Broadcast("buttonClick");
		
		
	}
	
	public void BombOnClick()
	{
		Messenger<int>.Broadcast("switchWeapon",(int)GUNS.BOMB);
		// Cleared so the next Update shows the newly selected gun icon.
		bInit = false;
		updatePlayData();
		Messenger.Broadcast("buttonClick");
		
	}
	
	public void BackOnClick()
	{
		if( !GameData.bDesc )
		{
			DoBack();
			// The interstitial is shown only for the button; Escape in Update calls DoBack without
			// it.
			CytarenSdk.Instance.ShowInterstitial();
		}		
	}
	
	public void HideOnClick()
	{
		// Hide and NoHide both toggle the same flag; Update swaps which of the two buttons is
		// visible.
		Player.bHide = !Player.bHide;
		Messenger.Broadcast("buttonClick");
		
		GameObject pobj = GameObject.Find("_Player");
		if( pobj!=null )
		{
			pobj.BroadcastMessage("DoHide");
		}
	}
	
	public void NoHideOnClick()
	{
		Player.bHide = !Player.bHide;		
		Messenger.Broadcast("buttonClick");
		
		GameObject pobj = GameObject.Find("_Player");
		if( pobj!=null )
		{
			pobj.BroadcastMessage("DoNoHide");
		}
	}
	
	public void MedicalOnClick()
	{
		if( GameData.medicalCount > 0 )
		{
			// At full health the medkit is kept. Otherwise it heals 20, capped at 100: 90 becomes
			// 110, then 100, and the count is decremented before saving.
			if( Player.lifeValue >= 100 || GameData.medicalCount <=0 )
			{
				Messenger.Broadcast("buttonClick");
				return;
			}
			Messenger.Broadcast("DrinkMedkitSound");
			Player.lifeValue+=20;
			if( Player.lifeValue > 100 )
			{
				Player.lifeValue = 100;
			}
			GameData.saveMedical(--GameData.medicalCount);
		}
		else
		{
			// With no medkits left, the same button buys more instead.
			int buy_medical = GameData.ClickBuy(5, GameData.medicalPrice);
			
			if( buy_medical != 0 )
			{
				GameData.saveMedical(GameData.medicalCount+buy_medical);
				
			}
			
			Messenger.Broadcast("buttonClick");
		}
		updatePlayData();
	}
	
	public void SwitchOnClick()
	{
		if( Player.bGameOver  )
		{
			return;
		}
		
		// Cycles Desert Eagle to bomb, bomb to curSelectedAwp, and any other gun to Desert Eagle.
		if( GameData.curSelectedGun == (int)GUNS.DESERTEAGLE )
		{
			Messenger<int>.Broadcast("switchWeapon",(int)GUNS.BOMB);
			
		}
		else if( GameData.curSelectedGun == (int)GUNS.BOMB )
		{
			Messenger<int>.Broadcast("switchWeapon",GameData.curSelectedAwp);
		}
		else
		{
			Messenger<int>.Broadcast("switchWeapon",(int)GUNS.DESERTEAGLE);			
		}
		bInit = false;		
		Messenger.Broadcast("buttonClick");
	}
	
	private void DoBack()
	{
		bBack = false;
		
		GameObject[] bodys = GameObject.FindGameObjectsWithTag("GangstersDeath");
		
		foreach( GameObject body in bodys )
		{
			Destroy(body.gameObject);
		}
		
		GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
		
		foreach( GameObject gangster in gangsters )
		{
			Destroy(gangster.gameObject);
		}
		
		GameData.saveGunBullets();
		
		GameData.gameState = GameState.GAMEMENU;
		// Hides the play page and shows the menu page.
		switchPage(playObj, menuObj);
		
		int n = Random.Range(0,10);

		Messenger.Broadcast("buttonClick");

	}
	
	public void DoCameraFovS()
	{
		if( Mathf.Abs(preCameraFovSV-cameraFovS.value)>= 0.05f)
		{
			if( GameData.bDesc)
			{
				GameData.DoDesc("changeslight");
			}
			// The slider is inverted: value 1 gives fovmin, 0 gives fovmin+37, and 0.5 gives
			// fovmin+18.5.
			GameData.fov = (1-cameraFovS.value)*37f + GameData.fovmin;
			preCameraFovSV = cameraFovS.value;
			Camera.mainCamera.fov = GameData.fov;
		}
	}
	
	private void DoClear()
	{
		bBack = false;
		
		GameObject[] bodys = GameObject.FindGameObjectsWithTag("GangstersDeath");
		
		foreach( GameObject body in bodys )
		{
			Destroy(body.gameObject);
		}
		
		GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
		
		foreach( GameObject gangster in gangsters )
		{
			Destroy(gangster.gameObject);
		}
		
		GameData.saveGunBullets();
		// Only the play page is hidden; Msg's Ok2 branch, which broadcasts DoClear, then switches
		// to the store.
		switchPage(playObj, null);
		
	}

	public void SSColor(ref GameObject obj, int count)
	{
		UISprite sc = obj.GetComponent<UISprite>();
		// With an empty count the icon flips between red and gray at most every 0.5 s. Once stock
		// returns it is reset to gray, unless it has never blinked (timeS still 0).
		if( count <= 0 )
		{
			if( Time.time - timeS > 0.5f )
			{
				timeS = Time.time;
				if( sc.color == Color.red )
				{
					sc.color = Color.gray;	
				}
				else
				{
					sc.color = Color.red;	
				}		
			}
		}
		else if( timeS != 0 )
		{
			sc.color = Color.gray;
		}
	}
	
	public void SSColor2(ref GameObject obj, int count)
	{
		UISprite sc = obj.GetComponent<UISprite>();
		if( count <= 0 )
		{
			if( Time.time - timeS2 > 0.5f )
			{
				timeS2 = Time.time;
				if( sc.color == Color.red )
				{
					sc.color = Color.gray;	
				}
				else
				{
					sc.color = Color.red;	
				}		
			}
		}
		else if( timeS2 != 0 )
		{
			sc.color = Color.gray;
		}
	}
	
	void switchPage(GameObject curPage, GameObject nextPage)
	{
		if( curPage != null )
		{
			curPage.SetActive(false);
		}
		
		if( nextPage != null )
		{
			nextPage.SetActive(true);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if( GameData.gameState != GameState.GAMEPLAY ) 
		{
			bInit = false;
			return;
		}
			
		if( Player.bGameOver ) 
		{
			if(bBack)
			{
				DoBack();
			
			}
			// After game over in sight mode the zoom slider is hidden.
			if( Player.bSight && cameraFovS.gameObject.active )
			{
				cameraFovS.gameObject.SetActive(false);
				
				
			}
	
		}
		else //if not game over
		{
	
			// These checks act only on transitions: entering sight mode hides the switch and back
			// buttons, and leaving it restores them.
			if( Player.bSight && !cameraFovS.gameObject.active )
			{
				cameraFovS.gameObject.SetActive(true);
				
				switchObj.SetActive(false);
				backObj.SetActive(false);
				
			}
			else if( !Player.bSight && cameraFovS.gameObject.active )
			{
				
				cameraFovS.gameObject.SetActive(false);
				switchObj.SetActive(true);
				
				backObj.SetActive(true); 
					
				
			}
			
			if( !bInit  )
			{
				foreach( GameObject gun in gunsObj )
				{
					gun.SetActive(false);
				}
				
				// curSelectedGun indexes gunsObj directly, so the array needs an entry for every
				// gun index, including BOMB.
				gunsObj[GameData.curSelectedGun].SetActive(true);
				updatePlayData();
				
				bInit = true;
				
			}
			
			if( Player.bHide )
			{
				hideObj.SetActive(false);
				noHideObj.SetActive(true);
			}
			else
			{
				hideObj.SetActive(true);
				noHideObj.SetActive(false);
			}
			
			
			if( Input.GetKeyDown(KeyCode.Escape) && !GameData.bDesc)
			{
				DoBack();
			}
			SSColor(ref medicalObj, GameData.medicalCount);
			
			SSColor2(ref clipObj,  
				GameData.gunsBulletsClip[GameData.curSelectedGun]);					
		}
	}
	
	public void updatePlayData()
	{
		// Shows both ammo counts as "a/b", e.g. gunBullets 12 and gunsBulletsClip 60 give "12/60".
		gunClip.text = string.Empty+GameData.gunBullets[GameData.curSelectedGun]+"/"
			+GameData.gunsBulletsClip[GameData.curSelectedGun];
		
		medicalCount.text = string.Empty+GameData.medicalCount;
		coinsCount.text = string.Empty+GameData.coinCount;
		
		
		
		
		// lifeValue 0..100 maps to fillAmount 0..1; 75 gives 0.75.
		bloodValue.fillAmount = Player.lifeValue*0.01f;
		bloodV.text = string.Empty+Player.lifeValue+"/100";
		
		//DefaultMode
		if( GameData.curMode==GameMode.Level)
		{
			// The level label is toggled only when its visibility must change.
			if( !level.gameObject.active )
			{
				level.gameObject.SetActive(true);
				levelObj.SetActive(true);
			}

			level.text = string.Empty+GameData.level_DefaultMode;
		}
		//CustomMode
		else if( level.gameObject.active )
		{
			level.gameObject.SetActive(false);
			levelObj.SetActive(false);
		}
		
		if(GameData.curMode==GameMode.Level )
		{
			// Shows the per-level count minus kills, e.g. 10 - 3 = 7.
			kulou.text = string.Empty+(GameData.gCountOneLevel_DefaultMode-GameData.gCountKilled_DefaultMode);
			
		}
		else
		{
			kulou.text = string.Empty+(GameData.gCount_CustomMode-GameData.gCountKilled_CustomMode);
		}
		
	}
}
