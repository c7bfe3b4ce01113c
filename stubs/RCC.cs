// Stand-in for the vehicle-physics package (RCC): the car controller and the car camera hold only
// what the scripts set and read; no car is driven here, the host moves the car by hand.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool reverseGear;
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
