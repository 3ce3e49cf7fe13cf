/*
 * Plays the player's gun sounds, choosing a clip set by GameData.curSelectedGun. ShootSound and
 * ClipSound are the public entry points and dispatch on the gun index. Guns 0, 1 and 3 share the
 * AWP set, 2 uses Scout, 4 uses Sg550 and 5 uses G3sg. The private steps chain bolt, clip-out and
 * clip-in sounds with Invoke delays, and each step re-checks GameData.isSound. Start must run
 * first, since it creates every AudioSource from GameSoundController clips.
 */
using UnityEngine;

public class GunSoundController : MonoBehaviour
{

	private AudioSource AWPboltAudio;
	private AudioSource AWPclipinAudio;
	private AudioSource AWPclipoutAudio;
	private AudioSource AWPShootAudio;
	private AudioSource G3sgclipinAudio;
	private AudioSource G3sgclipoutAudio;
	private AudioSource G3sgShootAudio;
	/// <summary>
	/// Start caches this, and the G3sg methods read it again at play time to swap clips.
	/// </summary>
	private GameSoundController gameSoundController;
	private AudioSource pickUpGunAudio;
	private AudioSource ScoutboltAudio;
	private AudioSource ScoutclipinAudio;
	private AudioSource ScoutclipoutAudio;
	private AudioSource ScoutShootAudio;
	private AudioSource Sg550boltAudio;
	private AudioSource Sg550clipinAudio;
	private AudioSource Sg550clipoutAudio;
	private AudioSource Sg550ShootAudio;

	private void AWPBoltSound ()
	{
		// Unlike the gangsters' AK47 sounds, there is no isPlaying check here, so every call
		// restarts the clip.
		if (GameData.isSound) {
			AWPboltAudio.Play ();
		}
	}

	private void AWPClipInSound ()
	{
		if (GameData.isSound) {
			AWPclipinAudio.Play ();
		}
	}

	private void AWPClipSound ()
	{
		if (GameData.isSound) {
			AWPclipoutAudio.Play ();
			// The AWP reload has no bolt step: clip-in follows 1.6 s after clip-out.
			Invoke ("AWPClipInSound", 1.6f);
		}
	}

	private void AWPShootSound ()
	{
		if (GameData.isSound) {
			AWPShootAudio.Play ();
			// The bolt follows each shot by 0.6 s; two shots 0.3 s apart give bolt starts at 0.6
			// and 0.9 s, and the second cuts off the first.
			Invoke ("AWPBoltSound", 0.6f);
		}
	}

	public void BoltpullSound ()
	{

	}

	public void ClipInSound ()
	{

	}

	public void ClipSound ()
	{
		// Guns 0, 1 and 3 share the AWP clip-out and clip-in pair; an index outside 0 to 5 plays
		// nothing.
		switch (GameData.curSelectedGun) {
		case 0:
		case 1:
		case 3:
		
			AWPClipSound ();
			break;
		case 2:
		
			ScoutClipSound ();
			break;
		case 4:
		
			// The Sg550 reload starts 0.4 s late, then plays clip-out, clip-in 1.1 s later and
			// bolt 1.4 s after that, ending 2.9 s after this call.
			Invoke ("Sg550ClipSound", 0.4f);
			break;
		case 5:
		
			// The G3sg reload opens with the bolt: bolt at 0, clip-out at 1.5 s, clip-in at 2.6 s
			// and the closing bolt at 3.4 s.
			G3sgBoltSound ();
			break;
		}

	}

	private void G3sgBoltSound ()
	{
		if (GameData.isSound) {
			// G3sgclipinAudio carries both the bolt and clip-in clips, so each step sets the clip
			// it needs before Play; without this, the step would replay whatever clip the previous
			// step left.
			G3sgclipinAudio.clip = gameSoundController.G3sgbolt;
			G3sgclipinAudio.Play ();
			Invoke ("G3sgClipSound", 1.5f);
		}
	}

