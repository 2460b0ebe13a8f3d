// Stand-in for Unity's UnityEngine.Camera (the engine cannot be had here): an orthographic camera mapping
// screen pixels (Screen.width x Screen.height) to world points around its transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * aspect;
            float x = (position.x / Screen.width * 2f - 1f) * halfWidth;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }
    }
}
