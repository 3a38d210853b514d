using UnityEngine;

/// <summary>
/// Gameplay scene controller; UIManager only holds a reference to it.
/// </summary>
public class GameSceneController : MonoBehaviour
{
}