	private void G3sgBoltSoundEnd ()
	{
		if (GameData.isSound) {
            G3sgclipinAudio.clip = gameSoundController.G3sgbolt;
			G3sgclipinAudio.Play ();
		}
	}

	private void G3sgClipInSound ()
	{
		if (GameData.isSound) {
            G3sgclipinAudio.clip = gameSoundController.G3sgclipin;
			G3sgclipinAudio.Play ();

			Invoke ("G3sgBoltSoundEnd", 0.8f);
		}
	}

	private void G3sgClipSound ()
	{
		// Each step re-checks GameData.isSound, so turning sound off mid-reload stops the
		// remaining steps from playing and from scheduling the next one.
		if (GameData.isSound) {
			G3sgclipoutAudio.Play ();

			Invoke ("G3sgClipInSound", 1.1f);
		}

	}

	private void G3sgShootSound ()
	{
		if (GameData.isSound) {
			// Rapid calls restart the shot only once it has finished or more than 0.11 s of it has
			// played.
			if (!G3sgShootAudio.isPlaying || G3sgShootAudio.time > 0.11f) {
				G3sgShootAudio.Play ();
			}
		}
	}

	private void ScoutBoltSound ()
	{
		if (GameData.isSound) {
			ScoutboltAudio.Play ();
		}
	}

	private void ScoutClipInSound ()
	{
		if (GameData.isSound) {
			ScoutclipinAudio.Play ();
		}
	}

	private void ScoutClipSound ()
	{
		if (GameData.isSound) {
			ScoutclipoutAudio.Play ();
			Invoke ("ScoutClipInSound", 1.1f);
		}
	}

	private void ScoutShootSound ()
	{
		if (GameData.isSound) {
			ScoutShootAudio.Play ();
			// The Scout uses the same 0.6 s shot-then-bolt pattern as the AWP.
			Invoke ("ScoutBoltSound", 0.6f);
		}
	}

	private void Sg550BoltSound ()
	{
		if (GameData.isSound) {
			Sg550boltAudio.Play ();
		}
	}

	private void Sg550ClipInSound ()
	{
		if (GameData.isSound) {
			Sg550clipinAudio.Play ();
			Invoke ("Sg550BoltSound", 1.4f);
		}
	}

	private void Sg550ClipSound ()
	{
		if (GameData.isSound) {
			Sg550clipoutAudio.Play ();

			Invoke ("Sg550ClipInSound", 1.1f);
		}
	}

	private void Sg550ShootSound ()
	{
		if (GameData.isSound) {
			Sg550ShootAudio.Play ();
			// Sg550BoltSound serves both the bolt after a shot here and the end of the reload
			// chain.
			Invoke ("Sg550BoltSound", 0.6f);
		}
	}

	public void ShootSound ()
	{
		// The gun-index mapping matches ClipSound; every shoot step except the G3sg one schedules
		// a bolt sound 0.6 s later.
		switch (GameData.curSelectedGun) {
		case 0:
		case 1:
		case 3:
		
			AWPShootSound ();
			break;
		case 2:
            
			ScoutShootSound ();
			break;
		case 4:
            
			Sg550ShootSound ();
			break;
		case 5:
            
			G3sgShootSound ();
			break;
		}
	}

