// Stand-in for Mirror's NetworkClient: the host sets the local player.
namespace Mirror
{
    public static class NetworkClient
    {
        public static NetworkIdentity localPlayer;
    }
}
