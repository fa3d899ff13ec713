using UnityEngine;

/// <summary>
/// The input images that the pipeline starts from, one per kind of world object.
/// </summary>
public class AITileData : ScriptableObject
{
    public InputImageData[] InputImages;
}