	private void Start ()
	{
		// Start requires an object named GameSniper with GameSoundController; until Start runs,
		// the AudioSource fields are null.
		gameSoundController = GameObject.Find ("GameSniper").GetComponent<GameSoundController> ();   

		AWPShootAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		AWPShootAudio.loop = false;
		AWPShootAudio.playOnAwake = false;
		AWPShootAudio.clip = gameSoundController.AWPShoot;
		// Rolloff is left at the AudioSource default for every source here.
		AWPShootAudio.volume = 1f;
		

		AWPclipinAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		AWPclipinAudio.loop = false;
		AWPclipinAudio.playOnAwake = false;
		AWPclipinAudio.clip = gameSoundController.AWPclipin;
		AWPclipinAudio.volume = 1f;
		

		AWPclipoutAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		AWPclipoutAudio.loop = false;
		AWPclipoutAudio.playOnAwake = false;
		AWPclipoutAudio.clip = gameSoundController.AWPclipout;
		AWPclipoutAudio.volume = 1f;
		

		AWPboltAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		AWPboltAudio.loop = false;
		AWPboltAudio.playOnAwake = false;
		AWPboltAudio.clip = gameSoundController.AWPbolt;
		AWPboltAudio.volume = 1f;
		

		ScoutShootAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		ScoutShootAudio.loop = false;
		ScoutShootAudio.playOnAwake = false;
		ScoutShootAudio.clip = gameSoundController.ScoutShoot;
		ScoutShootAudio.volume = 1f;
		

		ScoutclipinAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		ScoutclipinAudio.loop = false;
		ScoutclipinAudio.playOnAwake = false;
		ScoutclipinAudio.clip = gameSoundController.Scoutclipin;
		ScoutclipinAudio.volume = 1f;
		

		ScoutclipoutAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		ScoutclipoutAudio.loop = false;
		ScoutclipoutAudio.playOnAwake = false;
		ScoutclipoutAudio.clip = gameSoundController.Scoutclipout;
		ScoutclipoutAudio.volume = 1f;
		

		ScoutboltAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		ScoutboltAudio.loop = false;
		ScoutboltAudio.playOnAwake = false;
		ScoutboltAudio.clip = gameSoundController.Scoutbolt;
		ScoutboltAudio.volume = 1f;
		

		Sg550ShootAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		Sg550ShootAudio.loop = false;
		Sg550ShootAudio.playOnAwake = false;
		Sg550ShootAudio.clip = gameSoundController.Sg550Shoot;
		Sg550ShootAudio.volume = 1f;
		

		Sg550clipinAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		Sg550clipinAudio.loop = false;
		Sg550clipinAudio.playOnAwake = false;
		Sg550clipinAudio.clip = gameSoundController.Sg550clipin;
		Sg550clipinAudio.volume = 1f;


		Sg550clipoutAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		Sg550clipoutAudio.loop = false;
		Sg550clipoutAudio.playOnAwake = false;
		Sg550clipoutAudio.clip = gameSoundController.Sg550clipout;
		Sg550clipoutAudio.volume = 1f;
		

		Sg550boltAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		Sg550boltAudio.loop = false;
		Sg550boltAudio.playOnAwake = false;
		Sg550boltAudio.clip = gameSoundController.Sg550bolt;
		Sg550boltAudio.volume = 1f;
		

		G3sgShootAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		G3sgShootAudio.loop = false;
		G3sgShootAudio.playOnAwake = false;
		G3sgShootAudio.clip = gameSoundController.G3sgShoot;
		G3sgShootAudio.volume = 1f;
		

		G3sgclipinAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		G3sgclipinAudio.loop = false;
		G3sgclipinAudio.playOnAwake = false;
		// G3sgBoltSound replaces this initial clip before the first reload plays it.
		G3sgclipinAudio.clip = gameSoundController.G3sgclipin;
		G3sgclipinAudio.volume = 1f;
		

		G3sgclipoutAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		G3sgclipoutAudio.loop = false;
		G3sgclipoutAudio.playOnAwake = false;
		G3sgclipoutAudio.clip = gameSoundController.G3sgclipout;
		G3sgclipoutAudio.volume = 1f;
		

		pickUpGunAudio = gameObject.AddComponent ("AudioSource") as AudioSource;
		pickUpGunAudio.loop = false;
		pickUpGunAudio.playOnAwake = false;
		pickUpGunAudio.clip = gameSoundController.pickUpGun;
		pickUpGunAudio.volume = 1f;

    }

    private void Update ()
	{   
       
    }
}
