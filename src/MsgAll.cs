/*
 * Shows a second dialog that is either a plain message (index 0) or an offer to buy the first
 * locked gun in a fixed order. ShowMsgAll stores the current game state in preState. CloseOnClick
 * and UnlockBtnOnClick restore that state and reset preState to GAMENO, which marks that nothing
 * is stored.
 */
using UnityEngine;

public class MsgAll : MonoBehaviour {
	
	public UILabel msgLabel;
	public GameObject msgAll;
	
	public UISprite wpSprite;
	
	private int msgIndex;
	
	private int buyGunIndex = -1;
	
	private GameState preState = GameState.GAMENO;
	
	/// <summary>
	/// Parallel to wpName: entry i gives the gun index and its sprite, in the order guns are
	/// offered.
	/// </summary>
	private int[] unlocks = new int[]{3,1,2,4,5};
	private string[] wpName = new string[]{"awp3","AWP_gold","scout2","sg5502","g3sg12"};
	
	// Use this for initialization
	void Start () {
		Messenger<string,int>.AddListener("ShowMsgAll", 
		                                  new Callback<string,int>(ShowMsgAll));
		Messenger<string>.AddListener("ClickMsgAllBtn", delegate(string btn) { CloseOnClick(); });
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void CloseOnClick()
	{
		if( preState != GameState.GAMENO )
		{
			GameData.gameState = preState;
		}
		
		msgAll.SetActive(false);
		preState = GameState.GAMENO;
	}
	
	public void UnlockBtnOnClick()
	{
		
		// State is restored first so the GAMESTORE check below tests the state from before the
		// dialog.
		GameData.gameState = preState;
		if( GameData.ClickBuy(1, GameData.gunsPrice[buyGunIndex])>0)
		{
			GameData.saveGunBActivate(buyGunIndex, true);
			if( GameData.gameState == GameState.GAMESTORE )
			{			
				Messenger.Broadcast("showWeaponsPage");
				Messenger.Broadcast("updateStoreData");
			}
		}
		
		msgAll.SetActive(false);
		preState = GameState.GAMENO;
	}
	
	public void ShowMsgAll(string msg, int msgi)
	{
		
		preState = GameData.gameState;
		if( msgi == 0  )
		{
			msgLabel.text = msg;
			
		}
		else
		{
			int i = 0;
			
			for(; i < unlocks.Length; i++ )
			{
				if( GameData.gunBActivate[unlocks[i]] == false )
				{
					wpSprite.spriteName = wpName[i];
					buyGunIndex = unlocks[i];
					break;	
				}
			}
			if( i < unlocks.Length )
			{
				msgLabel.text = GameData.recommandGun+GameData.guns[unlocks[i]];
				GameData.gameState = GameState.GAMEDLG;
			}
			else
			{
				// With every listed gun active, the dialog stays hidden and gameState is
				// unchanged.
				return;
			}
		}

		msgIndex = msgi;
		msgAll.SetActive(true);
	}
}
