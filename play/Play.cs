// The example program: does the host's part for the engine stand-in. It builds each scene, runs the
// frames and turns typed commands into the player's taps, drags and device turns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    static readonly Dictionary<GameObject, UnityAction[]> pointer = new Dictionary<GameObject, UnityAction[]>();
    static bool fast;

    public static int Main(string[] args)
    {
        Setup(args);
        Queue<string> lines = new Queue<string>();
        bool ended = false;
        // ReadLine blocks, so input is read on its own thread and frames keep running while no
        // line arrives. As a background thread it never keeps the process alive.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lock (lines) lines.Enqueue(line);
            // Set only after the last line is queued, so every line read before end of input still
            // runs.
            ended = true;
        }) { IsBackground = true };
        reader.Start();
        while (true)
        {
            string next = null;
            lock (lines) if (lines.Count > 0) next = lines.Dequeue();
            // Stops only once input has ended and the queue is empty.
            if (next == null && ended) lock (lines) if (lines.Count == 0) break;
            // At most one command runs per frame, and a frame runs even when there is no command.
            if (next != null) Run(next);
            Frame();
        }
        return 0;
    }

    /// <summary>Takes the options, registers the scenes in build order and opens Splash.</summary>
    public static void Setup(params string[] args)
    {
        // Clearing the engine and the pointer map lets Setup be called again without old objects
        // or listeners.
        Engine.Reset();
        pointer.Clear();
        fast = args.Contains("--fast");
        SystemInfo.supportsGyroscope = args.Contains("--gyro");
        Application.internetReachability = args.Contains("--offline") ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        // Takes WIDTHxHEIGHT: "1280x720" gives width 1280 and height 720. A value without an x
        // throws.
        string screen = Option(args, "--screen", "1920x1080");
        Screen.width = int.Parse(screen.Split('x')[0]);
        Screen.height = int.Parse(screen.Split('x')[1]);
        SystemInfo.graphicsMemorySize = int.Parse(Option(args, "--memory", "2048"));
        PlayerPrefs.path = Option(args, "--prefs", "player.prefs");
        // The gyroscope faces straight ahead before any scene reads it.
        Face(0f, 0f);
        // The list order is the build order, so index 0, loaded next, is Splash.
        Engine.scenes.Clear();
        Engine.scenes.Add(new KeyValuePair<string, Action>("Splash", Scenes.Splash));
        Engine.scenes.Add(new KeyValuePair<string, Action>("Menu", Scenes.Menu));
        Engine.scenes.Add(new KeyValuePair<string, Action>("GameplayIntro", Scenes.GameplayIntro));
        Engine.scenes.Add(new KeyValuePair<string, Action>("Gameplay", () => Scenes.Gameplay(false)));
        Engine.scenes.Add(new KeyValuePair<string, Action>("GameplayVR", () => Scenes.Gameplay(true)));
        Engine.scenes.Add(new KeyValuePair<string, Action>("NetGameplay", Scenes.NetGameplay));
        Engine.LoadNow(0);
    }

    static string Option(string[] args, string name, string fallback)
    {
        int i = Array.IndexOf(args, name);
        // The value is the word after the flag. A flag given as the last word falls back.
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
    }

    static void Frame()
    {
        Engine.Frame();
        // Sleeps one frame's length unless --fast. A frame of 0.02 s would sleep 20 ms.
        if (!fast) Thread.Sleep((int)(Time.frame * 1000));
    }

    /// <summary>Wires pointer down and up listeners on a UI object, as an event trigger in the scene does.</summary>
    public static void OnPointer(GameObject go, UnityAction down, UnityAction up)
    {
        // Index 0 is called on press and 1 on release. A later call for the same object replaces
        // both.
        pointer[go] = new[] { down, up };
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one typed command; an exception in the game's code is logged, as the engine does.</summary>
    public static void Run(string line)
    {
        try { Command(line); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static void Command(string line)
    {
        // Empty entries are dropped so repeated spaces don't make empty words. A blank line does
        // nothing.
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // GameObject.Find only finds active objects, so a hidden panel counts as missing. wait,
        // show and look need no object.
        GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
        if (w[0] != "wait" && w[0] != "show" && w[0] != "look" && go == null) { Console.WriteLine("no active object " + (w.Length > 1 ? w[1] : "")); return; }
        switch (w[0])
        {
            case "wait":
                // Seconds are rounded to whole frames: 1 s at 0.02 s per frame runs 50 frames. A
                // missing number throws, and Run logs it.
                int frames = (int)Math.Round(F(w[1]) / Time.frame);
                for (int i = 0; i < frames; i++) Frame();
                break;
            case "tap":
                // A Button is clicked. Any other object gets OnMouseDown.
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    if (button.interactable) button.onClick.Invoke();
                    else Console.WriteLine(go.name + " is not interactable");
                }
                else Engine.SendToObject(go, "OnMouseDown");
                break;
            case "press":
            case "release":
                bool down = w[0] == "press";
                // The event sits at the object's world position. Handler components run first,
                // then any listeners registered through OnPointer.
                PointerEventData ped = new PointerEventData { position = go.transform.position };
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (down && c is IPointerDownHandler d) d.OnPointerDown(ped);
                    if (!down && c is IPointerUpHandler u) u.OnPointerUp(ped);
                }
                if (pointer.TryGetValue(go, out UnityAction[] calls)) calls[down ? 0 : 1]();
                break;
            case "drag":
                // The two numbers are an x and y offset from the object: "drag Joystick 30 -10"
                // lands at its position plus (30, -10).
                PointerEventData drag = new PointerEventData { position = go.transform.position + new Vector3(F(w[2]), F(w[3]), 0f) };
                foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(drag);
                break;
            case "look":
                Look(w);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + w[0]);
                break;
        }
    }

    // Turns the device so the camera faces a yaw and pitch, or an object; the gyroscope's attitude
    // is what the camera scripts read.
    static void Look(string[] w)
    {
        float yaw, pitch;
        // Two numbers mean yaw and pitch in degrees. One word names an object to face.
        if (w.Length >= 3) { yaw = F(w[1]); pitch = F(w[2]); }
        else
        {
            GameObject target = GameObject.Find(w[1]);
            Transform eye = Eye();
            // The target must be active, and there must be a single-player camera or an enabled
            // network camera.
            if (target == null || eye == null) { Console.WriteLine("cannot look at " + w[1]); return; }
            Vector3 d = (target.transform.position - eye.position).normalized;
            // Yaw is measured from +Z toward +X, so a target along +X gives 90. Pitch is negated
            // because a positive X rotation tilts down: a target up at y 0.5 gives -30.
            yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            pitch = -(float)Math.Asin(d.y) * Mathf.Rad2Deg;
        }
        Face(yaw, pitch);
    }

    // The attitude that the camera scripts turn into this yaw and pitch.
    static void Face(float yaw, float pitch)
    {
        // (0, 0, 1, 0) is a half turn about Z. Its inverse is composed after the wanted rotation.
        Input.gyro.attitude = Quaternion.Euler(pitch, yaw, 0f) * Quaternion.Inverse(new Quaternion(0, 0, 1, 0));
    }

    static Transform Eye()
    {
        // The single-player camera wins. A network camera counts only while enabled.
        if (CameraMovement.instance != null) return CameraMovement.instance.transform;
        NetCameraMovement net = UnityEngine.Object.FindObjectOfType<NetCameraMovement>();
        return net != null && net.enabled ? net.transform : null;
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + " timeScale " + Time.timeScale);
        foreach (GameObject g in Engine.Objects())
        {
            List<string> parts = new List<string> { g.name, g.tag, g.transform.position.ToString() };
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Text t) parts.Add("text \"" + t.text + "\"");
                if (c is TextMesh m) parts.Add("text \"" + m.text + "\"");
                // Fill is printed only below 1, to two decimals, so full images stay quiet.
                if (c is Image i && i.fillAmount < 1f) parts.Add("fill " + i.fillAmount.ToString("0.00"));
                if (c is Button b) parts.Add(b.interactable ? "interactable" : "not interactable");
            }
            Console.WriteLine("  " + string.Join(" | ", parts));
        }
    }
}
