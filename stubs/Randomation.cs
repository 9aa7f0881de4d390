// Stand-in for Randomation Vehicle Physics: the vehicle's input switch and its sparks; there is no
// vehicle simulation.
using UnityEngine;

public class MobileInputGet : MonoBehaviour { }

public class VehicleParent : MonoBehaviour
{
    public ParticleSystem sparks;
}
