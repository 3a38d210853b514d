// Stand-in for the Realistic Car Controller library: the car, AI, waypoint, UI and camera components the game touches.
using System.Collections.Generic;
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
}

public class RCCAICarController : MonoBehaviour
{
    public RCCAIWaypointsContainer waypointsContainer;
    public int currentWaypoint;

    public void setPath(RCCAIWaypointsContainer container, int waypointIndex)
    {
        waypointsContainer = container;
        currentWaypoint = waypointIndex;
    }
}

public class RCCAIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}

public class RCCUIController : MonoBehaviour
{
}

public class RCCCarCamera : MonoBehaviour
{
}
