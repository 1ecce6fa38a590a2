/*
 * True unless Unity reports the device has no carrier or local-network route; it does not prove a
 * server is reachable.
 */
using UnityEngine;

namespace EllaNex
{
    public static class NetworkManager
    {
        public static bool CheckNetworkConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
