// Stand-ins for Unity's built-in components and services: no renderer, audio device or physics
// engine; each keeps the state that the game's scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
    }

    public class Material : Object
    {
        private Dictionary<string, float> _floats = new Dictionary<string, float>();

        public float GetFloat(string name)
        {
            float v;
            return _floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color ambientLight;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            // Any name is stored and read back. Unity's Animator only knows the parameters of its
            // controller, warns on others and reads them as false.
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool v;
            return _bools.TryGetValue(name, out v) && v;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        private bool _playing;

        public bool isPlaying { get { return _playing; } }
        /// <summary>
        /// Plays until Stop is called; in Unity a clip that does not loop ends by itself and
        /// isPlaying turns false.
        /// </summary>
        public void Play() { _playing = true; }
        public void Stop() { _playing = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    // Particles are only counted: Emit adds them, Stop clears them unless it only stops emitting. Each
    // frame a playing system emits its rate x deltaTime along its forward axis; they all meet the first
    // collider on that line, which gets one OnParticleCollision.
    public class ParticleSystem : Component
    {
        private float _sizemul = 1f;
        private float _speedmul = 1f;
        private float _lifemul = 1f;
        private float _ratemul = 1f;
        private bool _playing;
        private float _due;
        internal int _hits;
        internal Vector3 _hitPoint;
        internal GameObject _hitObject;

        public int particleCount;
        public bool isPlaying { get { return _playing; } }
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { _playing = true; }
        /// <summary>
        /// particleCount only grows until a clearing Stop, since particles here never expire; in
        /// Unity each one dies after its lifetime.
        /// </summary>
        public void Emit(int count) { particleCount += count; }

        internal void Simulate()
        {
            _hitObject = null;
            if (!_playing)
            {
                return;
            }
            _due += _ratemul * Time.deltaTime;
            _hits = (int)_due;
            _due -= _hits;
            Emit(_hits);
            RaycastHit hit;
            if (_hits > 0 && Physics.Raycast(new Ray(transform.position, transform.rotation * Vector3.forward), out hit))
            {
                _hitPoint = hit.point;
                _hitObject = hit.collider.gameObject;
                _hitObject.SendMessage("OnParticleCollision", gameObject);
            }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            _playing = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
            {
                particleCount = 0;
            }
        }

        public struct MainModule
        {
            private ParticleSystem _ps;

            internal MainModule(ParticleSystem ps) { _ps = ps; }

            /// <summary>
            /// These three multipliers are only stored. Nothing here reads them, so unlike in Unity
            /// they change no particle.
            /// </summary>
            public float startSizeMultiplier { get { return _ps._sizemul; } set { _ps._sizemul = value; } }
            public float startSpeedMultiplier { get { return _ps._speedmul; } set { _ps._speedmul = value; } }
            public float startLifetimeMultiplier { get { return _ps._lifemul; } set { _ps._lifemul = value; } }
        }

        public struct EmissionModule
        {
            private ParticleSystem _ps;

            internal EmissionModule(ParticleSystem ps) { _ps = ps; }

            public float rateOverTimeMultiplier { get { return _ps._ratemul; } set { _ps._ratemul = value; } }
        }
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
    }

    public static class ParticlePhysicsExtensions
    {
        // The particles of ps that hit go in this frame.
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            for (int i = 0; ps._hitObject == go && i < ps._hits; i++)
            {
                // Every event gets the single raycast point, whereas Unity gives each particle its
                // own point of contact.
                collisionEvents.Add(new ParticleCollisionEvent { intersection = ps._hitPoint });
            }
            return collisionEvents.Count;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    // Renders nothing: an enabled camera with a target texture fills it with its background colour
    // at the end of each frame.
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.black;
        public float fieldOfView = 60f;

        internal void Render()
        {
            if (enabled && targetTexture != null)
            {
                Color32 c = backgroundColor;
                for (int i = 0; i < targetTexture._pixels.Length; i++)
                {
                    targetTexture._pixels[i] = c;
                }
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float half = Screen.height / 2f;
            Vector3 dir = new Vector3((position.x - Screen.width / 2f) / half * tan, (position.y - half) / half * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public static class Application
    {
        public static bool runInBackground = true;
        public static string identifier = "com.jallerel.fes";
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "IWGame");

        // The folder exists, as on a device.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
            set { _persistentDataPath = value; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Stand-in for the input devices: the host plays the gamepad and the touch screen with the setters.
    public static class Input
    {
        private static Dictionary<string, float> _axes = new Dictionary<string, float>();
        private static Dictionary<string, int> _buttons = new Dictionary<string, int>();
        private static bool[] _mouse = new bool[3];

        public static Vector3 mousePosition;

        public static void SetAxis(string name, float value) { _axes[name] = value; }

        // The press or release is seen by GetButtonDown / GetButtonUp in the next frame.
        public static void SetButton(string name, bool pressed) { _buttons[name] = pressed ? Time.frameCount + 1 : -(Time.frameCount + 1); }

        public static void SetMouseButton(int button, bool pressed) { _mouse[button] = pressed; }

        public static float GetAxisRaw(string name)
        {
            float v;
            // A name never set reads 0 here and, below, never counts as pressed. Unity throws an
            // ArgumentException for an axis or button missing from its input settings.
            return _axes.TryGetValue(name, out v) ? v : 0f;
        }

        public static bool GetButtonDown(string name)
        {
            int f;
            return _buttons.TryGetValue(name, out f) && f == Time.frameCount;
        }

        public static bool GetButtonUp(string name)
        {
            int f;
            return _buttons.TryGetValue(name, out f) && f == -Time.frameCount;
        }

        public static bool GetMouseButton(int button) { return _mouse[button]; }
    }
}
