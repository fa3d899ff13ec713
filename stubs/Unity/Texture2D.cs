// Stand-in for Unity's Texture2D: only its size is kept.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
