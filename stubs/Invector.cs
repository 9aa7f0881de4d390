// Stand-in for the Invector third-person controller: the components the game's scripts look up,
// switch and tune. The AI, projectiles and camera do nothing on their own here.
using UnityEngine;

namespace Invector
{
    public class v_AIController : MonoBehaviour { }
}

namespace Invector.vCharacterController
{
    public class vProjectileControl : MonoBehaviour { }
}

namespace Invector.vCamera
{
    [System.Serializable]
    public class vThirdPersonCameraState
    {
        public float xMouseSensitivity = 3;

        public override string ToString()
        {
            return "xMouseSensitivity " + xMouseSensitivity;
        }
    }
}

public class vThirdPersonCamera : MonoBehaviour
{
    public Invector.vCamera.vThirdPersonCameraState currentState;
}
