// Stand-in for Unity's 2D physics components, renderer, sound, text and UI types: they hold values
// for the scripts in src/ and the host; nothing is drawn or heard. Not the engine.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        /// <summary>Degrees per second about z.</summary>
        public float angularVelocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>The collider's point nearest position; position itself when inside.</summary>
        public abstract Vector2 ClosestPoint(Vector2 position);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Vector2 ClosestPoint(Vector2 position)
        {
            Vector2 centre = transform.position, away = position - centre;
            return away.magnitude <= radius ? position : centre + away.normalized * radius;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        readonly ContactPoint2D contact;
        public GameObject gameObject { get; }

        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contact = new ContactPoint2D { point = point };
        }
        public ContactPoint2D GetContact(int index) => contact;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        internal Sprite[] sheet = new Sprite[0];

        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem system;
            internal TextureSheetAnimationModule(ParticleSystem system) { this.system = system; }

            /// <summary>A new sheet each time, so copies made earlier keep theirs.</summary>
            public void SetSprite(int index, Sprite sprite)
            {
                var sheet = new Sprite[Math.Max(system.sheet.Length, index + 1)];
                system.sheet.CopyTo(sheet, 0);
                sheet[index] = sprite;
                system.sheet = sheet;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
