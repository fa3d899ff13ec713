// Stand-in for Unity's Random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unseeded; Unity's InitState has no counterpart here.
        /// </summary>
        private static readonly System.Random _random = new();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return _random.Next(minInclusive, maxExclusive);
        }
    }
}
