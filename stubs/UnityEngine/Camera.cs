// Stand-in for Unity's Camera: a perspective camera on its transform that projects between world
// and screen points (Screen.width x Screen.height), with the settings the game copies between cameras.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public int cullingMask { get; set; } = -1;

        public float depth { get; set; }

        /// <summary>Screen x/y in pixels from the bottom left, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            float x = (local.x / halfWidth + 1f) * 0.5f * Screen.width;
            float y = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            return transform.TransformPoint(new Vector3(x, y, position.z));
        }
    }
}
