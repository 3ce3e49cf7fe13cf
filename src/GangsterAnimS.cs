/*
 * Plays an enemy's animations by name. Die and reload clips play once, and the end of a reload is
 * reported to this object's components through a ReloadComplete message. Other clips loop, and
 * Update repeats the cross-fade until the clip is actually playing. All animation stops each frame
 * once the game is over.
 */
using UnityEngine;

public class GangsterAnimS : MonoBehaviour
{
    private bool bReload = false;

    public void playAnimByName(string animName)
    {
        preAimName = animName;
        if (animName.StartsWith("die") || animName.Contains("reload"))
        {
            animation[animName].wrapMode = WrapMode.Once;
            animation.CrossFade(animName);
            if (animName.Contains("reload"))
            {
                bReload = true;
            }
        }
        else
        {
            animation.CrossFade(animName);
            bTest = true;
        }
    }

	void Start () {
        animation.Stop();
        animation.wrapMode = WrapMode.Loop;
        // The four run-and-shoot clips play at double speed.
        animation["run_shootfront_AK47"].speed = 2.0f;
        animation["run_shootfront_ShotGun"].speed = 2.0f;
        animation["run_shootup_AK47"].speed = 2.0f;
        animation["run_shootup_ShotGun"].speed = 2.0f;
	}
	
	void Update () {
        if (bReload)
        {
            if (!animation.isPlaying)
            {
                SendMessage("ReloadComplete");
                bReload = false;
            }
        }
        if (bTest)
        {
            if (!animation.isPlaying)
            {
                animation.CrossFade(preAimName);
            }
            else
            {
                bTest = false;
            }
        }
        if (Player.bGameOver)
        {
            animation.Stop();
        }
	}

    private bool bTest = false;
    private string preAimName;
}
