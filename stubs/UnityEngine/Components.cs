// Stand-in for the engine's built-in components and assets: colliders, rigidbody, renderers, lights, cameras, audio, animator.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// A sphere of `radius` around the transform's position plus `center` (in local space).
public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    public float radius = 0.5f;
    public Vector3 center;
}

public class SphereCollider : Collider
{
}

public class BoxCollider : Collider
{
}

public class Rigidbody : Component
{
    public bool isKinematic;
    public Vector3 velocity;
    public void MovePosition(Vector3 position) => transform.position = position;
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material sharedMaterial;

    // The same object as sharedMaterial.
    public Material material
    {
        get { return sharedMaterial; }
        set { sharedMaterial = value; }
    }
}

public class MeshRenderer : Renderer
{
}

public class Material : Object
{
    readonly Dictionary<string, Texture> textures = new();
    public Shader shader;
    public Color color = Color.white;

    public Material()
    {
    }

    public Material(Shader shader) => this.shader = shader;
    public void SetTexture(string name, Texture value) => textures[name] = value;
    public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;

    public Texture mainTexture
    {
        get { return GetTexture("_MainTex"); }
        set { SetTexture("_MainTex", value); }
    }
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class Sprite : Object
{
}

public class Shader : Object
{
    static readonly Dictionary<string, Shader> shaders = new();

    public static Shader Find(string name)
    {
        if (!shaders.TryGetValue(name, out var s))
        {
            shaders[name] = s = new Shader { name = name };
        }
        return s;
    }
}

public class Light : Behaviour
{
    public float intensity = 1f;
    public Color color = Color.white;
    public float range = 10f;
}

public class Camera : Behaviour
{
    public float fieldOfView = 60f;

    // The first enabled camera on an active scene object.
    public static Camera main => Engine.Find<Camera>().FirstOrDefault(c => c.enabled);
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    // For the host: the clip and volume (or volume scale) of the last Play or PlayOneShot.
    public AudioClip lastClip;
    public float lastVolume;
    public bool isPlaying { get; private set; }
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

    public void Play()
    {
        isPlaying = true;
        lastClip = clip;
        lastVolume = volume;
    }

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        lastClip = clip;
        lastVolume = volumeScale;
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, object> values = new();
    // For the host: the last trigger set.
    public string lastTrigger { get; private set; }
    public void SetFloat(string name, float value) => values[name] = value;
    public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0f;
    public void SetBool(string name, bool value) => values[name] = value;
    public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;
    public void SetTrigger(string name) => lastTrigger = name;
}
