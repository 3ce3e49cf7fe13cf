/*
 * Plays a gangster's weapon and death sounds through AudioSources that Start adds to this
 * GameObject, with clips taken from the GameSoundController on the object named GameSniper. The
 * public methods are triggers called from elsewhere. Each one checks GameData.isSound, and most
 * skip when their source is already playing. Reload sequences chain their later steps with Invoke
 * delays. Start must run before any trigger, because the source fields stay null until then.
 */
using UnityEngine;

public class GangsterSoundControllerS : MonoBehaviour
{

	/// <summary>
	/// Start creates and configures each AudioSource below and pairs it with a volume field; the
	/// Ak47 set and the plain set hold separate clips.
	/// </summary>
	private AudioSource Ak47boltpullAudio;
	private float Ak47boltpullVolume = 1f;
	private AudioSource Ak47clipinAudio;
	private float Ak47clipinVolume = 1f;
	private AudioSource Ak47clipoutAudio;
	private float Ak47clipoutVolume = 1f;
	private AudioSource Ak47ShootAudio;
	private float Ak47ShootVolume = 0.4f;
	private AudioSource boltpullAudio;
	private float boltpullVolume = 1f;
	private AudioSource clipinAudio;
	private float clipinVolume = 1f;
	private AudioSource clipoutAudio;
	private float clipoutVolume = 1f;
	private AudioSource dieAudio;
	private AudioClip[] dieClips;
	private float dieVolume = 1f;
    private int index;
    private AudioSource ShootAudio;
	private float ShootVolume = 0.4f;
    private float steptime;
    private int st = 1;

	public void AK47BoltpullSound ()
	{
		if (GameData.isSound && !Ak47boltpullAudio.isPlaying) {
			Ak47boltpullAudio.Play ();
		}
        
	}

	public void AK47ClipInSound ()
	{
		if (GameData.isSound && !Ak47clipinAudio.isPlaying) {
			Ak47clipinAudio.Play ();
		}
	}

	public void AK47ClipSound ()
	{
        
        // The sequence starts only from an idle clip-out source, so repeated reload calls during
        // playback queue no extra clip-in; clip-in follows 1.7 s after clip-out starts.
        if (GameData.isSound && !Ak47clipoutAudio.isPlaying) {
			Ak47clipoutAudio.Play ();
			Invoke ("AK47ClipInSound", 1.7f);
		}


	}

	public void AK47ShootSound ()
	{
		if (GameData.isSound) {
			// Play restarts the clip, so this check limits restarts: with calls at 0, 0.05 and
			// 0.12 s the shot sounds at 0 and 0.12 s, while the 0.05 s call is skipped.
			if (!Ak47ShootAudio.isPlaying || Ak47ShootAudio.time > 0.11) {
				Ak47ShootAudio.Play ();
			}
		}
	}

	public void GunBoltpullSound ()
	{
		if (GameData.isSound && !boltpullAudio.isPlaying) {
			boltpullAudio.Play ();
		}
	}

	public void GunClipInSound ()
	{
		if (GameData.isSound && !clipinAudio.isPlaying) {
			clipinAudio.Play ();
			Invoke ("GunBoltpullSound", .8f);
		}
	}

	public void GunClipOutSound ()
	{
		if (GameData.isSound && !clipoutAudio.isPlaying) {
			clipoutAudio.Play ();
			Invoke ("GunClipInSound", .2f);
		}
	}

	public void GunClipSound ()
	{
		// Reload chain: clip-out after 0.3 s, clip-in 0.2 s later and bolt pull 0.8 s after that,
		// so the bolt lands 1.3 s after this call if every source was idle and sound stayed on.
		// Invoke finds these methods by name, so their names must stay as written.
		Invoke ("GunClipOutSound", .3f);
	}

	public void GunShootSound ()
	{
        if (GameData.isSound)
        {
            // This uses the same restart throttle as the AK47 shot, but the threshold is
            // Player.ShootingInterval instead of a fixed 0.11 s.
            if (!ShootAudio.isPlaying || ShootAudio.time > Player.ShootingInterval)
            {
                ShootAudio.Play();
            }
        }
	}

