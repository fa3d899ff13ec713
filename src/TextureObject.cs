/*
 * Wraps one Texture2D; PipelineRequester.LoadImage makes one for each returned image.
 */
using UnityEngine;

public class TextureObject
{
    public Texture2D texture;
}
