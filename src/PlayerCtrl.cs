/*
 * Moves the on-foot player toward the shared static targetPosition at flySpeed units per second
 * while isFlying is set. On arrival it lands, telling the rope, navigation agent, input controls
 * and every FlyingManager that the flight is over.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// On-foot player's rope flight: flies to targetPosition over the next frames, then lands.
/// </summary>
public class PlayerCtrl : MonoBehaviour
{
    public static Vector3 targetPosition;
    public static Transform targetTransform;

    public float flySpeed = 20f;
    public bool isFlying;

    /// <summary>
    /// The rope press is used up by this flight.
    /// </summary>
    public void StartFlying()
    {
        isFlying = true;
        // Clearing isRope here means one rope press starts at most one flight.
        PlayerInputCtrl.isRope = false;
    }

    void Update()
    {
        if (!isFlying)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, flySpeed * Time.deltaTime);
        // MoveTowards returns the target exactly once the remaining step is short enough, so this
        // test is met. At 20 units per second and 60 frames, one step is about 0.33.
        if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
        {
            Land();
        }
    }

    void Land()
    {
        isFlying = false;
        RopeController.isRopeCreated = false;
        RopeRay rope = FindObjectOfType<RopeRay>();
        if (rope)
        {
            rope.EndFlying();
        }
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent)
        {
            agent.enabled = true;
        }
        PlayerInputCtrl input = FindObjectOfType<PlayerInputCtrl>();
        if (input)
        {
            input.playerUIController.SetActive(true);
        }
        foreach (FlyingManager f in FindObjectsOfType<FlyingManager>())
        {
            f.SetState(State.Grounded);
        }
        Debug.Log("Player landed at " + transform.position);
    }
}
