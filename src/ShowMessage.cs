/*
 * Shows a broadcast "showMsg" text in a label, records when it arrived, and each frame clears and
 * hides it once showTime seconds have passed.
 */
using UnityEngine;

public class ShowMessage : MonoBehaviour{
	public string strMsg; //显示的消息
	public bool bShow = false; 
	public float startTime; //记录开始显示的时间
	public float showTime=1.5f; //显示消息的时长
	public GameObject uiMessage;
	public UILabel guiText;
	void Awake()
	{
		Messenger<string>.AddListener("showMsg",showMsg);
		uiMessage.SetActive(true);
	}
	public void DoShowMsg()
	{
		if(bShow == true){
			// With showTime 1.5, a message shown at 10.0 clears on the first frame after 11.5.
			if(Time.time - startTime > showTime){
				bShow = false;
				guiText.text=string.Empty;
				uiMessage.SetActive(false);
			}
			else
			{
				guiText.text = strMsg;
			}
		}
	}
	void OnGUI()
	{
	}
	public void showMsg(string msg)
	{
		strMsg = msg; //设置要显示的消息
		bShow = true; //让消息显示
		startTime = Time.time; //记录开始时间
		uiMessage.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
		DoShowMsg();
	}
}
