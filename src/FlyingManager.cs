using UnityEngine;

public enum State
{
    Grounded,
    Flying
}

/// <summary>
/// Keeps whether its object is on the ground or flying on a rope.
/// </summary>
public class FlyingManager : MonoBehaviour
{
    public State state = State.Grounded;

    public void SetState(State newState)
    {
        state = newState;
        Debug.Log(name + " state : " + state);
    }
}
