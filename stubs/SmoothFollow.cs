/* A stand-in for SmoothFollow, the camera script of Unity's standard assets: its camera follows the target. */
namespace UnityEngine
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10.0f;
        public float height = 5.0f;

        void LateUpdate()
        {
            if (this.target != null)
            {
                this.transform.position = this.target.position + new Vector3(0, this.height, -this.distance);
            }
        }
    }
}
