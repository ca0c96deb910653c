// Stand-in for Unity's built-in components and assets (not Unity itself). Physics is not
// simulated and nothing is drawn or heard: each keeps the state the game sets and the host reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public float distance { get; set; }
    }

    public class DistanceJoint2D : Joint2D { }
    public class SpringJoint2D : Joint2D { }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    /// <summary>A contact as the physics reports it to the object touched: the other object's side.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; set; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => positions = new Vector3[count];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    /// <summary>
    /// Keeps its triggers and bools. A clip the host gives a trigger plays for its length, then
    /// sends its end event to the object, as an animation event would.
    /// </summary>
    public class Animator : Behaviour
    {
        public bool applyRootMotion { get; set; }
        public List<string> triggers = new List<string>();
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<string, (float length, string endEvent)> m_clips = new Dictionary<string, (float, string)>();

        public void AddClip(string trigger, float length, string endEvent) => m_clips[trigger] = (length, endEvent);
        public void SetBool(string name, bool value) => m_bools[name] = value;
        public bool GetBool(string name) => m_bools.TryGetValue(name, out bool value) && value;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (m_clips.TryGetValue(name, out var clip))
                Engine.StartCoroutine(this, Play(clip.length, clip.endEvent));
        }

        private IEnumerator Play(float length, string endEvent)
        {
            yield return new WaitForSeconds(length);
            gameObject.SendMessage(endEvent);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Prints and keeps each clip it plays, and plays nothing while muted.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public List<(string clip, float volume)> played = new List<(string, float)>();

        public void PlayOneShot(AudioClip clip, float volume)
        {
            if (mute)
                return;
            played.Add((clip.name, volume));
            Console.WriteLine($"sound: {clip.name} at {volume:0.00}");
        }
    }

    /// <summary>Reads the clips under the Resources folder beside the program.</summary>
    public static class Resources
    {
        private static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        public static T Load<T>(string path) where T : Object =>
            File.Exists(Folder(path) + ".wav") ? (T)(Object)new AudioClip { name = Path.GetFileName(path) } : null;

        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Folder(path), "*.wav").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)(Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction m_calls;
        public void AddListener(UnityAction call) => m_calls += call;
        public void Invoke() => m_calls?.Invoke();
    }

    public abstract class UnityEvent<T0>
    {
        private UnityAction<T0> m_calls;
        public void AddListener(UnityAction<T0> call) => m_calls += call;
        public void Invoke(T0 arg0) => m_calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
