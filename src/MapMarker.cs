using UnityEngine;

/// <summary>
/// Radar marker of its object: the sprite and its size.
/// </summary>
public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public float markerSize = 15f;
}
