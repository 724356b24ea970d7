// Stand-in for Unity's engine (UnityEngine): camera, physics, sprites, canvas group and audio.
// Values are kept; nothing is drawn or heard, and bodies move only by what the scripts set.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>Orthographic: the centre of the screen is the camera's position, its height 2 × orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.localPosition;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, position.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
        public void Sleep() => velocity = Vector2.zero;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * (Time.fixedDeltaTime / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public class Sprite : Object { }

    public class SpriteMask : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool m_Paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= m_Paused;
            m_Paused = false;
        }
    }
}
