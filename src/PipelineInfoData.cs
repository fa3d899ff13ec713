using System;
using UnityEngine;

[Serializable]
public class PipelineInfoData
{
    public AITileData tileData;

    /// <summary>
    /// The urls, sprites, widths, heights and names of the input images of one type.
    /// </summary>
    public (string[], Sprite[], float[], float[], string[]) getAllInputImages(string type)
    {
        var images = Array.FindAll(tileData.InputImages, image => image.Type == type);
        return (
            Array.ConvertAll(images, image => image.URL),
            Array.ConvertAll(images, image => image.Sprite),
            Array.ConvertAll(images, image => image.Sprite.rect.width),
            Array.ConvertAll(images, image => image.Sprite.rect.height),
            Array.ConvertAll(images, image => image.Name)
        );
    }
}
