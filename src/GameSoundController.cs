/*
 * Plays interface and pickup sounds in reply to Messenger broadcasts, using two AudioSources added
 * in Awake. Button, medkit, money and weapon-switch sounds share commonAudio, so each call swaps
 * its clip and restarts it, cutting off any sound still playing there. The dry-fire click has its
 * own source. Every handler does nothing while GameData.isSound is false.
 */
using UnityEngine;

public class GameSoundController : MonoBehaviour {
	public AudioClip button;
	public AudioClip dryFireClip;
	public AudioClip[] footStepClips;
	public AudioClip[] dieClips;
	/// <summary>
	/// 武器音效-----------------------------------------
	/// </summary>
	public AudioClip Ak47Shoot;
	public AudioClip Ak47clipin;
	public AudioClip Ak47clipout;
	public AudioClip Ak47boltpull;
	public AudioClip Shoot;
	public AudioClip clipin;
	public AudioClip clipout;
	public AudioClip boltpull;
	/// <summary>
	/// 吃药包的时候的声音
	/// </summary>
	public AudioClip drinkMedkit;
	/// <summary>
	/// 捡钱的时候的声音
	/// </summary>
	public AudioClip moneyTake;
	/// <summary>
	/// 切换武器的声音
	/// </summary>
	public AudioClip switchShot;
	public AudioClip AWPShoot;
	public AudioClip AWPclipin;
	public AudioClip AWPclipout;
	public AudioClip AWPbolt;
	public AudioClip ScoutShoot;
	public AudioClip Scoutclipin;
	public AudioClip Scoutclipout;
	public AudioClip Scoutbolt;
	public AudioClip Sg550Shoot;
	public AudioClip Sg550clipin;
	public AudioClip Sg550clipout;
	public AudioClip Sg550bolt;
	public AudioClip G3sgShoot;
	public AudioClip G3sgclipin;
	public AudioClip G3sgclipout;
	public AudioClip G3sgbolt;
	public AudioClip pickUpGun;
	private AudioSource commonAudio;
	private float buttonVolume = 1f;
	private AudioSource dryFireAudio;
	private float dryFireVolume = 1f;

	/// <summary>
	/// Listeners are registered in Awake, which Unity runs before any Start in the loaded scene.
	/// </summary>
	void Awake() {
		//Init button clip
		commonAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		commonAudio.loop = false;
		commonAudio.playOnAwake = false;
		commonAudio.clip = button;
		commonAudio.volume = buttonVolume;
		commonAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("buttonClick", buttonClick);

		//Init dryFire clip
		dryFireAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		dryFireAudio.loop = false;
		dryFireAudio.playOnAwake = false;
		dryFireAudio.clip = dryFireClip;
		dryFireAudio.volume = dryFireVolume;
		dryFireAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("dryFire", dryFire);

		Messenger.AddListener("DrinkMedkitSound", DrinkMedkitSound);
		Messenger.AddListener("MoneyTakeSound", MoneyTakeSound);
		Messenger.AddListener("DrinkMedkitSound", DrinkMedkitSound);
		Messenger.AddListener("SwitchShotSound", SwitchShotSound);
	}

	public void buttonClick() {
		if (GameData.isSound) {
			commonAudio.clip = button;
			commonAudio.Play();
		}
	}

	public void DrinkMedkitSound() {
		if (GameData.isSound) {
			commonAudio.clip = drinkMedkit;
			commonAudio.Play();

		}
	}

	public void dryFire() {
		if (GameData.isSound) {
			// The call is skipped while a click is still playing, so rapid triggers don't restart
			// it.
			if (!dryFireAudio.isPlaying) {
				dryFireAudio.Play();
			}
		}
	}

	public void MoneyTakeSound() {
		if (GameData.isSound) {
			commonAudio.clip = moneyTake;
			commonAudio.Play();
		}
	}

	public void SwitchShotSound() {
		if (GameData.isSound) {
			commonAudio.clip = switchShot;
			commonAudio.Play();
		}
	}

	void Update() {
	}
	
}
