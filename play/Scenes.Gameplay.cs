// Scene builders for the single game: GameplayIntro, Gameplay and GameplayVR.
using System.Collections.Generic;
using System.Linq;
using MeshDistortLite;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void GameplayIntro()
    {
        GameIntro intro = Make.Add<GameIntro>("GameIntro");
        intro.distortGO = Make.Obj("Room", intro.transform).transform;
        Distort distort = intro.distortGO.gameObject.AddComponent<Distort>();
        // Distort gets one enabled entry, but it and AnimatedDistort start disabled.
        distort.distort.Add(new DistortData { enabled = true });
        distort.enabled = false;
        intro.distortGO.gameObject.AddComponent<AnimatedDistort>().enabled = false;
        intro.distortrionTime = 2f;
        intro.maxDistortion = 10f;
        intro.light = Make.Add<Light>("Light", intro.transform, 0, 3, 0);
        Transform canvas = Make.UI("Canvas").transform;
        intro.blackBackground = Make.Image("BlackBackground", canvas);
        intro.blackBackground.color = Color.clear;
        // VR turns off the play button and turns on the gaze targets. Select hides each target and
        // keeps it in the array.
        intro.vrDisableGO = new[] { Make.Button("PlayBtn", canvas, intro.StartRoomAnimation).gameObject };
        intro.vrEnableGO = GazeTargets().Select(Make.Hidden).ToArray();

        Player player = Eye(out SoundManager sound);
        intro.player = player.transform;
        // raycastScript and gaze are the same component. It starts disabled.
        RaycasterIntro gaze = player.raycastScript = player.gameObject.AddComponent<RaycasterIntro>();
        gaze.enabled = false;
        gaze.soundManagerScript = sound;
        gaze.playerScript = player;
        gaze.gameIntroScript = intro;
        // The gaze pointer starts with an empty fill.
        gaze.raycastPointerImage = Make.Image("RaycastPointerImage", canvas, 0f);
    }

    public static void Gameplay(bool vr)
    {
        GameObject manager = Make.Obj("GameManager");
        MainGame main = manager.AddComponent<MainGame>();
        UI_Manager ui = manager.AddComponent<UI_Manager>();
        Waves waves = manager.AddComponent<Waves>();
        main.ghosts = new[] { Ghost() };
        // ghostContainer and ghostSpawner share one transform.
        main.ghostContainer = waves.ghostSpawner = Make.Obj("GhostContainer").transform;
        Player player = main.playerScript = Eye(out SoundManager sound);
        // The reference is set, but the RaycasterIntro sits on an inactive object, so it does not
        // run in this scene.
        player.raycastScript = Make.Hidden(Make.Obj("RaycasterIntro")).AddComponent<RaycasterIntro>();

        Transform canvas = Make.UI("Canvas").transform;
        // Both banners start hidden and hide themselves 2 s into their animation.
        waves.wavesAnimGO = Shown(Make.UI("WavesAnim", canvas), 2f);
        waves.goodJob = Shown(Make.UI("GoodJob", canvas), 2f).AddComponent<Image>();
        waves.imagesGoodJob = new[] { new Sprite(), new Sprite() };
        Transform hud = (ui.gameplayUI = Make.Hidden(Make.UI("GameplayUI", canvas))).transform;
        ui.scoreTxt = Make.Text("ScoreTxt", hud, "0");
        ui.forceBar = Make.Image("ForceBar", hud, 0.5f);
        ui.fearBGPanel = Make.Image("FearBGPanel", hud);
        ui.fearBGPanel.color = new Color(1f, 1f, 1f, 0f);
        ui.waveBar = Make.Text("WaveBar", hud, "1");
        ui.coinTxt = Make.Text("CoinTxt", hud, "0");
        Text fps = Make.Text("FpsText", hud);
        fps.gameObject.AddComponent<CheckPerformance>().fpsText = fps;
        ui.superPowerAddScore = new[] { 10f, 15f };
        // new float[2] is two zeros, so VR earns nothing per second. Otherwise each power gains
        // 0.5.
        ui.superPowerScorePerSecond = vr ? new float[2] : new[] { 0.5f, 0.5f };
        ui.superPowerScorePerDead = 1f;
        for (int i = 0; i < 2; i++)
        {
            // The lambda needs its own copy. Capturing i would make every button use its final
            // value, 2.
            int k = i;
            Button button = Make.Button("SuperPower" + i, hud, () => player.SuperPower(k));
            // superScript, superPowerUpImg and superPowerUpNumber are indexed 0 and 1, so each
            // must already hold two slots.
            SuperPower power = ui.superScript[i] = button.gameObject.AddComponent<SuperPower>();
            // Appended after the SuperPower(k) listener, so PowerHasUsed runs second.
            button.onClick.AddListener(power.PowerHasUsed);
            power.color = i == 0 ? Color.red : Color.blue;
            power.superBG = Make.Image("SuperBG" + i, button.transform);
            power.superBG.color = Color.clear;
            ui.superPowerUpImg[i] = Make.Image("SuperPowerUpImg" + i, button.transform, 0f);
            ui.superPowerUpNumber[i] = Make.Text("SuperPowerUpNumber" + i, button.transform, "0");
        }
        // Indexes 0 to 4 follow the weapon order built in Weapons.
        for (int i = 0; i < 5; i++) { int k = i; Make.Button("ChangeWeapon" + i, hud, () => player.ChangeWeapon(k)); }
        // Shoot has no Button. It reacts only to press and release through the OnPointer pair.
        Play.OnPointer(Make.UI("Shoot", hud), player.ShootPress, player.ShootRelease);
        Make.Button("Pause", hud, ui.Pause);

        ui.normalRadar = Make.Hidden(Make.UI("NormalRadar", hud));
        Make.UI("Radar", ui.normalRadar.transform).AddComponent<RadarRotate>();
        ui.joystickRadar = Make.Hidden(Make.UI("JoystickRadar", hud));
        Make.UI("Radar", ui.joystickRadar.transform).AddComponent<RadarRotate>();
        // The joystick's background is an Image on its own object. Its knob is a child.
        Joystick joystick = Make.UI("Joystick", ui.joystickRadar.transform).AddComponent<Joystick>();
        joystick.bgImg = joystick.gameObject.AddComponent<Image>();
        joystick.joystickImg = Make.Image("JoystickImg", joystick.transform);
        joystick.cameraMovementScript = player.GetComponent<CameraMovement>();

        ui.PauseUI = Make.Hidden(Make.UI("PauseUI", canvas));
        Make.Button("Resume", ui.PauseUI.transform, ui.Resume);
        Make.Button("Restart", ui.PauseUI.transform, ui.Restart);
        Make.Button("Exit", ui.PauseUI.transform, ui.Exit);
        ui.UILostDesactivate = new[] { player.weaponHolder.gameObject };
        // In VR the lost panel is a plain object outside the canvas. Otherwise it is UI under the
        // canvas.
        ui.lostUI = Make.Hidden(vr ? Make.Obj("LostUI") : Make.UI("LostUI", canvas));
        Transform lost = ui.lostUI.transform;
        ui.finalScoreTxt = Make.Text("FinalScoreTxt", lost);
        if (!vr)
        {
            ui.maxScoreTxt = Make.Text("MaxScoreTxt", lost);
            Make.Button("Restart", lost, ui.Restart);
            Make.Button("Exit", lost, ui.Exit);
            // The rest is for VR only.
            return;
        }
        // VR: the lost panel stands in front of the camera with 3D scores and gaze buttons.
        ui.itsVR = true;
        ui.lostUI.AddComponent<Lost>().playerCamera = player.transform;
        ui.finalScore3DTxt = Make.Add<TextMesh>("FinalScore3DTxt", lost, 0, 1);
        ui.maxScoreMesh = Make.Add<TextMesh>("MaxScoreMesh", lost, 0, 0.5f);
        // Solid gaze spheres of radius 0.8, 2 to the left and 2 to the right of the panel.
        Make.Sphere(Make.Obj("RestartBtn", lost, -2), 0.8f);
        Make.Sphere(Make.Obj("QuitBtn", lost, 2), 0.8f);
        // A second set of gaze targets, left visible here. The returned list is not needed.
        GazeTargets();
        Raycaster raycaster = player.gameObject.AddComponent<Raycaster>();
        raycaster.soundManagerScript = sound;
        raycaster.raycastPointerImage = Make.Image("RaycastPointerImage", canvas, 0f);
    }

    // The sound manager, the power-view camera and the camera (tag Player, trigger collider) with
    // CameraMovement and Player: weapon holder, change animator, weapons and super powers.
    static Player Eye(out SoundManager sound)
    {
        sound = Make.Add<SoundManager>("SoundManager");
        Make.Audio(sound.gameObject);
        sound.buttonClick = Make.Clip("button_click");
        sound.buttonClickBack = Make.Clip("button_click_back");
        sound.ballShoot = Make.Clip("ball_shoot");
        sound.laserShoot = Make.Clip("laser_shoot");
        sound.explotion = Make.Clip("explotion");
        sound.freeze = Make.Clip("freeze");
        sound.shutgun = Make.Clip("shutgun");

        GameObject eye = Make.Obj("Player");
        eye.tag = "Player";
        // The trigger sphere of radius 1 lets other colliders pass through the camera while still
        // reporting contact.
        Make.Sphere(eye, 1f, true);
        Camera camera = eye.AddComponent<Camera>();
        eye.AddComponent<CameraMovement>();
        Player player = eye.AddComponent<Player>();
        player.cameraView = eye.transform;
        // Camera space: 0.3 right, 0.3 down, 0.5 ahead.
        player.weaponHolder = Make.Obj("WeaponHolder", eye.transform, 0.3f, -0.3f, 0.5f).transform;
        player.weaponChangeAnim = player.weaponHolder.gameObject.AddComponent<Animator>();
        player.weaponPrefab = Weapons();
        player.superPowers = Powers();
        player.superPowerStartPos = Make.Obj("SuperPowerStartPos").transform;

        CameraPowerView view = Make.Add<CameraPowerView>("PowerViewCamera");
        // Disabled so the player's camera is the only one rendering at start.
        view.gameObject.AddComponent<Camera>().enabled = false;
        // At (0, 40, -40) pitched 45°, the view points straight at the origin, since the drop of
        // 40 equals the run of 40.
        view.powerViewCameraPos = Make.Obj("PowerViewCameraPos", null, 0, 40, -40).transform;
        view.powerViewCameraPos.rotation = Quaternion.Euler(45f, 0f, 0f);
        view.mainCameraScript = eye.transform;
        view.playerCamera = camera;
        player.cameraViewScript = view;
        return player;
    }

    // The super powers: trigger spheres that grow from the player to meet the ghosts.
    static GameObject[] Powers()
    {
        AtomicBlast atomic = Make.Prefab(Make.Obj("AtomicBlast")).AddComponent<AtomicBlast>();
        atomic.timeToDestroy = 3f;
        atomic.maxRadius = 80f;
        PlasmaFreeze freeze = Make.Prefab(Make.Obj("PlasmaFreeze")).AddComponent<PlasmaFreeze>();
        freeze.timeToDestroy = 3f;
        freeze.maxRadius = 80f;
        // Triggers starting at radius 0.01. A maxRadius of 80 is 8000 times that.
        Make.Sphere(atomic.gameObject, 0.01f, true);
        Make.Sphere(freeze.gameObject, 0.01f, true);
        return new[] { atomic.gameObject, freeze.gameObject };
    }

    // The five weapons, as Player.weaponPrefab indexes them.
    static GameObject[] Weapons()
    {
        GameObject laser = Bolt("Laser", 25);
        laser.AddComponent<Laser>();
        GameObject pellet = Bolt("Pellet", 20);
        // Pellets are triggers, unlike laser bolts, which stay solid.
        pellet.GetComponent<SphereCollider>().isTrigger = true;
        Shutgun shutgun = Weapon<Shutgun>("Shutgun", 0.8f, 60f, pellet);
        shutgun.pelletCount = 8;
        shutgun.spreadAngle = 10f;

        // The bazooka fires no bulletPrefab. Its ball comes through balls.
        Bazooka bazooka = Weapon<Bazooka>("Bazooka", 1f, 30f, null);
        GameObject ball = Make.Prefab(Make.Obj("Ball"));
        Make.Sphere(ball, 0.15f);
        // Kinematic, so physics does not move the ball on its own.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        Ball blast = ball.AddComponent<Ball>();
        blast.explotionPrefab = Effect("BallExplotion");
        blast.radius = 8f;
        bazooka.balls = new[] { ball };
        // Along the barrel: -0.2 behind, 0.2 and 0.6 ahead.
        bazooka.preInitialPos = Make.Obj("PreInitialPos", bazooka.transform, 0, 0, -0.2f).transform;
        bazooka.initialPos = Make.Obj("InitialPos", bazooka.transform, 0, 0, 0.2f).transform;
        bazooka.shootPos = Make.Obj("ShootPos", bazooka.transform, 0, 0, 0.6f).transform;

        GameObject greanade = Make.Prefab(Make.Obj("Greanade"));
        Make.Sphere(greanade, 0.15f);
        // Not kinematic and left with gravity, so the grenade falls.
        greanade.AddComponent<Rigidbody>();
        Greanade fuse = greanade.AddComponent<Greanade>();
        fuse.explotionPrefab = Effect("GreanadeExplotion");
        fuse.force = 20f;
        fuse.radius = 6f;

        // Speed 0 and no bullet. Damage comes from the particle's SoundBlasterParticle.
        SoundBlaster blaster = Weapon<SoundBlaster>("SoundBlaster", 0.1f, 0f, null);
        Make.Audio(blaster.gameObject, Make.Clip("sound_blaster"));
        blaster.particle = Make.Add<ParticleSystem>("SoundBlasterParticle", blaster.transform, 0, 0, 0.5f);
        blaster.particle.gameObject.AddComponent<SoundBlasterParticle>().damage = 1;

        // The array order is the weapon index: 0 Pistol, 1 Shutgun, 2 Bazooka, 3 GreanadeWeapon, 4
        // SoundBlaster. ChangeWeapon and Grab.arma use these numbers.
        return new Weapon[] { Weapon<Pistol>("Pistol", 0.25f, 100f, laser), shutgun, bazooka, Weapon<GreanadeWeapon>("GreanadeWeapon", 1f, 20f, greanade), blaster }
            .Select(w => w.gameObject).ToArray();
    }

    static T Weapon<T>(string name, float fireRate, float fireSpeed, GameObject bullet) where T : Weapon
    {
        T weapon = Make.Prefab(Make.Obj(name)).AddComponent<T>();
        weapon.fireRate = fireRate;
        weapon.fireSpeed = fireSpeed;
        weapon.bulletPrefab = bullet;
        // Every weapon spawns shots 0.5 ahead of its own origin.
        weapon.bulletSpawn = Make.Obj("BulletSpawn", weapon.transform, 0, 0, 0.5f).transform;
        return weapon;
    }

    // A projectile tagged Bullet: a small solid collider, a body and the damage it deals.
    static GameObject Bolt(string name, int damage)
    {
        GameObject go = Make.Prefab(Make.Obj(name));
        go.tag = "Bullet";
        Make.Sphere(go, 0.1f);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Bullet>().damage = damage;
        return go;
    }

    static GameObject Effect(string name) { return Make.Prefab(Make.Add<ParticleSystem>(name).gameObject); }

    // The ghost: tag Ghost, collider and body, Animator child, damage canvas, effects, sound,
    // damage popup and the coin spawner.
    static GameObject Ghost()
    {
        GameObject go = Make.Prefab(Make.Obj("Ghost"));
        go.tag = "Ghost";
        Make.Sphere(go, 1f);
        // Without gravity the ghost stays at the height it spawns at.
        go.AddComponent<Rigidbody>().useGravity = false;
        Ghost ghost = go.AddComponent<Ghost>();
        Make.Add<Animator>("Body", go.transform);
        ghost.canvas = Make.UI("Canvas", go.transform, 0, 1.5f).transform;
        ghost.hitPrefab = Effect("GhostHit");
        ghost.ghostDiedPrefabs = new[] { Effect("GhostDeath") };
        ghost.ghostDiedSound = DeadSound();

        GhostDmg damage = Make.Prefab(Make.UI("GhostDmg")).AddComponent<GhostDmg>();
        damage.gameObject.AddComponent<Animator>().enabled = false;
        damage.primero = Make.Text("Primero", damage.transform);
        damage.segundo = Make.Text("Segundo", damage.transform);
        // Five colours in order from green to dark red.
        damage.colors = new[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red, new Color(0.5f, 0f, 0f) };
        ghost.damagePrefab = damage.gameObject;

        Coin coin = Make.Prefab(Make.Obj("Coin")).AddComponent<Coin>();
        // Component.tag sets the tag of the coin's object.
        coin.tag = "Coin";
        Make.Sphere(coin.gameObject, 0.3f);
        coin.coinGO = Make.Obj("CoinModel", coin.transform).transform;
        ghost.coinsSpawner = Make.Prefab(Make.Obj("CoinSpawner"));
        ghost.coinsSpawner.AddComponent<CoinSpawner>().coin = coin.gameObject;
        return go;
    }

    // What gaze picks: a 3D PlayBtn with an Arrow, and a Weapon picker per weapon.
    static List<GameObject> GazeTargets()
    {
        GameObject play = Make.Obj("PlayBtn", null, 0, 0, 6);
        Make.Sphere(play, 1f);
        // 1.5 below the play button's height and 2 nearer the camera.
        Arrow arrow = Make.Add<Arrow>("Arrow", null, 0, -1.5f, 4);
        arrow.startButton = play.transform;
        List<GameObject> targets = new List<GameObject> { play, arrow.gameObject };
        for (int i = 0; i < 5; i++)
        {
            // x = -4 + 2i places pickers at -4, -2, 0, 2 and 4. arma i is the weapon index.
            GameObject weapon = Make.Obj("Weapon", null, -4 + 2 * i, -3, 4);
            Make.Sphere(weapon, 0.5f);
            weapon.AddComponent<Grab>().arma = i;
            targets.Add(weapon);
        }
        return targets;
    }

    // An object whose animation ends by hiding it, as the scene's clips do.
    static GameObject Shown(GameObject go, float seconds)
    {
        // The event runs after the given seconds and deactivates the object. The object starts
        // hidden.
        go.AddComponent<Animator>().events.Add(new KeyValuePair<float, System.Action>(seconds, () => go.SetActive(false)));
        return Make.Hidden(go);
    }
}
