/*
 * Drives the scene-unlock dialog. While the game state is GAMESHOWMSG, it fills the labels once
 * for the map in tmpMapIndex. The open button charges 5000 or 8000 coins and activates that map.
 * Closing by button or by the "closeShowMsg" event returns the state to GAMEMENU and hides the
 * dialog.
 */
using UnityEngine;

public class ShowMsg : MonoBehaviour {
	public GameObject showMsg;
	public UILabel msg;
	public UILabel BuyMapMessage;
	public static int tmpMapIndex = 1;
	private bool bInit = false;

	// Use this for initialization
	void Start () {
		Messenger.AddListener("closeShowMsg", CloseButtonOnClick);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.gameState != GameState.GAMESHOWMSG)
		{
			bInit = false;
			return;
		}
		// bInit resets whenever another state runs, so the labels are refreshed each time the
		// dialog is reopened.
		if(bInit == false)
		{
			bInit = true;
			showMsg.SetActive(true);
			if(tmpMapIndex == 1)
			{
				msg.text = GameData.mapMsg1;
				BuyMapMessage.text = "Whether to spend 5000 coins to unlock the scene?";
			}
			else
			{
				msg.text = GameData.mapMsg2;
				BuyMapMessage.text = "Whether to spend 8000 coins to unlock the scene?";
			}
		}
	}

	public void CloseButtonOnClick()
	{
		GameData.gameState = GameState.GAMEMENU;
		showMsg.SetActive(false);
		Messenger.Broadcast("buttonClick");
	}

	public void OpenButtonOnClick()
	{
		if(tmpMapIndex == 1)
		{
			// Buying needs a balance of at least the price; with 4999 coins the noCoins message
			// shows and the dialog stays open.
			if(GameData.coinCount - 5000 >= 0)
			{
				GameData.saveCoinCount(GameData.coinCount - 5000);
				GameData.saveMapBActivate(1, true);
				Messenger.Broadcast("closeShowMsg");
				Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr);
			}
			else
			{
				Messenger<string>.Broadcast("showMsg", GameData.noCoins);
			}
		}
		else
		{
			if(GameData.coinCount - 8000 >= 0)
			{
				GameData.saveCoinCount(GameData.coinCount - 8000);
				GameData.saveMapBActivate(2, true);
				Messenger.Broadcast("closeShowMsg");
				Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr);
			}
			else
			{
				Messenger<string>.Broadcast("showMsg", GameData.noCoins);
			}
		}
		Messenger.Broadcast("buttonClick");
	}
}
