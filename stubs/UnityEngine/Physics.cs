// Stand-in for Unity's colliders and rigid body: components that only hold their switches; nothing
// simulates physics.
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 velocity { get; set; }
    }
}
