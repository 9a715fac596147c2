// Stand-in for Unity's assets (AudioClip, Sprite, Texture, TextAsset), attributes, and the components that would play or draw them: no audio, no drawing.
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public float spatialBlend { get; set; }

        public float pitch { get; set; } = 1;

        public bool loop { get; set; }

        /// <summary>
        /// Plays nothing in this stub, unlike Unity, which starts the clip on this source.
        /// </summary>
        public void Play()
        {
        }

        /// <summary>
        /// Does nothing here, whereas Unity pauses the playing clip.
        /// </summary>
        public void Pause()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Animator : Behaviour
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : System.Attribute
    {
        public System.Type m_Type0;

        public RequireComponent(System.Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
