using UnityEngine;

/// <summary>
/// Shared rope flag: true from a rope being drawn until the player lands.
/// </summary>
public class RopeController : MonoBehaviour
{
    public static bool isRopeCreated = false;
}
