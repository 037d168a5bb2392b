// Stand-in for Unity's engine: a camera, blank art, and sound that plays for a length of time.
namespace UnityEngine;

public class Camera : Component
{
}

public class Material : Object
{
}

public class Mesh : Object
{
}

public class Renderer : Component
{
    public Material material = null;
}

public class MeshFilter : Component
{
    public Mesh sharedMesh = null;
}

public class AudioSource : Component
{
    /// <summary>
    /// False here; Unity's default is true.
    /// </summary>
    public bool playOnAwake = false;
    public float length = 1.0f; // Seconds it plays for, as a clip would
    float end;

    public bool isPlaying => Time.time < end;

    public void Play() => end = Time.time + length;

    void Awake()
    {
        if (playOnAwake) Play();
    }
}
