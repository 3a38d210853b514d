/*
 * Holds an enemy fighter's aim target and behaviour name. setBehaviour keeps only the four known
 * names and logs any other.
 */
using System;
using UnityEngine;

/// <summary>
/// Enemy fighter: the object it aims at and its fighting behaviour.
/// </summary>
public class Gangster : MonoBehaviour
{
    public GameObject aimTarget;
    public string behaviour = "Normal";

    static readonly string[] behaviours = { "Normal", "Bat", "Pistol", "Rifle" };

    public void ChangeAimTarget(string targetTag)
    {
        // If no active object has that tag, Unity returns null, and the old target is lost.
        aimTarget = GameObject.FindGameObjectWithTag(targetTag);
    }

    public GameObject GetAimTarget()
    {
        return aimTarget;
    }

    public void setBehaviour(string name)
    {
        if (Array.IndexOf(behaviours, name) >= 0)
            behaviour = name;
        else
            Debug.Log("Unknown gangster behaviour : " + name);
    }
}
