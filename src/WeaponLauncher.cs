using UnityEngine;

/// <summary>
/// Fires its projectile from the launcher; a missile launcher uses up one stored missile per shot.
/// </summary>
public class WeaponLauncher : MonoBehaviour
{
    public GameObject projectile;
    public bool isFireMissile;
    public float projectileLifeTime = 3f;

    public void Shoot()
    {
        if (projectile)
        {
            GameObject shot = Instantiate(projectile, transform.position, transform.rotation);
            Destroy(shot, projectileLifeTime);
        }
        Debug.Log(name + " shoot" + (isFireMissile ? " missile" : ""));
        if (isFireMissile)
        {
            Constants.SetTotalMissile(-1);
        }
    }
}
