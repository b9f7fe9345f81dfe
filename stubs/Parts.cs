// Stand-in for the Unity engine (UnityEngine): renderers, cameras, sound and assets.
// Nothing is drawn or heard; each part keeps the state the game scripts set and read.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string theName, float theLength)
        {
            name = theName;
            length = theLength;
        }
    }

    // A sound plays for its clip's length of game time; isPlaying tells whether one still does.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float itsEndTime;

        public bool isPlaying => Time.time < itsEndTime;

        public void Play()
        {
            PlayOneShot(clip, 1);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) itsEndTime = Mathf.Max(itsEndTime, Time.time + clip.length);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public readonly string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyle
    {
        public string name;
    }
}
