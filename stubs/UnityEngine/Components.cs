// A plain stand-in for the Unity engine, not the engine itself: the components, input and
// application calls that the game's scripts use, with the parts that host/ sets and reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Art is not shipped: a sprite is a blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public string clip;
        public float pitch = 1;
        // The pitch of each play, for host/ to show what sounded.
        public readonly List<float> played = new List<float>();

        public void Play() => played.Add(pitch);
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) => state == name;
    }

    // The animation controller asset is not shipped: host/ gives each animator its states, each
    // entered by a bool or trigger parameter and played for a length of time.
    public class Animator : Behaviour
    {
        private readonly List<(string name, string parameter, float length)> states = new List<(string, string, float)>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private float played;
        public readonly HashSet<string> bools = new HashSet<string>();
        public string state { get; private set; }

        public void AddState(string name, string parameter, float length) => states.Add((name, parameter, length));

        public void SetBool(string name, bool value)
        {
            if (value) bools.Add(name); else bools.Remove(name);
        }

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };

        internal void Step()
        {
            played += Time.deltaTime;
            if (state != null && played >= states.First(s => s.name == state).length - 0.0001f) state = null;
            foreach (var s in states.Where(s => s.name != state && (bools.Contains(s.parameter) || triggers.Contains(s.parameter))).Take(1))
            {
                state = s.name;
                played = 0;
            }
            triggers.Clear();
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        internal Vector2 force;

        public void AddForce(Vector2 f) => force = new Vector2(force.x + f.x, force.y + f.y);
    }

    // A box of a size, centred on its object.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal float Min(int axis) => Axis(transform.position, axis) - Axis(size, axis) / 2;
        internal float Max(int axis) => Axis(transform.position, axis) + Axis(size, axis) / 2;
        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // host/ sets what is held; a button or key is down in the first frame that it is held.
    public static class Input
    {
        private static float horizontal, vertical;
        private static HashSet<string> buttons = new HashSet<string>(), heldBefore = new HashSet<string>();
        private static bool anyBefore;

        // Each hold is a new press.
        public static void Hold(float h, float v, IEnumerable<string> held)
        {
            horizontal = h;
            vertical = v;
            buttons = new HashSet<string>(held);
            heldBefore.Clear();
            anyBefore = false;
        }

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) && !heldBefore.Contains(buttonName);
        public static bool anyKeyDown => AnyHeld && !anyBefore;
        private static bool AnyHeld => horizontal != 0 || vertical != 0 || buttons.Count > 0;

        internal static void EndFrame()
        {
            heldBefore = new HashSet<string>(buttons);
            anyBefore = AnyHeld;
        }
    }

    public static class LayerMask
    {
        // The layer names that host/ defines, by index.
        public static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName) => layers.IndexOf(layerName);
    }

    public static class Physics2D
    {
        // True when the segment crosses a collider whose object's layer is in the mask.
        public static bool Linecast(Vector2 start, Vector2 end, int layerMask) =>
            Engine.Live<Collider>().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Crosses(c, start, end));

        private static bool Crosses(Collider c, Vector2 start, Vector2 end)
        {
            float enter = 0, leave = 1;
            float[] from = { start.x, start.y }, delta = { end.x - start.x, end.y - start.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (delta[axis] == 0)
                {
                    if (from[axis] < c.Min(axis) || from[axis] > c.Max(axis)) return false;
                    continue;
                }
                float a = (c.Min(axis) - from[axis]) / delta[axis], b = (c.Max(axis) - from[axis]) / delta[axis];
                enter = System.Math.Max(enter, System.Math.Min(a, b));
                leave = System.Math.Min(leave, System.Math.Max(a, b));
            }
            return enter <= leave;
        }
    }

    public static class Application
    {
        // Takes effect at the end of the frame.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
        public static void Quit() => Engine.quit = true;
    }
}
