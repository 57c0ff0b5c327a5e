/*
 * Orbits this object around a target while the left mouse button is held: horizontal drag turns it
 * about world up, vertical drag about its own right axis.
 */
using UnityEngine;
namespace IxvoZo
{
    public class CameraOrbit : MonoBehaviour
    {
        /// <summary>
        /// Target to orbit around.
        /// </summary>
        public Transform target;

        /// <summary>
        /// Speed to rotate horizontally
        /// </summary>
        public float xRotationSpeed = 1f;

        /// <summary>
        /// Speed to rotate vertically
        /// </summary>
        public float yRotationSpeed = 1f;

        Vector3 lastMousePosition;

        void Awake()
        {
            transform.LookAt(target.position, Vector3.up);
        }

        void LateUpdate()
        {
            Vector3 delta = Vector3.zero;
            if (Input.GetMouseButton(0))
            {
                delta = Input.mousePosition - lastMousePosition;

                // RotateAround takes degrees; a 10-pixel drag at deltaTime 0.02 and speed 1 turns
                // 0.2 degrees.
                transform.RotateAround(target.position, Vector3.up, delta.x * Time.deltaTime * xRotationSpeed);
                transform.RotateAround(target.position, transform.right, -delta.y * Time.deltaTime * yRotationSpeed);
            }
            // Stored every frame, pressed or not, so a new drag measures from last frame's
            // position instead of from where the previous drag ended.
            lastMousePosition = Input.mousePosition;
        }
    }
}
