// Part of the stand-in for the Unity engine: camera, animator, particles, renderers, colliders, audio and art assets as plain objects that keep what is set on them.

namespace UnityEngine
{
    // ---- art assets: blank placeholders carrying their name ----
    /// <summary>A 100x100 pixel picture.</summary>
    public sealed class Sprite : Object
    {
        internal Sprite() { }
        internal Vector2 m_Size = new Vector2(100, 100);
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    /// <summary>A material: no renderer reads its shader properties, so setting them does nothing.</summary>
    public class Material : Object
    {
        internal Material() { }

        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public sealed class Camera : Behaviour { }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullCompletely = 2 }

    /// <summary>Keeps its speed and culling mode; with no animation to play, a trigger does nothing.</summary>
    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        public void SetTrigger(string name) { }
    }

    /// <summary>Keeps whether it plays; Play and Stop reach the child systems too.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.isPlaying = false; }
    }

    // ---- renderers ----
    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    // ---- colliders (no physics: they keep their settings and compute their world bounds) ----
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>World box: the local box at the object's position scaled by its lossy scale (no rotation).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 b = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(System.Math.Abs(b.x), System.Math.Abs(b.y), System.Math.Abs(b.z)));
            }
        }
    }

    // ---- audio (silent: keeps what is set and whether it plays) ----
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
