// Stand-in for Unity 4's scene components that draw or play something: cameras, renderers, lights,
// GUI texts, animations, particle systems, textures and terrains. Nothing is rendered; the host
// prints what they hold.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return (Camera)Engine.SceneObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled); }
        }

        /// <summary>Starts at the camera and runs along its view (the crosshair's ray).</summary>
        public Ray ViewportPointToRay(Vector3 point) { return new Ray(transform.position, transform.forward); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material = new Material();
    }

    public class Texture2D : Object { }

    public class ParticleSystem : Component { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float time;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly AnimationState state = new AnimationState();

        public AnimationState this[string clipName] { get { return state; } }

        public void Play() { state.time = 0f; }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;

        public static Terrain activeTerrain
        {
            get { return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Terrain>()).LastOrDefault(t => t.enabled); }
        }
    }

    /// <summary>The grass detail layers: gets hand out copies, sets store copies.</summary>
    public class TerrainData : Object
    {
        public int detailWidth, detailHeight;
        readonly int[][,] layers;

        public TerrainData(int width, int height, int layerCount)
        {
            detailWidth = width;
            detailHeight = height;
            layers = Enumerable.Range(0, layerCount).Select(i => new int[height, width]).ToArray();
        }

        public int[,] GetDetailLayer(int xBase, int yBase, int width, int height, int layer)
        {
            var copy = new int[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    copy[y, x] = layers[layer][yBase + y, xBase + x];
            return copy;
        }

        public void SetDetailLayer(int xBase, int yBase, int layer, int[,] details)
        {
            for (int y = 0; y < details.GetLength(0); y++)
                for (int x = 0; x < details.GetLength(1); x++)
                    layers[layer][yBase + y, xBase + x] = details[y, x];
        }
    }
}
