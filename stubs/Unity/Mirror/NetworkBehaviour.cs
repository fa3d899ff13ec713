// Stand-in for Mirror's NetworkBehaviour. The stand-in is a host-mode server with its one client
// in one process: a command runs on the server object at once, a client RPC on the local client
// at once, and nothing goes over a network.
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }
}
