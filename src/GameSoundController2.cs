/*
 * Manages music and gameplay sound effects on seven AudioSources created in Start, each played by
 * a Messenger message or by Update. During GAMEPLAY, Update pauses menu music, starts a random
 * scene track every 10 seconds, plays a random radio call every 15 seconds after a first 5-second
 * delay, and repeats a heartbeat while health is low. Outside gameplay it starts or stops menu
 * music to follow GameData.isSound and stops scene music. Explosion, next-wave and next-level
 * sounds share commonAudio, so a new one cuts off the last.
 */
using UnityEngine;

public class GameSoundController2 : MonoBehaviour {
	/// <summary>
	/// 波次完成
	/// </summary>
	public AudioClip nextWave;
	/// <summary>
	/// 关卡完成
	/// </summary>
	public AudioClip nextLevel;
	/// <summary>
	/// 怪物被击中的声音，随机发出
	/// </summary>
	public AudioClip[] hit;
	/// <summary>
	/// 手榴弹报警的
	/// </summary>
	public AudioClip grenadeWarn;
	/// <summary>
	/// 警报
	/// </summary>
	public AudioClip[] radio;
	//------------------------------------------------
	/// <summary>
	/// 场景音乐，背景音乐
	/// </summary>
	public AudioClip[] sceneSound;
	/// <summary>
	/// 菜单音乐
	/// </summary>
	public AudioClip menuSound;
	/// <summary>
	/// 特别音效，就是那种爆炸头，奢华致死啊等等
	/// </summary>
	public AudioClip[] niceSound;
	/// <summary>
	/// 玩家血量的时候的心跳声音
	/// </summary>
	public AudioClip heart_beatSound;
	/// <summary>
	/// 手榴弹爆炸的时候的声音
	/// </summary>
	public AudioClip ExplosionSound;
	private AudioSource commonAudio;
	private AudioSource grenadeWarnAudio;
	private AudioSource heart_beatSoundAudio;
	private AudioSource hitAudio;
	private AudioSource menuSoundAudio;
	private AudioSource niceSoundAudio;
	/// <summary>
	/// Time.time of the last radio call or scene track; zero means not started yet. Neither is
	/// reset outside gameplay, so later sessions go straight to the interval checks.
	/// </summary>
	private float PlayRadioTime;
	private float PlaySceneSoundTime;
	private AudioSource radioAudio;
	private AudioSource sceneSoundAudio;

	public void PlayExplosion() {
		if (GameData.isSound) {
			commonAudio.clip = ExplosionSound;
			commonAudio.Play();
		}
	}

	public void PlayGrenadeWarn() {
		if (GameData.isSound) {
			grenadeWarnAudio.Play();
		}
	}

	/// <summary>
	/// 播放心跳声
	/// </summary>
	private void PlayHeart_beatSound() {
		if (GameData.isSound) {
			heart_beatSoundAudio.Play();
		}
	}

	/// <summary>
	/// Picks a random hit clip; the integer Range excludes its upper bound, so every index can come
	/// up.
	/// </summary>
	public void PlayHit() {
		if (GameData.isSound) {
			hitAudio.clip = hit[UnityEngine.Random.Range(0, hit.Length)];
			hitAudio.Play();
		}
	}

	public void PlayMenuSoundAudio() {
		if (GameData.isSound) {
			menuSoundAudio.Play();
		}
	}

	public void PlayNextLevelSound() {
		if (GameData.isSound) {
			commonAudio.clip = nextLevel;
			commonAudio.Play();
		}
	}

	public void PlayNextWaveSound() {
		if (GameData.isSound) {
			commonAudio.clip = nextWave;
			commonAudio.Play();
		}
	}

	public void PlayNiceSound() {
		if (GameData.isSound) {
			niceSoundAudio.clip = niceSound[UnityEngine.Random.Range(0, niceSound.Length)];
			niceSoundAudio.Play();
		}
	}

	/// <summary>
	/// The timer is reset even when sound is off or the state is not GAMEPLAY, so Update's
	/// 15-second wait starts again either way.
	/// </summary>
	public void PlayRadio() {
		PlayRadioTime = Time.time;
		if (GameData.isSound) {
			if (GameData.gameState == GameState.GAMEPLAY) {
				radioAudio.clip = radio[UnityEngine.Random.Range(0, radio.Length)];
				radioAudio.Play();
			}
		}
	}

