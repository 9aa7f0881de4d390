using System;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : UnityEngine.MonoBehaviour
    {
        // The target we are following
        public UnityEngine.Transform target;

        public float angle;
        public bool cameraMove;

        // The distance in the x-z plane to the target
        public float distance = 10.0f;
        // the height we want the camera to be above the target
        public float height = 5.0f;
        public float heightDamping = 2.0f;
        public float rotationDamping = 3.0f;
        public float viewAngle = 24f;

        public float rotateSensitivity = 1;

        // Use this for initialization
        void Start()
        {
        }

        private void Update()
        {
            if (cameraMove)
            {
                float moveCam = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X") * rotateSensitivity;

                // Example: axis 1 and sensitivity 1 at 60 fps turn the camera about 0.42 degrees
                // per frame, about 25 degrees per second.
                transform.eulerAngles += new UnityEngine.Vector3(0, moveCam * UnityEngine.Time.deltaTime * 25, 0);
            }
        }


        // Update is called once per frame
        void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target) return;

            // Calculate the current rotation angles

            float wantedRotationAngle = target.eulerAngles.y + angle;
            // The angle field offsets the target's yaw, so the camera can sit at a fixed angle
            // around the target instead of straight behind it.
            float wantedHeight = target.position.y + height;


            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * UnityEngine.Time.deltaTime);

            // Damp the height
            currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, heightDamping * UnityEngine.Time.deltaTime);

            // Convert the angle into a rotation
            UnityEngine.Quaternion currentRotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target

            transform.position = target.position;
            // Places the camera distance units back along the damped heading. With 10 it sits 10
            // units behind the target on the x-z plane.
            transform.position -= currentRotation * UnityEngine.Vector3.forward * distance;

            // Set the height of the camera
            transform.position = new UnityEngine.Vector3(transform.position.x, currentHeight, transform.position.z);
            // Always look at the target
            transform.LookAt(target);
            // Keeps the yaw from LookAt but replaces its pitch with the fixed viewAngle and
            // removes any roll.
            transform.localEulerAngles = new UnityEngine.Vector3(viewAngle, transform.localEulerAngles.y, 0);
        }

        public void SetCameraMove(bool camMove)
        {
            cameraMove = camMove;

            if (camMove == true)
            {
                // With 0 the Lerp factor is 0, so LateUpdate keeps the yaw that the mouse turns and
                // the camera stops turning with the target. 9.1 turns it back to the target quickly.
                rotationDamping = 0.0f;

            }
            else
            {
                rotationDamping = 9.1f;
            }
        }
    }
}
