// Stand-in for the Photon LoadBalancing client (ExitGames.Client.Photon, ...Photon.LoadBalancing): the members the game
// and its Lobby call. It talks to the room relay of the stand-in server (STANDIN_SERVER's host, its port + 1, read at
// connect time) over TCP, one JSON object a line (see stubs/Server/Relay.cs). A reader thread queues what arrives;
// Service() handles it on the caller's (main) thread and calls OnOperationResponse / OnEvent, as Photon's dispatch does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Photon's own Hashtable returns null for a key it does not hold; this one keeps Dictionary's
    /// indexer, which throws KeyNotFoundException, so a missing property must be read with
    /// TryGetValue or ContainsKey here.
    /// </summary>
    public class Hashtable : Dictionary<object, object> { }
}

namespace ExitGames.Client.Photon.LoadBalancing
{
    public static class OperationCode { public const byte JoinRandomGame = 225, JoinGame = 226, CreateGame = 227, Leave = 254; }

    public static class EventCode { public const byte Join = 255, Leave = 254, PropertiesChanged = 253; }

    public class OperationResponse { public byte OperationCode; public short ReturnCode; public string DebugMessage; }

    public static class ParameterCode { public const byte Properties = 251; }

    public class EventData
    {
        public byte Code; public object CustomData;
        internal readonly Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        public object this[byte key] { get { Parameters.TryGetValue(key, out object value); return value; } }
    }

    public class RoomOptions { public byte MaxPlayers; public bool IsVisible = true; }

    public class Player
    {
        public int ID { get; internal set; }
        public string NickName { get; set; }
        public Player(int id, string nickName) { ID = id; NickName = nickName; }
    }

    public class Room
    {
        readonly LoadBalancingClient client;
        public string Name { get; }
        public byte MaxPlayers { get; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int PlayerCount { get { return Players.Count; } }
        public Hashtable CustomProperties { get; } = new Hashtable();
        /// <summary>
        /// IsOpen and IsVisible can only be set here, and the room keeps no copy of the value;
        /// Photon's Room also has getters for both.
        /// </summary>
        public bool IsOpen { set { client.loadBalancingPeer.Send(new JsonObject { ["op"] = "set", ["open"] = value }); } }
        public bool IsVisible { set { client.loadBalancingPeer.Send(new JsonObject { ["op"] = "set", ["visible"] = value }); } }

        internal Room(LoadBalancingClient client, string name, byte maxPlayers)
        {
            this.client = client;
            Name = name;
            MaxPlayers = maxPlayers;
        }

        public void SetCustomProperties(Hashtable propertiesToSet)
        {
            var props = new JsonObject();
            foreach (var kv in propertiesToSet) { CustomProperties[kv.Key] = kv.Value; props[kv.Key.ToString()] = JsonSerializer.SerializeToNode(kv.Value); }
            client.loadBalancingPeer.Send(new JsonObject { ["op"] = "set", ["props"] = props });
        }
    }

    // The connection: a TCP socket to the relay and the queue of what came in (null once the relay has gone).
    public class LoadBalancingPeer
    {
        TcpClient tcp;
        StreamWriter writer;
        internal ConcurrentQueue<JsonObject> incoming = new ConcurrentQueue<JsonObject>();

        internal bool Connect(string host, int port)
        {
            try { tcp = new TcpClient(host, port) { NoDelay = true }; }
            catch (SocketException) { tcp = null; return false; }
            writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
            var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
            var queue = incoming = new ConcurrentQueue<JsonObject>();
            new Thread(() =>
            {
                try { for (string line; (line = reader.ReadLine()) != null;) queue.Enqueue(JsonNode.Parse(line).AsObject()); }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
                queue.Enqueue(null);
            }) { IsBackground = true, Name = "Photon peer" }.Start();
            return true;
        }

        internal void Send(JsonObject msg)
        {
            try { writer?.WriteLine(msg.ToJsonString()); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        }

        internal void Disconnect()
        {
            tcp?.Close();
            tcp = null;
            writer = null;
        }
    }

    public class LoadBalancingClient
    {
        enum ClientState { PeerCreated, ConnectingToMasterserver, JoinedLobby, Joining, Joined, Leaving, Disconnected }

        public LoadBalancingPeer loadBalancingPeer = new LoadBalancingPeer();
        ClientState State = ClientState.PeerCreated;
        public Player LocalPlayer { get; } = new Player(-1, "");
        public string NickName { get { return LocalPlayer.NickName; } set { LocalPlayer.NickName = value; } }
        public Room CurrentRoom { get; private set; }
        public bool IsConnected { get { return State != ClientState.PeerCreated && State != ClientState.Disconnected; } }
        public bool IsConnectedAndReady { get { return State == ClientState.JoinedLobby || State == ClientState.Joined; } }

        public bool Connect()
        {
            if (IsConnected) return false;
            string server = Environment.GetEnvironmentVariable("STANDIN_SERVER");
            if (string.IsNullOrEmpty(server)) server = "127.0.0.1:8080";
            int colon = server.LastIndexOf(':');
            if (!loadBalancingPeer.Connect(server.Substring(0, colon), int.Parse(server.Substring(colon + 1)) + 1))
            {
                State = ClientState.Disconnected;
                return false;
            }
            State = ClientState.ConnectingToMasterserver;
            return true;
        }

