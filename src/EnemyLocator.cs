using UnityEngine;

/// <summary>
/// Points the radar indicator of its enemy from the given camera.
/// </summary>
public class EnemyLocator : MonoBehaviour
{
    public Camera mainCamera;

    public void changeMainCamera(Camera cam)
    {
        mainCamera = cam;
    }
}
