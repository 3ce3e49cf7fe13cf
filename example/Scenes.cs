/*
 * Builds the two scenes out of bare GameObjects through Host.Build, giving each script the named,
 * tagged and parented objects that its public fields and lookups expect. Load picks the builder by
 * name after clearing sliderHooks, which the builders refill so Commands can run a slider's
 * callback after moving it. Small helpers create objects (named, placed, hidden as pages or
 * numbered in series), hand them to Host.MakePrefab, give sound scripts named clips and generate
 * the gangster's fall animations. Start builds the player rig, the prefabs, three maps, the
 * GameSniper object and the menu, store, HUD and dialog objects, wiring each into its script's
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's scenes, built as the editor would load them: the objects that the scripts find by
/// name and tag and that their public fields point at, as blank placeholders (no art).
/// </summary>
public static class Scenes
{
	/// <summary>What a slider calls when it moves, as its inspector wiring says.</summary>
	public static readonly Dictionary<UISlider, Action> sliderHooks = new Dictionary<UISlider, Action>();

	public static void Load(string name)
	{
		// Cleared first so only sliders of the scene being built keep hooks; Commands looks
		// sliders up in this dictionary when sliding.
		sliderHooks.Clear();
		// Any other name logs an error and builds nothing.
		if (name == "LoadingFirst") Host.Build(Splash);
		else if (name == "Start") Host.Build(Start);
		else Debug.LogError("No scene named " + name);
	}

	/// <summary>
	/// Parent and tag are optional; without a parent the object sits at the scene root.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// The position is local to the parent, which is the world position when parent is null.
	/// </summary>
	static GameObject At(string name, GameObject parent, float x, float y, float z, string tag = null)
	{
		GameObject go = Make(name, parent, tag);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	static UILabel Label(string name, GameObject parent) { return Add<UILabel>(Make(name, parent)); }

	/// <summary>
	/// Pages start inactive unless asked otherwise, so everything under them is inactive in the
	/// hierarchy: Commands' look skips their labels, and tap prefers active objects of the same
	/// name.
	/// </summary>
	static GameObject Page(string name, GameObject parent = null, bool active = false)
	{
		GameObject go = Make(name, parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Names are numbered from 0, so Many("MenuGun", 9, page) gives MenuGun0 to MenuGun8.
	/// </summary>
	static GameObject[] Many(string name, int count, GameObject parent)
	{
		var all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = Make(name + i, parent);
		return all;
	}

	/// <summary>Every empty clip field of a sound script gets a placeholder clip named after it.</summary>
	static void Clips(Component c)
	{
		// Each public instance AudioClip field gets a clip named after the field, and each
		// AudioClip[] field gets two clips named after it plus 1 and 2. These names are what Host
		// reports to Commands, so they are what look lists as sounds.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
			else if (f.FieldType == typeof(AudioClip[]))
				f.SetValue(c, new[] { new AudioClip { name = f.Name + "1" }, new AudioClip { name = f.Name + "2" } });
		}
	}

	static GameObject Prefab(GameObject go) { return Host.MakePrefab(go); }

	/// <summary>A one-second clip that turns the parts, upright as they stand, by the fall about their object's origin.</summary>
	static AnimationClip FallClip(Quaternion fall, params Transform[] parts)
	{
		// Each part gets seven curves keyed at times 0 and 1, running from its current local
		// position with the identity rotation to that position turned by fall, with fall as its
		// rotation. For example, the head at (0, 1.7, 0) with Euler (90, 0, 0) ends at (0, 0,
		// 1.7). The curve path is the part's name, so parts must be direct children of the object
		// whose Animation plays the clip.
		var clip = new AnimationClip();
		string[] properties = { "localPosition.x", "localPosition.y", "localPosition.z", "localRotation.x", "localRotation.y", "localRotation.z", "localRotation.w" };
		foreach (Transform part in parts)
		{
			Vector3 p = part.localPosition, down = fall * p;
			float[] from = { p.x, p.y, p.z, 0, 0, 0, 1 }, to = { down.x, down.y, down.z, fall.x, fall.y, fall.z, fall.w };
			for (int i = 0; i < properties.Length; i++)
				clip.SetCurve(part.name, typeof(Transform), properties[i], new AnimationCurve(new Keyframe(0, from[i]), new Keyframe(1, to[i])));
		}
		return clip;
	}

	static void Splash()
	{
		// The splash scene is one root carrying the loading script, its BackGround child and
		// MaxFPS.
		GameObject root = Make("LoadingFirst");
		Add<LoadingFirst>(root).BackGround = Make("BackGround", root);
		Add<MaxFPS>(root);
	}

	static void Start()
	{
		// PlayerController is the rig root with PlayerObj, the main camera and CameraHolder as
		// children; each weapon receives it as playerController.
		GameObject rig = Make("PlayerController");
		GameObject playerObj = Make("PlayerObj", rig);
		Add<CharacterController>(playerObj);
		Add<BoxCollider>(playerObj).size = new Vector3(1, 2, 1);
		At("towardto", playerObj, 0, 0.5f, 0);
		// Tagged MainCamera, which is how Camera.main, used by look, finds it.
		GameObject cam = At("Main Camera", rig, 0, 0.6f, 0, "MainCamera");
		Add<Camera>(cam);
		Add<Skybox>(cam);
		CameraController camera = Add<CameraController>(cam);
		camera.starEulerY = 0;
		// Both curves run linearly from 0 to 1.
		camera.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		camera.curveLerpRotate = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		camera.cameraHolder = Make("CameraHolder", rig).transform;
		Add<Animation>(camera.cameraHolder.gameObject);
		camera.setSensitivity(0.5f);
		// The scope's and the open sight's poses turn with the view, so scoping keeps the aim.
		At("CameraSight", cam, 0, 0, 0);
		At("CameraMain", cam, 0, 0, 0);
		Make("_Player", playerObj);

		GameObject uiCam = At("UICamera", null, 0, 150, -10);
		UICamera.currentCamera = Add<Camera>(uiCam);
		Add<UICamera>(uiCam);

		// Pages.
		GameObject menuPage = Page("MenuPage", null, true);
		// Only MenuPage starts active; the store and play pages start hidden.
		GameObject storePage = Page("StorePage");
		GameObject playPage = Page("PlayPage");

		// Prefabs.
		GameObject medkit = Make("Medical", null, "Medical");
		Add<Medical>(medkit);
		Add<BoxCollider>(medkit).size = new Vector3(0.6f, 0.6f, 0.6f);
		Prefab(medkit);
		GameObject blood = Prefab(Make("Blood"));
		GameObject hitWall = Prefab(Make("HitWall"));
		GameObject bomb = Make("Bomb");
		Add<Rigidbody>(bomb);
		Prefab(bomb);
		var arms = new[] { Make("Arm"), Make("ArmFire") };
		foreach (GameObject arm in arms) { Add<UISprite>(arm); Prefab(arm); }

		// Nine slots, as many as GameData's gun arrays. Slot 8 is a bare prefab, and each other
		// slot gets a Player, SniperAnim and sound script, one Gun child, and the shared effect
		// and bomb prefabs.
		var weapons = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject w = Make("Weapon" + i);
			weapons[i] = w;
			if (i == 8) { Prefab(w); continue; }
			Add<Animation>(w);
			Player p = Add<Player>(w);
			SniperAnim anim = Add<SniperAnim>(w);
			Add<GunSoundController>(w);
			GameObject gun = Make("Gun", w);
			Add<Renderer>(gun);
			anim.gun = gun;
			p.gunObject = gun;
			p.shootPos = At("shootPos", w, 0, 0.5f, 0.8f).transform;
			p.fireEffect = Make("FireEffect", w);
			Add<ParticleSystem>(p.fireEffect);
			p.hitWallEffect = hitWall;
			p.bleedEffect = blood;
			p.bomb = bomb;
			p.playerController = rig;
			// -1 sets every bit, so the mask covers all layers.
			p.layerMask = -1;
			p.armGuiTextureObjs = new[] { arms[0], arms[1] };
			Prefab(w);
		}

		// Tagged Gangsters, one of the tags look counts; Head and Body carry their own tags and
		// box colliders.
		GameObject gangster = Make("Gangster", null, "Gangsters");
		GangsterS g = Add<GangsterS>(gangster);
		Animation gangsterAnimation = Add<Animation>(gangster);
		Add<GangsterAnimS>(gangster);
		Add<GangsterSoundControllerS>(gangster);
		Add<NavMeshAgent>(gangster);
		Add<CharacterController>(gangster);
		BoxCollider head = Add<BoxCollider>(At("Head", gangster, 0, 1.7f, 0, "GangsterHead"));
		head.size = new Vector3(0.4f, 0.4f, 0.4f);
		BoxCollider body = Add<BoxCollider>(At("Body", gangster, 0, 0.8f, 0, "GangsterBody"));
		body.size = new Vector3(0.8f, 1.4f, 0.5f);
		// The die clips lay the body down about its feet: forward, back, to its left or right; crouching, forward.
		var falls = new Dictionary<string, Vector3>
		{
			{ "die_crouch_AK47", new Vector3(90, 0, 0) }, { "die_crouch_ShotGun", new Vector3(90, 0, 0) },
			{ "die_frontdown", new Vector3(90, 0, 0) }, { "die_backdown", new Vector3(-90, 0, 0) },
			{ "die_leftdown", new Vector3(0, 0, 90) }, { "die_rightdown", new Vector3(0, 0, -90) },
		};
		// Each die clip is added under its name and lays Head and Body down about the gangster's
		// origin; die_leftdown, for instance, turns them 90 degrees about z.
		foreach (var fall in falls) gangsterAnimation.AddClip(FallClip(Quaternion.Euler(fall.Value), head.transform, body.transform), fall.Key);
		g.ak47Obj = Make("AK47", gangster);
		g.ak47ShootPos = At("AK47ShootPos", g.ak47Obj, 0, 1.3f, 0.6f).transform;
		g.shotGunObj = Make("ShotGun", gangster);
		g.shotGunShootPos = At("ShotGunShootPos", g.shotGunObj, 0, 1.3f, 0.6f).transform;
		g.fireEffect = Make("GangsterFire", gangster);
		Add<ParticleSystem>(g.fireEffect);
		g.bfObj = Make("Bf", gangster);
		Prefab(gangster);

		// Maps 1 to 3: the player at the origin facing +z, the gangsters' points ahead of it.
		var maps = new GameObject[3];
		// Each map is tagged MAP and all its points share per-map tags such as GangstersPoint2, so
		// they are found by tag rather than by a unique name. The floor's top sits at y = -1 and
		// the wall stands 60 ahead.
		for (int m = 1; m <= 3; m++)
		{
			GameObject map = Make("Scene" + m, null, "MAP");
			Add<BoxCollider>(At("Floor", map, 0, -1.5f, 0)).size = new Vector3(200, 1, 200);
			Add<BoxCollider>(At("Wall", map, 0, 2, 60)).size = new Vector3(200, 10, 1);
			At("PlayerPos" + m, map, 0, 0, 0, "PlayerPos" + m);
			At("PlayerHidePos" + m, map, 0, 0, -1, "PlayerHidePos" + m);
			float[] xs = { 0, 0, 0, 3, -3, 0 };
			// Six gangster points at z = 15 + 3i: i = 3 gives (3, 0, 24) and the last is (0, 0,
			// 30).
			for (int i = 0; i < xs.Length; i++) At("GangstersPoint" + m, map, xs[i], 0, 15 + 3 * i, "GangstersPoint" + m);
			At("GangstersHidePoint" + m, map, 0, 0, 30, "GangstersHidePoint" + m);
			At("GangstersHidePoint" + m, map, 4, 0, 26, "GangstersHidePoint" + m);
			At("MedicalPos" + m, map, 0, 0, 5, "MedicalPos" + m);
			// What Host.MakePrefab returns is kept for the store's maps.
			maps[m - 1] = Prefab(map);
		}

		// The GameSniper object.
		GameObject sniper = Make("GameSniper");
		// The GameSniper object also carries both sound controllers with placeholder clips, and
		// the gangster manager, which gets the gangster object's transform.
		GameSniper gs = Add<GameSniper>(sniper);
		gs.playerControllerRotation = Quaternion.identity;
		gs.medical = medkit.transform;
		gs.weapons = weapons;
		gs.skybox1 = new Material { name = "skybox1" };
		gs.skybox2 = new Material { name = "skybox2" };
		Clips(Add<GameSoundController>(sniper));
		Clips(Add<GameSoundController2>(sniper));
		Add<GangsterManagerS>(sniper).gangster = gangster.transform;

		// Menu.
		MenuSniper menu = Add<MenuSniper>(Make("MenuSniper"));
		menu.menuObj = menuPage;
		menu.storeObj = storePage;
		// Nine menu gun slots, one per gun index; Map1 to Map3 below are named objects with no
		// script.
		menu.gunsObj = Many("MenuGun", 9, menuPage);
		menu.medicalCount = Label("MenuMedicalCount", menuPage);
		menu.coinsCount = Label("MenuCoinsCount", menuPage);
		menu.mode = Label("MenuMode", menuPage);
		menu.SoundOpen = Make("SoundOpen", menuPage);
		menu.SoundClose = Make("SoundClose", menuPage);
		menu.allMapUnlock = Make("AllMapUnlock", menuPage);
		menu.FreeCoins = Label("MenuFreeCoins", menuPage);
		foreach (string b in new[] { "Map1", "Map2", "Map3" }) Make(b, menuPage);

		// Store.
		Store store = Add<Store>(Make("Store"));
		store.menuObj = menuPage;
		store.storeObj = storePage;
		store.playObj = playPage;
		store.storeSetting = Page("StoreSetting", storePage);
		store.storeMedical = Page("StoreMedical", storePage);
		store.storeWeapons = Page("StoreWeapons", storePage);
		store.storeCoins = Page("StoreCoins", storePage);
		store.storeBuyBullets = Page("StoreBuyBullets", storePage);
		store.tabObjs = new[] { Make("TabCoins", storePage), Make("TabWeapon", storePage), Make("TabMedical", storePage), Make("TabSetting", storePage) };
		store.tabBgObj = Make("TabBg", storePage);
		store.medicalCount = Label("StoreMedicalCount", storePage);
		store.coinsCount = Label("StoreCoinsCount", storePage);
		store.defense = Label("StoreDefense", storePage);
		store.damage = Label("StoreDamage", storePage);
		GameObject wp = store.storeWeapons;
		// The store lists eight guns, StoreGun0 to StoreGun7, one fewer than the menu and HUD.
		store.weaponObjs = Many("StoreGun", 8, wp);
		store.bulletCount1 = Label("BulletCount1", wp);
		store.bulletCount2 = Label("BulletCount2", wp);
		store.buyBulletGun1 = new[] { Make("BuyBullet1", wp) };
		store.buyBulletGun2 = new[] { Make("BuyBullet2", wp) };
		store.buyAndUseGun1 = Label("BuyAndUseGun1", wp);
		store.buyAndUseGun2 = Label("BuyAndUseGun2", wp);
		store.bullet = Make("Bullet", wp);
		store.bomb = Make("BombIcon", wp);
		store.unlockTexture1 = Make("UnlockTexture1", wp);
		store.unlockTexture2 = Make("UnlockTexture2", wp);
		store.unlockAllGuns = Make("UnlockAllGuns", wp);
		store.unlockAllGunsLabel = Make("UnlockAllGunsLabel", wp);
		GameObject bb = store.storeBuyBullets;
		store.gunBulletPrice = Label("GunBulletPrice", bb);
		store.needCoins = Label("NeedCoins", bb);
		store.buyBulletCount = Add<UIInput>(Make("BuyBulletCount", bb));
		store.buyBulletCount.label = Label("BuyBulletCountLabel", bb);
		// Both count inputs start at "1" until Commands' type replaces the text.
		store.buyBulletCount.text = "1";
		store.bullet2 = Make("Bullet2", bb);
		store.bomb2 = Make("Bomb2", bb);
		GameObject st = store.storeSetting;
		store.SelectMode = Make("SelectMode", st).transform;
		store.sensitivity = Add<UISlider>(Make("Sensitivity", st));
		// Each slider is registered with the method its script runs on change; slide calls it
		// after setting the value.
		sliderHooks[store.sensitivity] = store.OnSensitivity;
		store.sensitivityLabel = Label("SensitivityLabel", st);
		store.gIntelligent = Add<UISlider>(Make("Intelligent", st));
		sliderHooks[store.gIntelligent] = store.OnTerroristsIntelligent;
		store.gIntelligentLabel = Label("IntelligentLabel", st);
		store.customObjs = new[] { Make("CustomCountRow", st), Make("CustomCountButtons", st) };
		store.gCount = Label("GangsterCount", store.customObjs[0]);
		GameObject sm = store.storeMedical;
		store.mCount = Add<UIInput>(Make("MedicalBuyCount", sm));
		store.mCount.label = Label("MedicalBuyCountLabel", sm);
		store.mCount.text = "1";
		store.mNeedCoins = Label("MedicalNeedCoins", sm);
		// Five objects, FreeeCoins1 to FreeeCoins5, with no component.
		for (int i = 1; i <= 5; i++) Make("FreeeCoins" + i, store.storeCoins);
		store.maps = maps;

		// Play HUD.
		Play play = Add<Play>(Make("Play"));
		play.playObj = playPage;
		play.menuObj = menuPage;
		play.gunsObj = Many("HudGun", 9, playPage);
		play.backObj = Make("Back", playPage);
		play.hideObj = Make("Hide", playPage);
		play.noHideObj = Make("NoHide", playPage);
		play.medicalObj = Make("MedicalButton", playPage);
		Add<UISprite>(play.medicalObj);
		play.switchObj = Make("Switch", playPage);
		play.gunClip = Label("GunClip", playPage);
		play.clipObj = Make("ClipButton", playPage);
		Add<UISprite>(play.clipObj);
		play.medicalCount = Label("HudMedicalCount", playPage);
		play.coinsCount = Label("HudCoinsCount", playPage);
		play.levelObj = Make("LevelIcon", playPage);
		play.level = Label("Level", playPage);
		play.bloodV = Label("Life", playPage);
		play.bloodValue = Add<UISprite>(Make("LifeBar", playPage));
		play.cameraFovS = Add<UISlider>(Make("Zoom", playPage));
		// The zoom slider starts inactive but stays registered, so slide can still find it and run
		// DoCameraFovS while it is hidden.
		play.cameraFovS.gameObject.SetActive(false);
		sliderHooks[play.cameraFovS] = play.DoCameraFovS;
		play.kulou = Label("EnemiesLeft", playPage);
		// Named objects with no component.
		foreach (string b in new[] { "Sight", "FireButton", "ReloadButton", "SightButton" }) Make(b, playPage);

		// Dialogs.
		Msg msg = Add<Msg>(Make("Msg"));
		// The dialog pages carry the names look checks for open dialogs: MsgDialog, MsgAllDialog
		// and UnlockDialog. The Message page is not among them.
		msg.msgObj = Page("MsgDialog");
		msg.msgLabel = Label("MsgText", msg.msgObj);
		msg.OkButton = Make("Ok", msg.msgObj);
		msg.Ok2Button = Make("Ok2", msg.msgObj);
		msg.CancelButton = Make("Cancel", msg.msgObj);

		MsgAll msgAll = Add<MsgAll>(Make("MsgAll"));
		msgAll.msgAll = Page("MsgAllDialog");
		msgAll.msgLabel = Label("MsgAllText", msgAll.msgAll);
		msgAll.wpSprite = Add<UISprite>(Make("OfferedGun", msgAll.msgAll));

		ShowMsg showMsg = Add<ShowMsg>(Make("ShowMsg"));
		showMsg.showMsg = Page("UnlockDialog");
		showMsg.msg = Label("UnlockText", showMsg.showMsg);
		showMsg.BuyMapMessage = Label("UnlockPrice", showMsg.showMsg);

		ShowMessage showMessage = Add<ShowMessage>(Make("ShowMessage"));
		showMessage.uiMessage = Page("Message");
		showMessage.guiText = Label("MessageText", showMessage.uiMessage);
	}
}
