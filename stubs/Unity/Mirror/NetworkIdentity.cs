// Stand-in for Mirror's NetworkIdentity, the component on a networked object such as the player.
using UnityEngine;

namespace Mirror
{
    public class NetworkIdentity : MonoBehaviour
    {
    }
}
