/*
 * Plays first-person weapon animations for draw, reload, fire and grenade use, and picks the
 * grenade sequence when the selected gun is BOMB. Actions that clear bShoot block firing until
 * Update sees no animation playing; it then sends setShoot true up the hierarchy.
 */
using UnityEngine;

public class SniperAnim : MonoBehaviour {
	public GameObject gun;
	private bool bShoot = true;

	void Awake () {
		animation.Stop();
	}

	private void DeployBomb(){
		bShoot = false;
		animation.CrossFade("deploy");
	}

	public void draw(){
		if( GameData.curSelectedGun == (int)GUNS.BOMB  ){
			DeployBomb();
		} else {
			bShoot = false;
			animation.Play("draw");
		}
	}

	public void idle(){
		animation.CrossFade("idle");
	}

	private void PullinBomb(){
		animation["pullpin"].speed = 1.5f;
		animation.CrossFade("pullpin");
		// The grenade chain plays pullpin, then throwBomb after 1.2 s, which crossfades throw and
		// calls DeployBomb 0.5 s later.
		Invoke("throwBomb",1.2f);
	}

	public void reload(){
		if( GameData.curSelectedGun == (int)GUNS.BOMB ){
			bShoot = false;
		} else {
			bShoot = false;
			animation.Play("reload");
		}
	}

	public void shoot1(){
		if( GameData.curSelectedGun  == (int)GUNS.BOMB ){
			PullinBomb();
		} else {
			// Only the DESERTEAGLE can fire again without waiting for the shot animation to end.
			if( GameData.curSelectedGun != (int)GUNS.DESERTEAGLE ){
				bShoot = false;
			}
			animation.Stop();
			animation["shoot1"].speed = 1.0f;
			animation.CrossFade("shoot1");
		}
	}

	public void shootEmpty(){
		animation.Stop();
		animation.Play("shoot_empty");
	}

	public void shootFast(){
		animation["shootfast"].speed = 1.0f;
		animation.Play("shootfast");
	}

	void Start () {
		if( GameData.curSelectedGun == (int)GUNS.AWPNEW2 && gun!=null){
			gun.renderer.material.mainTexture = (Texture)Resources.Load("awp3");
		}
	}

	private void throwBomb(){
		Messenger.Broadcast("PlayGrenadeWarn");
		animation["throw"].speed = 1.5f;
		animation.CrossFade("throw");
		Invoke("DeployBomb",0.5f);
	}
	
	void Update () {
		if( !bShoot && !animation.isPlaying ){
			bShoot = true;
			gameObject.SendMessageUpwards("setShoot",true);
		}
	}
}
