/*
 * Holds an enemy vehicle's behaviour name. setBehaviour accepts only the five listed names and
 * logs any other, which leaves the current behaviour unchanged.
 */
using System;
using UnityEngine;

/// <summary>
/// Enemy vehicle's attack behaviour.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public string behaviour = "EnemyWithCar";

    static readonly string[] behaviours = { "EnemyWithCar", "EnemyWithGun", "EnemyWithMissile", "EnemyWithGrenade", "EnemyWithMine" };

    public void setBehaviour(string name)
    {
        if (Array.IndexOf(behaviours, name) >= 0)
            behaviour = name;
        else
            Debug.Log("Unknown enemy behaviour : " + name);
    }
}
