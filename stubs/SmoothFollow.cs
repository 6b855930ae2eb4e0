/* A stand-in for SmoothFollow, the camera script of Unity's standard assets: its camera follows the target. */
namespace UnityEngine
{
    public class SmoothFollow : MonoBehaviour
    {
        private const float DISTANCE = 10.0f;
        private const float HEIGHT = 5.0f;
        public Transform target;

        void LateUpdate()
        {
            if (this.target != null)
            {
                this.transform.position = this.target.position + new Vector3(0, HEIGHT, -DISTANCE);
            }
        }
    }
}
