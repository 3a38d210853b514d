using UnityEngine;

/// <summary>
/// The player's car: its weapon launchers (gun first, missile second) and the upright reset.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public WeaponLauncher[] weaponLauncher;

    /// <summary>
    /// Keeps position and heading, clearing the tilt and roll.
    /// </summary>
    public void RefreshClicked()
    {
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
    }
}
