// Scene builder for the two-player game, NetGameplay, and the network manager's prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    // The player prefab, and spawnPrefabs: the player at 0 and 1, its bolt at 2, NetGhosts at 3 to 8.
    static void NetManagerPrefabs(NetManager manager)
    {
        // These names must match scenes registered in Play.Setup.
        manager.onlineScene = "NetGameplay";
        manager.offlineScene = "Menu";

        GameObject player = Make.Prefab(Make.Obj("NetPlayer"));
        player.tag = "Player";
        Make.Sphere(player, 1f, true);
        player.AddComponent<NetPlayer>();
        player.AddComponent<SetupLocalPlayer>();
        NetShoot shoot = player.AddComponent<NetShoot>();
        // Camera is a child of the player, the pistol a child of the camera, and the spawn sits
        // 0.5 ahead of the pistol.
        GameObject cam = Make.Add<Camera>("PlayerCamera", player.transform).gameObject;
        NetCameraMovement movement = cam.AddComponent<NetCameraMovement>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<GlobalFog>();
        movement.pistol = Make.Obj("Pistol", cam.transform, 0.3f, -0.3f, 0.5f).transform;
        shoot.bulletSpawn = Make.Obj("BulletSpawn", movement.pistol, 0f, 0f, 0.5f).transform;
        GameObject bolt = Make.Prefab(Make.Obj("NetBolt"));
        bolt.tag = "Bullet";
        // No gravity, so the bolt flies straight.
        bolt.AddComponent<Rigidbody>().useGravity = false;
        Make.Sphere(bolt, 0.2f);
        bolt.AddComponent<NetBullet>();
        shoot.bulletPrefab = bolt;
        manager.playerPrefab = player;
        // Index 0 and 1 are the same player prefab and 2 is the bolt. Ghosts are appended at i +
        // 2, so NetGhost4 is at 6.
        manager.spawnPrefabs = new List<GameObject> { player, player, bolt };

        // One hit effect, one pair of death effects and one sound are shared by all six ghost
        // prefabs.
        GameObject hit = Effect("GhostHit");
        GameObject[] died = { Effect("GhostBurst1"), Effect("GhostBurst2") };
        GameObject sound = DeadSound();
        for (int i = 1; i <= 6; i++)
        {
            GameObject ghost = Make.Prefab(Make.Obj("NetGhost" + i));
            ghost.tag = "Ghost";
            Make.Sphere(ghost, 1.5f);
            NetGhost net = ghost.AddComponent<NetGhost>();
            net.hitPrefab = hit;
            net.ghostDiedPrefabs = died;
            net.ghostDiedSound = sound;
            // The health bar sits on a canvas 2 above the ghost.
            net.healthBar = Make.Image("HealthBar", Make.UI("HealthCanvas", ghost.transform, 0f, 2f).transform);
            manager.spawnPrefabs.Add(ghost);
        }
    }

    public static void NetGameplay()
    {
        NetUI_Manager ui = Make.Add<NetUI_Manager>("NetUI_Manager");
        ui.gameObject.AddComponent<NetMainGame>();
        ui.player1Color = Color.blue;
        ui.player2Color = Color.red;
        NetWaves waves = Make.Add<NetWaves>("NetWaves");
        waves.ghostContainer = Make.Obj("GhostContainer").transform;
        Make.Add<NetPauseRestart>("NetPauseRestart");
        SoundManager sounds = Make.Add<SoundManager>("SoundManager");
        Make.Audio(sounds.gameObject);
        // 0.4 s gives 17640 samples.
        sounds.ballShoot = Make.Clip("ball_shoot", 0.4f);
        // Tagged Radar, 10 behind the origin.
        Make.Obj("Radar", null, 0f, 0f, -10f).tag = "Radar";

        Transform canvas = Make.UI("Canvas").transform;
        ui.startUI = Make.Hidden(Make.UI("StartUI", canvas));
        Make.Button("StartButton", ui.startUI.transform, ui.StartButton);
        // The countdown animation ends with an event that starts the waves.
        ui.countStartUI = Make.Hidden(Make.UI("CountStartUI", canvas));
        // Unlike Shown, this event starts the waves at 3 s and leaves the panel active.
        ui.countStartUI.AddComponent<Animator>().events.Add(new KeyValuePair<float, Action>(3f, ui.StartWaves));

        ui.gameplayUI = Make.Hidden(Make.UI("GameplayUI", canvas));
        Transform game = ui.gameplayUI.transform;
        ui.player1Name = Make.Text("Player1Name", game, "Jugador 1");
        ui.player2Name = Make.Text("Player2Name", game, "Jugador 2");
        ui.scorePlayer1Txt = Make.Text("ScorePlayer1Txt", game, "0");
        ui.scorePlayer2Txt = Make.Text("ScorePlayer2Txt", game, "0");
        ui.fearBG = Make.Image("FearBG", game);
        ui.fearBG.color = new Color(1f, 1f, 1f, 0f);
        ui.fearForce = Make.Image("FearForce", game, 0.5f);
        ui.waveText = Make.Text("WaveText", game);
        // The wave number's animation hides itself when it ends.
        waves.wavesAnimGO = Shown(Make.UI("WavesAnim", game), 2f);
        ui.normalRadar = Make.Hidden(Make.UI("NormalRadar", canvas));
        ui.joystickRadar = Make.Hidden(Make.UI("JoystickRadar", canvas));

        ui.lostUI = Make.Hidden(Make.UI("LostUI", canvas));
        ui.finalScoreWinerTxt = Make.Text("FinalScoreWinerTxt", ui.lostUI.transform);
        ui.winerTxt = Make.Text("WinerTxt", ui.lostUI.transform);
        ui.looserTxt = Make.Text("LooserTxt", ui.lostUI.transform);
        Make.Button("Restart", ui.lostUI.transform, ui.Restart);
        Make.Button("Quit", ui.lostUI.transform, ui.Quit);

        // The pause panel's buttons are bound by NetPauseRestart when it pauses.
        ui.pauseUI = Make.Hidden(Make.UI("PauseUI", canvas));
        // These buttons carry no listeners here. Each is tagged with its own name.
        foreach (string name in new[] { "ResumeBtn", "RestartBtn", "QuitBtn" }) Make.Button(name, ui.pauseUI.transform).tag = name;
        Make.Button("PauseBtn", canvas).tag = "PauseBtn";
        Make.Button("ShootPanel", canvas).tag = "ShootPanel";
        Image stick = Make.Image("Joystick", canvas);
        stick.tag = "Joystick";
        Joystick joystick = stick.gameObject.AddComponent<Joystick>();
        joystick.bgImg = stick;
        joystick.joystickImg = Make.Image("JoystickImg", stick.transform);
    }
}
