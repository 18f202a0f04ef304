// Stand-in for the car physics package's drivetrain: it keeps the gear and the inputs that the
// vehicle hands it; there is no simulation.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    public int gear = 1;
    public int firstReverse = 0;
    public float throttle;
    public float brake;
    public float steer;
    public float handbrake;
}