	public void PlaySceneSound() {
		if (GameData.isSound) {
			if (GameData.gameState == GameState.GAMEPLAY) {
				sceneSoundAudio.clip = sceneSound[UnityEngine.Random.Range(0, sceneSound.Length)];
				sceneSoundAudio.Play();
			}
		}
	}

	/// <summary>
	/// hit, radio and sceneSound must each hold at least one clip, since their first element is
	/// assigned here.
	/// </summary>
	void Start() {
		//Init common clip
		commonAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		commonAudio.loop = false;
		commonAudio.playOnAwake = false;
		commonAudio.clip = nextWave;
		commonAudio.volume = 1f;
		commonAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayExplosionSound", PlayExplosion);
		Messenger.AddListener("PlayNextWaveSound", PlayNextWaveSound);
		Messenger.AddListener("PlayNextLevelSound", PlayNextLevelSound);

		//Init hit clip
		hitAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		hitAudio.loop = false;
		hitAudio.playOnAwake = false;
		hitAudio.clip = hit[0];
		hitAudio.volume = 1f;
		hitAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayHit", PlayHit);

		//Init grenade warn clip
		grenadeWarnAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		grenadeWarnAudio.loop = false;
		grenadeWarnAudio.playOnAwake = false;
		grenadeWarnAudio.clip = grenadeWarn;
		grenadeWarnAudio.volume = 1f;
		grenadeWarnAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayGrenadeWarn", PlayGrenadeWarn);

		//Init radio clip
		radioAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		radioAudio.loop = false;
		radioAudio.playOnAwake = false;
		radioAudio.clip = radio[0];
		radioAudio.volume = 1f;
		radioAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayRadio", PlayRadio);

		//Init scene clip
		sceneSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		// Scene music loops at half volume, so the current track repeats until Update starts the
		// next pick.
		sceneSoundAudio.loop = true;
		sceneSoundAudio.playOnAwake = true;
		sceneSoundAudio.clip = sceneSound[0];
		sceneSoundAudio.volume = 0.5f;
		sceneSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlaySceneSound", PlaySceneSound);

		//Init menu clip
		menuSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		menuSoundAudio.loop = true;
		menuSoundAudio.playOnAwake = false;
		menuSoundAudio.clip = menuSound;
		menuSoundAudio.volume = 1f;
		menuSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayMenuSoundAudio", PlayMenuSoundAudio);

		// No clip is set here; PlayNiceSound picks one at random before each play.
		niceSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		niceSoundAudio.loop = false;
		niceSoundAudio.playOnAwake = false;
		niceSoundAudio.volume = 1f;
		niceSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayNiceSound", PlayNiceSound);

		//Init heart beat clip
		heart_beatSoundAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		heart_beatSoundAudio.loop = false;
		heart_beatSoundAudio.playOnAwake = false;
		heart_beatSoundAudio.clip = heart_beatSound;
		heart_beatSoundAudio.volume = 1f;
		heart_beatSoundAudio.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener("PlayHeart_beatSound", PlayHeart_beatSound);
	}

	void Update() {
		//结束播放某些东西
		if (GameData.gameState == GameState.GAMEPLAY) {
			if (menuSoundAudio.isPlaying) {
				menuSoundAudio.Pause();
			}
			//播放游戏背景音乐
			if (PlaySceneSoundTime == 0) {
				PlaySceneSound();
				PlaySceneSoundTime = Time.time;
			} else {
				if (Time.time - PlaySceneSoundTime >= 10) {
					PlaySceneSound();
					PlaySceneSoundTime = Time.time;
				}
			}
			//播放警告语
			if (PlayRadioTime == 0) {
				Invoke("PlayRadio", 5.0f);
				PlayRadioTime = Time.time;
			} else {
				if (Time.time - PlayRadioTime >= 15) {
					PlayRadio();
				}
			}
			//播放心跳声
			if (Player.lifeValue <= 50 && Player.lifeValue != 0 && !heart_beatSoundAudio.isPlaying) {
				PlayHeart_beatSound();
			}
		} else {
			// Outside gameplay, menu music follows the sound setting: started when it is on,
			// stopped when it is switched off.
			if (!menuSoundAudio.isPlaying && GameData.isSound) {
				menuSoundAudio.Play();
			} else if (menuSoundAudio.isPlaying && !GameData.isSound) {
				menuSoundAudio.Stop();
			}
			if (sceneSoundAudio.isPlaying) {
				sceneSoundAudio.Stop();
			}
		}
	}
}
