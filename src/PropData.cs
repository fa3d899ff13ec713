/*
 * Holds one location as a pair of floats, in namespace Version2.
 */
namespace Version2
{
    public class PropData
    {
        public (float, float) loc;
    }
}
