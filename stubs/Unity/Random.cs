// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new();

        /// <summary>
        /// The maximum is exclusive, as in Unity's integer overload.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return _random.Next(minInclusive, maxExclusive);
        }
    }
}
