// Stand-in for Unity's renderers: a blank mesh has empty bounds at its transform's position.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 size;

        public Bounds(Vector3 size)
        {
            this.size = size;
        }
    }

    public class Renderer : Component
    {
        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero); }
        }

        public Material material { get; set; } = new Material();
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
