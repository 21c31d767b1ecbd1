// Stand-in for the Unity engine's art, sound, physics and UI components and the inspector
// attributes. Nothing is drawn, played or simulated: each holds what the scripts set, and the
// host sends collisions and triggers as messages.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class CanvasRenderer : Component { }
    public class RectTransform : Transform { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The last clip played.</summary>
        public AudioClip played;
        public void PlayOneShot(AudioClip clip) => played = clip;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale;
        /// <summary>An impulse adds to the velocity (mass 1).</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    /// <summary>A contact with the other object's collider, as the host reports it.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    namespace UI
    {
        public class Text : Behaviour
        {
            public string text = "";
            public Color color = Color.white;
        }

        public class Image : Behaviour
        {
            float fill = 1;
            /// <summary>Kept within 0 to 1.</summary>
            public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        }

        public class Button : Behaviour
        {
            public bool interactable = true;
        }

        public class Slider : Behaviour
        {
            float current;
            /// <summary>Kept within 0 to 1.</summary>
            public float value { get => current; set => current = Mathf.Clamp01(value); }
        }
    }

    namespace Advertisements
    {
        /// <summary>Holds the namespace the menu names; the game shows its ads through ConsoliAds.</summary>
        internal class Advertisement { }
    }
}
