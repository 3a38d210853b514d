using UnityEngine;

/// <summary>
/// Switches the player between on foot and in a car, and takes the rope button press.
/// </summary>
public class PlayerInputCtrl : MonoBehaviour
{
    public static bool isRope = false;

    public GameObject fighterPlayer;
    public GameObject playerUIController;
    public Camera fighterCamera;

    /// <summary>
    /// Rope button: RopeRay draws a rope on its next frame if the aim is over a building.
    /// </summary>
    public void RopeBtnPressed()
    {
        isRope = true;
    }

    /// <summary>
    /// Puts the on-foot player at spawnPoint and shows its controls; RopeRay and the gangsters
    /// find it by the name "Fighter Player" and the tag "Player".
    /// </summary>
    public void StartFighter(Transform spawnPoint)
    {
        fighterPlayer.name = "Fighter Player";
        fighterPlayer.tag = "Player";
        fighterPlayer.transform.position = spawnPoint.position;
        fighterPlayer.transform.rotation = spawnPoint.rotation;
        fighterPlayer.SetActive(true);
        playerUIController.SetActive(true);
    }

    public void StartVehicle()
    {
        fighterPlayer.SetActive(false);
        playerUIController.SetActive(false);
    }

    public Camera getFighterCamera()
    {
        return fighterCamera;
    }
}