	public void PlayerdDie ()
	{
		if (GameData.isSound && !dieAudio.isPlaying) {
			// Random.Range with int arguments excludes the upper bound, giving an index from 0 to
			// dieClips.Length - 1.
			int index = Random.Range (0, dieClips.Length);
			dieAudio.clip = dieClips [index];
			dieAudio.Play ();
		}
	}

	private void Start ()
	{
        // Start needs an object named GameSniper that carries GameSoundController; the single
        // clips are assigned from it only here.
        GameSoundController gameSoundController = GameObject.Find("GameSniper").GetComponent<GameSoundController>();
        dieClips = gameSoundController.dieClips;

        dieAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		dieAudio.loop = false;
		dieAudio.playOnAwake = false;
		// Indexing element 0 requires dieClips to hold at least one clip.
		dieAudio.clip = dieClips [0];
		dieAudio.volume = dieVolume;
		// With linear rolloff, loudness falls linearly with distance from this object between the
		// source's minimum and maximum distances.
		dieAudio.rolloffMode = AudioRolloffMode.Linear;

        Ak47ShootAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47ShootAudio.loop = false;
		Ak47ShootAudio.playOnAwake = false;
        Ak47ShootAudio.clip = gameSoundController.Ak47Shoot;
		Ak47ShootAudio.volume = Ak47ShootVolume;
		Ak47ShootAudio.rolloffMode = AudioRolloffMode.Linear;

        Ak47clipinAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47clipinAudio.loop = false;
		Ak47clipinAudio.playOnAwake = false;
        Ak47clipinAudio.clip = gameSoundController.Ak47clipin;
		Ak47clipinAudio.volume = Ak47clipinVolume;
		Ak47clipinAudio.rolloffMode = AudioRolloffMode.Linear;

        Ak47clipoutAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47clipoutAudio.loop = false;
		Ak47clipoutAudio.playOnAwake = false;
        Ak47clipoutAudio.clip = gameSoundController.Ak47clipout;
		Ak47clipoutAudio.volume = Ak47clipoutVolume;
		Ak47clipoutAudio.rolloffMode = AudioRolloffMode.Linear;

        Ak47boltpullAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		Ak47boltpullAudio.loop = false;
		Ak47boltpullAudio.playOnAwake = false;
        Ak47boltpullAudio.clip = gameSoundController.Ak47boltpull;
		Ak47boltpullAudio.volume = Ak47boltpullVolume;
		Ak47boltpullAudio.rolloffMode = AudioRolloffMode.Linear;

        ShootAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		ShootAudio.loop = false;
		ShootAudio.playOnAwake = false;
        ShootAudio.clip = gameSoundController.Shoot;
		ShootAudio.volume = ShootVolume;
		ShootAudio.rolloffMode = AudioRolloffMode.Linear;

        clipinAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		clipinAudio.loop = false;
		clipinAudio.playOnAwake = false;
        clipinAudio.clip = gameSoundController.clipin;
		clipinAudio.volume = clipinVolume;
		clipinAudio.rolloffMode = AudioRolloffMode.Linear;

        clipoutAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		clipoutAudio.loop = false;
		clipoutAudio.playOnAwake = false;
        clipoutAudio.clip = gameSoundController.clipout;
		clipoutAudio.volume = clipoutVolume;
		clipoutAudio.rolloffMode = AudioRolloffMode.Linear;

        boltpullAudio = gameObject.AddComponent("AudioSource") as AudioSource;
		boltpullAudio.loop = false;
		boltpullAudio.playOnAwake = false;
        boltpullAudio.clip = gameSoundController.boltpull;
		boltpullAudio.volume = boltpullVolume;
		boltpullAudio.rolloffMode = AudioRolloffMode.Linear;


	}

	private void Update ()
	{
	   
	}
}
