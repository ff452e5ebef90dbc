// Stand-in for Unity's engine (UnityEngine): the rendering, animation and audio parts, kept as
// plain records of what the scripts set so a run or a test can read them back. Nothing is drawn.
// Camera.WorldToViewportPoint projects for real, from the camera's transform, field of view and aspect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;

        /// <summary>Width over height; 0 takes the screen's.</summary>
        public float aspect;

        public Color backgroundColor { get; set; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // The camera looks along its local +z; viewport (0,0) is bottom-left, (1,1) top-right,
            // and z is the distance in front of the camera.
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float ratio = aspect > 0f ? aspect : (float)Screen.width / Screen.height;
            float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            if (local.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
            return new Vector3(0.5f + 0.5f * local.x / (halfHeight * ratio), 0.5f + 0.5f * local.y / halfHeight, local.z);
        }
    }

    public class Material : Object
    {
        /// <summary>Colour values by property name, as set on the material asset.</summary>
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>How many times Play was called.</summary>
        public int playCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }

        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Parameter values by hash: floats, bools, and triggers set but not yet consumed.</summary>
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public readonly List<int> triggers = new List<int>();

        public float speed { get; set; } = 1f;

        /// <summary>The state last cross-faded to.</summary>
        public int currentStateHash { get; private set; }

        public static int StringToHash(string name)
        {
            // CRC-32 of the name, as the engine hashes state and parameter names.
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public float GetFloat(int id)
        {
            float value;
            return floats.TryGetValue(id, out value) ? value : 0f;
        }

        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetTrigger(int id) { triggers.Add(id); }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            currentStateHash = stateHashName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = currentStateHash };
        }
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        private Mesh mesh_;

        /// <summary>The first read gives this filter its own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (mesh_ == null)
                {
                    mesh_ = sharedMesh != null ? Instantiate(sharedMesh) : new Mesh();
                    sharedMesh = mesh_;
                }
                return mesh_;
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The size is read from a PNG header, else it is the engine's 8x8 stand-in image.</summary>
        internal static Texture2D FromBytes(byte[] data)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return png ? new Texture2D(ReadInt(data, 16), ReadInt(data, 20)) : new Texture2D(8, 8);
        }

        private static int ReadInt(byte[] data, int at) { return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