        /// <summary>
        /// The room and the state are dropped at once and no callback follows; Photon's Disconnect
        /// goes through a disconnecting state and reports the disconnect later, through the
        /// client's status callback.
        /// </summary>
        public void Disconnect()
        {
            loadBalancingPeer.Disconnect();
            Left(ClientState.Disconnected);
        }

        public bool OpCreateRoom(string roomName, RoomOptions options)
        {
            return Op(new JsonObject { ["op"] = "create", ["room"] = roomName, ["max"] = options.MaxPlayers, ["visible"] = options.IsVisible });
        }

        public bool OpJoinRoom(string roomName) { return Op(new JsonObject { ["op"] = "join", ["room"] = roomName }); }

        public bool OpJoinRandomRoom(byte expectedMaxPlayers) { return Op(new JsonObject { ["op"] = "random", ["max"] = expectedMaxPlayers }); }

        public bool OpLeaveRoom()
        {
            if (CurrentRoom == null) return false;
            State = ClientState.Leaving;
            loadBalancingPeer.Send(new JsonObject { ["op"] = "leave" });
            return true;
        }

        public bool OpRaiseEvent(byte eventCode, object customEventContent)
        {
            if (CurrentRoom == null) return false;
            loadBalancingPeer.Send(new JsonObject { ["op"] = "event", ["code"] = eventCode, ["data"] = JsonSerializer.SerializeToNode(customEventContent) });
            return true;
        }

        bool Op(JsonObject msg)
        {
            if (!IsConnectedAndReady) return false;
            msg["nick"] = NickName;
            State = ClientState.Joining;
            loadBalancingPeer.Send(msg);
            return true;
        }

        // Handles what the relay sent since the last call; the game calls it every frame.
        public void Service()
        {
            while (loadBalancingPeer.incoming.TryDequeue(out JsonObject msg))
            {
                if (msg == null) { Disconnect(); continue; }
                string ev = (string)msg["ev"];
                if (ev == "welcome") State = ClientState.JoinedLobby;
                else if (ev == "joined")
                {
                    CurrentRoom = new Room(this, (string)msg["room"], (byte)(int)msg["max"]);
                    foreach (var p in msg["players"].AsObject()) CurrentRoom.Players[int.Parse(p.Key)] = new Player(int.Parse(p.Key), (string)p.Value);
                    LocalPlayer.ID = (int)msg["actor"];
                    CurrentRoom.Players[LocalPlayer.ID] = LocalPlayer;
                    foreach (var p in msg["props"].AsObject()) CurrentRoom.CustomProperties[p.Key] = Value(p.Value);
                    State = ClientState.Joined;
                    OnOperationResponse(new OperationResponse { OperationCode = Code((string)msg["op"]) });
                }
                else if (ev == "error")
                {
                    State = ClientState.JoinedLobby;
                    // Every failure carries ReturnCode -1 here, while Photon gives each kind its
                    // own error code, such as a full game, a closed game or no random match.
                    OnOperationResponse(new OperationResponse { OperationCode = Code((string)msg["op"]), ReturnCode = -1, DebugMessage = (string)msg["msg"] });
                }
                else if (ev == "left")
                {
                    Left(ClientState.JoinedLobby);
                    OnOperationResponse(new OperationResponse { OperationCode = OperationCode.Leave });
                }
                else if (CurrentRoom != null)
                {
                    var e = new EventData();
                    if (ev == "join") { e.Code = EventCode.Join; int actor = (int)msg["actor"]; CurrentRoom.Players[actor] = new Player(actor, (string)msg["nick"]); }
                    else if (ev == "leave") { e.Code = EventCode.Leave; CurrentRoom.Players.Remove((int)msg["actor"]); }
                    else if (ev == "props")
                    {
                        var changed = new Hashtable();
                        foreach (var p in msg["props"].AsObject()) CurrentRoom.CustomProperties[p.Key] = changed[p.Key] = Value(p.Value);
                        e.Code = EventCode.PropertiesChanged;
                        e.Parameters[ParameterCode.Properties] = changed;
                    }
                    else { e.Code = (byte)(int)msg["code"]; e.CustomData = Value(msg["data"]); }
                    OnEvent(e);
                }
            }
        }

        // Service has done the client's own handling (state, room, players) before it calls these
        public virtual void OnOperationResponse(OperationResponse operationResponse) { }

        public virtual void OnEvent(EventData photonEvent) { }

        void Left(ClientState state)
        {
            CurrentRoom = null;
            LocalPlayer.ID = -1;
            State = state;
        }

        static byte Code(string op) { return op == "create" ? OperationCode.CreateGame : op == "join" ? OperationCode.JoinGame : OperationCode.JoinRandomGame; }

        /// <summary>
        /// Event data and properties come back only as string or int; a bool, array or object
        /// becomes null, while Photon's serialisation keeps those types.
        /// </summary>
        static object Value(JsonNode node)
        {
            switch (node?.GetValueKind())
            {
                case JsonValueKind.String: return (string)node;
                case JsonValueKind.Number: return (int)node;
                default: return null;
            }
        }
    }
}
