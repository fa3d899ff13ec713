// Stand-in for Unity's Input: the keys that the host pressed for this frame.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.Keys.Contains(key);
        }
    }
}
