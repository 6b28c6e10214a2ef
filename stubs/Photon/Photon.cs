// Stand-in for the Photon LoadBalancing client (ExitGames.Client.Photon). (Skeleton: the online work fills it.)
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class Player
    {
        public int ID { get; set; }
        public string NickName { get; set; }
    }

    public class Room
    {
        public string Name { get; set; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public bool IsOpen { get; set; }
        public bool IsVisible { get; set; }
        public int PlayerCount { get { return Players.Count; } }
    }

    public class LoadBalancingClient
    {
        public Player LocalPlayer { get; } = new Player();
        public Room CurrentRoom { get; protected set; }
        public object loadBalancingPeer { get; protected set; }
        public bool IsConnected { get; protected set; }
        public bool IsConnectedAndReady { get; protected set; }
        public bool Connect() { return false; }
    }
}
