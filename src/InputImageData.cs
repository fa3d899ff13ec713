using System;
using UnityEngine;

[Serializable]
public class InputImageData
{
    public string Name;
    public Sprite Sprite;
    // The kind of object, also its tag, e.g. "Tree" for "Tree 2".
    public string Type;
    // The input image sent to the pipeline.
    public string URL;
}
