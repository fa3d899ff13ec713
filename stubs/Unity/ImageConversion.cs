// Stand-in for Unity's ImageConversion: reads the size of a PNG or JPEG.
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D texture, byte[] data)
        {
            var info = ImageInfo.FromStream(new MemoryStream(data));
            if (info == null) return false;
            texture.width = info.Value.Width;
            texture.height = info.Value.Height;
            return true;
        }
    }
}
