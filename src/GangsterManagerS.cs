/*
 * Spawns enemies in waves in reply to Messenger messages. makeGangsters, broadcast by GameSniper
 * at session start, resets shared state and the current mode's kill count, then starts wave one.
 * Each wave method shows the wave number and plays the wave sound, and four seconds later 4 or 5
 * enemies spawn at distinct random points of the current map, fewer when fewer remain.
 * makeGangstersLevel and makeGangstersCustom show the win message; the level version also saves
 * the next level number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GangsterManagerS : MonoBehaviour
{

    public Transform gangster;

    /// <summary>
    /// 取消已死的所有小怪
    /// </summary>
    private void clearDieGangsters()
    {
        // Called before each wave spawns, so dead and living enemies left from the previous wave
        // are destroyed.
        GameObject[] gangs = GameObject.FindGameObjectsWithTag("GangstersDeath");
        foreach (GameObject gameObj in gangs)
        {
            Destroy(gameObj);
        }
        GameObject[] gangstors = GameObject.FindGameObjectsWithTag("Gangsters");
        foreach (GameObject gameObj in gangstors)
        {
            Destroy(gameObj);
        }
    }

    /// <summary>
    /// New让怪物动起来的函数
    /// </summary>
    public void makeGangsters()
    {
        Debug.Log("makeGangsters");
        // Clears the static point lists kept on GangsterS before a new session.
        GangsterS.gangsterPoints = null;
        GangsterS.hidePoints = null;
        Player.bHide = false;
        if (GameData.curMode == GameMode.Level)
        {
            //在这种模式下，每一波的杀敌量不是统一固定的，而是随机得出的
            curWave = 0;
            GameData.gCountKilled_DefaultMode = 0;
            GameSniper.crossFireState = CrossFireState.NO_CrossFire;
            // Level mode's enemy total is 3 plus the saved level, capped at 500; level 7 gives 10.
            GameData.gCountOneLevel_DefaultMode = 3 + GameData.level_DefaultMode;
            //这个地方控制怪物的上限，好卡的
            if (GameData.gCountOneLevel_DefaultMode > 500)
            {
                GameData.gCountOneLevel_DefaultMode = 500;
            }
            makeGangstersWaveDefaultMode();
        }
        else
        { 
            //在任务模式下
            curWave = 0;
            GameData.gCountKilled_CustomMode = 0;
            GameSniper.crossFireState = CrossFireState.NO_CrossFire;
            makeGangstersWaveCustomMode();
        }
    }

    public void makeGangstersCustom()
    {
        Messenger<string, int>.Broadcast("PopMsg", GameData.winStr, 1);
        Messenger.Broadcast("updatePlayData");
    }

    public void makeGangstersLevel()
    {
        // The "$" in winStr2 becomes the level just cleared, and the saved level is then raised by
        // one.
        Messenger<string, int>.Broadcast("PopMsg", GameData.winStr2.Replace("$", "" + GameData.level_DefaultMode), 1);
        GameData.saveLevelDefaultMode(GameData.level_DefaultMode + 1);
        Messenger.Broadcast("updatePlayData");
    }

	/// <summary>
	/// 定制模式下产生怪物
	/// </summary>
    public void makeGangstersWaveCustomMode()
    {
        // minG grows by 0.1 per level and is capped by the last wave size. Level 20 gives 3: the
        // float Range returns 1 to 3 and the int cast truncates, so fightingGCount is 1 or 2
        // except at exactly 3. The wave size read here is the one chosen by the previous
        // makeGangstersWaveDelay call.
        float minG = GameData.level_DefaultMode * 0.1f + 1;
        if (minG > GameData.gCountOneWave_CustomMode)
        {
            minG = GameData.gCountOneWave_CustomMode;
        }
        GangsterS.fightingGCount = (int)Random.Range(1, minG);
        curWave++;
        Messenger<string>.Broadcast("showWave", GameData.waveStr.Replace("$", "" + curWave));
        Messenger.Broadcast("PlayNextWaveSound");
        // Enemies appear four seconds after the banner and sound.
        Invoke("makeGangstersWaveDelay", 4.0f);
    }

	/// <summary>
	/// 默认模式下产生小怪，默认模式下要减去人数判断，如果剩余怪物数不够，则用剩余的怪物数
	/// </summary>
    public void makeGangstersWaveDefaultMode()
    {
        // Same calculation as the custom mode, using the default-mode wave size.
        float minG = GameData.level_DefaultMode * 0.1f + 1;
        if (minG > GameData.gCountOneWave_DefaultMode)
        {
            minG = GameData.gCountOneWave_DefaultMode;
        }
        GangsterS.fightingGCount = (int)Random.Range(1, minG);
        curWave++;
        Messenger<string>.Broadcast("showWave", GameData.waveStr.Replace("$", "" + curWave));
        Messenger.Broadcast("PlayNextWaveSound");
        Invoke("makeGangstersWaveDelay", 4.0f);
    }

	/// <summary>
	/// 在怪物位置处，从固定的范围内随机选取生成怪物
	/// </summary>
    private void makeGangstersWaveDelay()
    {
        int sum;
        int newGCount;
        if (GameData.curMode == GameMode.Level)
        {
            // The integer Range excludes its upper bound, so each wave has 4 or 5 enemies.
            GameData.gCountOneWave_DefaultMode = Random.Range(4, 6);
            sum = GameData.gCountOneLevel_DefaultMode - GameData.gCountKilled_DefaultMode;
            newGCount = GameData.gCountOneWave_DefaultMode;
        }
        else
        {
            GameData.gCountOneWave_CustomMode = Random.Range(4, 6);
            sum = GameData.gCount_CustomMode - GameData.gCountKilled_CustomMode;
            newGCount = GameData.gCountOneWave_CustomMode;
        }
        int gCount = 0;
        // Wave size is capped by the enemies still needed: with a total of 12 and 10 killed, sum
        // is 2 and only 2 spawn.
        if (newGCount <= sum)
        {
            gCount = newGCount;
        }
        else
        {
            gCount = sum;
        }
        GangsterS.ResetGangster();
        clearDieGangsters();
		//----最新版怪物出现位置是用紫色箭头标识'GangstersPoint'

        GameObject[] gos = GameObject.FindGameObjectsWithTag("GangstersPoint" + GameData.curMap);
        if (gos.Length > 0)
        {
            ArrayList gosAL = new ArrayList();
            gosAL.Clear();
            foreach (GameObject go in gos)
            {
                gosAL.Add(go);
            }
            for (int i = 0; i < gCount; i++)
            {
                int index = Random.Range(0, gosAL.Count);
                GameObject gameObj = (GameObject)gosAL[index];
                Instantiate(gangster, gameObj.transform.position, Quaternion.identity);
                // Each chosen point leaves the list, so no two enemies of one wave share a spawn
                // point.
                gosAL.Remove(gameObj);
            }
        }
    }

	// Use this for initialization
	void Start()
	{
        Messenger.AddListener("makeGangstersWaveCustomMode", makeGangstersWaveCustomMode);
        Messenger.AddListener("makeGangstersWaveDefaultMode", makeGangstersWaveDefaultMode);
        Messenger.AddListener("makeGangstersLevel", makeGangstersLevel);
        Messenger.AddListener("makeGangsters", makeGangsters);
        Messenger.AddListener("makeGangstersCustom", makeGangstersCustom);
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Wave number shown in the banner; makeGangsters resets it to 0, and it is raised before each
    /// wave is announced.
    /// </summary>
    private int curWave = 0;
}
