// One-line object makers for the example's scene builders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // False keeps the new object's local rotation and scale at identity under the parent, so
        // the position set next is plain parent space.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>
    /// Returns the same object so hiding can be chained inside a builder expression.
    /// </summary>
    public static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }

    public static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

    public static GameObject UI(string name, Transform parent = null, float x = 0, float y = 0)
    {
        // Made with a RectTransform from the start, so the Text, Image and Button added later sit
        // on a rect.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent = null, float fill = 1f)
    {
        Image i = UI(name, parent).AddComponent<Image>();
        i.fillAmount = fill;
        return i;
    }

    public static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = UI(name, parent).AddComponent<Button>();
        // Listeners run in the order given. With no actions the button has no listeners.
        foreach (UnityAction a in onClick) b.onClick.AddListener(a);
        return b;
    }

    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        // Mono, 44100 Hz, not streamed. The length in samples is seconds times 44100, truncated:
        // 1.2 s gives 52920.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioSource Audio(GameObject go, AudioClip clip = null)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = clip;
        return a;
    }
}
