// Stand-in for Unity's value types and key codes: only the members that the project calls.
namespace UnityEngine
{
    public struct Rect
    {
        public float width, height;

        /// <summary>
        /// Drops x and y, which Unity's Rect keeps.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2
    {
        /// <summary>
        /// Stores neither component.
        /// </summary>
        public Vector2(float x, float y)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector3Int
    {
        public int x, y, z;

        public Vector3Int(int x, int y, int z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public enum KeyCode
    {
        K = 107
    }
}
