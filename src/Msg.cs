/*
 * Shows a modal message dialog in response to Messenger events: "PopMsg" fills the label, stores a
 * mode index and picks which buttons to show, and "ClickMsgBtn" routes the pressed button. Index 4
 * saves the current game state and offers Ok2 or Cancel. Any other index ends the player's game
 * and offers only Ok. The Ok branch then starts play or requests a return to the menu, depending
 * on that stored index.
 */
using UnityEngine;

public class Msg : MonoBehaviour {

	public GameObject msgObj;
	public UILabel msgLabel;

	public GameObject OkButton;
	public GameObject Ok2Button;
	public GameObject CancelButton;

	/// <summary>
	/// Saved by PopMsg for index 4 only; Cancel restores it and Ok2 checks it before clearing the
	/// play scene.
	/// </summary>
	public GameState preState;

	private bool bShowMsg;
	private int msgIndex;
	
	public void ClickMsgBtn(string btnname)
	{
		if( "Ok".Equals(btnname) )
		{
			msgObj.SetActive(false);
			bShowMsg = false;
			// Index 1 starts a game; unless the tutorial is on, it then asks MsgAll for its
			// gun-recommendation dialog.
			if( msgIndex == 1 )
			{
				Messenger.Broadcast("startGame");
				Messenger.Broadcast("updatePlayData");
				GameData.gameState = GameState.GAMEPLAY;
				
				if( !GameData.bDesc )
				{
					Messenger<string,int>.Broadcast("ShowMsgAll", GameData.recommandGun, 2);
				}
			}		
			else if(msgIndex == 2)
			{
				GameData.gameState = GameState.GAMEPLAY;
				// Non-4 popups already set Player.bGameOver, so with state back at GAMEPLAY,
				// Play.Update sees bBack and runs DoBack on its next frame.
				Play.bBack = true;
			}
			Messenger.Broadcast("buttonClick");
		}
		else if( "Ok2".Equals(btnname) )
		{
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreCoins;
			
			if( preState == GameState.GAMEPLAY )
			{
				//clear current game scence.
				Messenger.Broadcast("DoClear");
			}
			
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			
			msgObj.SetActive(false);
			bShowMsg = false;
			Messenger.Broadcast("buttonClick");
		}
		else if( "Cancel".Equals(btnname) )
		{
			msgObj.SetActive(false);
			bShowMsg = false;
			
			// Cancel is only visible for index 4, whose PopMsg call refreshed preState.
			GameData.gameState = preState;
			
			Messenger.Broadcast("buttonClick");
		}
	
	}
	
	public void PopMsg(string msg, int msgi)
	{
		msgIndex = msgi;
		bShowMsg = true;
		msgLabel.text = msg;

		
		// Bullets are saved on every popup, before either branch runs.
		GameData.saveGunBullets();
		//store diag, 
		if(msgIndex == 4)
		{
			preState = GameData.gameState;
			GameData.gameState = GameState.GAMEDLG;
			
			msgObj.SetActive(true);
			OkButton.SetActive(false);
			Ok2Button.SetActive(true);
			CancelButton.SetActive(true);
		}
		else
		{
			Player.bGameOver = true;
			msgObj.SetActive(true);
			OkButton.SetActive(true);
			Ok2Button.SetActive(false);
			CancelButton.SetActive(false);
		}
	}
	// Use this for initialization
	void Start () {
		Messenger<string,int>.AddListener("PopMsg", 
		                                  new Callback<string,int>(PopMsg));
		Messenger<string>.AddListener("ClickMsgBtn", new Callback<string>(ClickMsgBtn));
	}
	
	// Update is called once per frame
	void Update () {
	}

}
