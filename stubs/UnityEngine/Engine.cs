// Stand-in for Unity's engine: the frame loop, and the time, input and settings that the scripts read.
using System.Collections.Generic;

namespace UnityEngine;

// The host's side: makes prefabs, runs frames and clears the scene
public static class Engine
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> pending = new List<Object>();
    internal static HashSet<Component> started = new HashSet<Component>();

    // Kept out of the running scene; its clones run
    public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

    public static void Frame()
    {
        Each("Start");
        // One FixedUpdate per frame; Unity may run none or several.
        Each("FixedUpdate");
        Physics.Step();
        Each("Update");
        Each("LateUpdate");
        for (int i = 0; i < pending.Count; i++) Object.DestroyImmediate(pending[i]);
        pending.Clear();
        Time.time += Time.deltaTime;
    }

    // Start once, before the first FixedUpdate
    static void Each(string message)
    {
        foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (!m.destroyed && (message == "Start" ? started.Add(m) : started.Contains(m))) m.Send(message);
        }
    }

    public static void Clear()
    {
        objects.Clear();
        pending.Clear();
        started.Clear();
        Time.time = 0.0f;
        Random.rng = new System.Random(0);
    }
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 here; in Unity it varies with each frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode
{
    H,
}

// Answers what the host set for this frame
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public enum CursorLockMode
{
    None,
    Locked,
}

public static class Cursor
{
    public static CursorLockMode lockState = CursorLockMode.None;
}

public static class RenderSettings
{
    public static float fogEndDistance = 0.0f;
}

public static class Random
{
    internal static System.Random rng = new System.Random(0);

    // Even over the sphere: an even height, at a random heading
    public static Vector3 onUnitSphere
        => Quaternion.Euler(System.MathF.Asin(rng.NextSingle() * 2.0f - 1.0f) * 180.0f / System.MathF.PI, rng.NextSingle() * 360.0f, 0.0f) * Vector3.forward;
}
