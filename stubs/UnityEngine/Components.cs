// Stand-in for the engine's built-in components and assets: colliders, rigidbody, renderers, lights, cameras, audio, animator.
using System.Collections.Generic;

namespace UnityEngine;

// A sphere of `radius` around the transform's position plus `center` (in local space).
public class Collider : Component
{
    public bool enabled = true;
    public float radius = 0.5f;
    public Vector3 center;
}

public class Rigidbody : Component
{
    public void MovePosition(Vector3 position) => transform.position = position;
}

public class Renderer : Component
{
    public Material sharedMaterial;
}

public class Material : Object
{
    readonly Dictionary<string, Texture> textures = new();
    public void SetTexture(string name, Texture value) => textures[name] = value;
    public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
}

public class Texture : Object
{
}

public class Shader : Object
{
}

public class Light : Behaviour
{
    public float intensity = 1f;
}

public class Camera : Behaviour
{
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    // For the host: the clip and volume (or volume scale) of the last Play or PlayOneShot.
    public AudioClip lastClip;
    public float lastVolume;

    public void Play()
    {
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
    public void SetFloat(string name, float value)
    {
    }

    public void SetTrigger(string name)
    {
    }
}
