// Stand-in for the Photon cloud: the room relay of the game's server. Loopback TCP, one JSON object per line.
// Client to relay: {"op":"create","room","max","visible","nick"} | {"op":"join","room","nick"} |
// {"op":"random","max","nick"} | {"op":"leave"} | {"op":"set","open","visible","props"} | {"op":"event","code","data"}.
// Relay to client: {"ev":"welcome"} (on connecting) | {"ev":"joined","op","room","actor","max","players","props"} | {"ev":"error","op","msg"} |
// {"ev":"left"} | {"ev":"join","actor","nick"} | {"ev":"leave","actor"} | {"ev":"props","props"} | {"ev":"event","code","data"}.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

public sealed class Relay : IDisposable
{
    const int MaxPeers = 64, MaxRooms = 64, MaxProps = 32, MaxLine = 8192;

    class Room { public string name; public int max, nextActor = 1; public bool open = true, visible = true; public SortedDictionary<int, Peer> players = new(); public JsonObject props = new(); }
    class Peer { public TcpClient tcp; public StreamWriter writer; public Room room; public int actor; public string nick; }

    readonly TcpListener listener;
    readonly object gate = new();
    readonly List<Peer> peers = new();
    readonly Dictionary<string, Room> rooms = new();

    public Relay(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true, Name = "Relay" }.Start();
    }

    public void Dispose()
    {
        listener.Stop();
        lock (gate) foreach (Peer p in peers.ToList()) p.tcp.Close();
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient tcp = listener.AcceptTcpClient();
                tcp.SendTimeout = 5000;
                var peer = new Peer { tcp = tcp, writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
                lock (gate)
                {
                    if (peers.Count >= MaxPeers) { tcp.Close(); continue; }
                    peers.Add(peer);
                }
                new Thread(() => Serve(peer)) { IsBackground = true, Name = "Relay peer" }.Start();
            }
        }
        catch (Exception) { }                                               // the listener stopped (between two accepts, too)
    }

    void Serve(Peer peer)
    {
        Send(peer, new JsonObject { ["ev"] = "welcome" });
        try
        {
            var reader = new StreamReader(peer.tcp.GetStream(), Encoding.UTF8);
            var line = new StringBuilder();
            for (int c; (c = reader.Read()) >= 0;)
            {
                if (c != '\n') { if (line.Length == MaxLine) break; line.Append((char)c); continue; }
                JsonObject msg = JsonNode.Parse(line.ToString()) as JsonObject;
                line.Clear();
                if (msg == null) break;
                lock (gate) Handle(peer, msg);
            }
        }
        catch (Exception) { }                                               // a broken line or connection drops the peer
        lock (gate) { Leave(peer); peers.Remove(peer); }
        peer.tcp.Close();
    }

    void Handle(Peer peer, JsonObject msg)
    {
        string op = (string)msg["op"];
        Room room = peer.room;
        switch (op)
        {
            case "create":
                string name = (string)msg["room"] ?? Guid.NewGuid().ToString("N");
                if (rooms.ContainsKey(name)) Error(peer, op, "A game with this name exists");
                else if (rooms.Count >= MaxRooms) Error(peer, op, "Too many games");
                else Join(peer, rooms[name] = new Room { name = name, max = (int?)msg["max"] ?? 0, visible = (bool?)msg["visible"] ?? true }, msg);
                break;
            case "join":
                room = rooms.GetValueOrDefault((string)msg["room"] ?? "");
                if (room == null) Error(peer, op, "Game does not exist");
                else if (!room.open) Error(peer, op, "Game closed");
                else if (Full(room)) Error(peer, op, "Game full");
                else Join(peer, room, msg);
                break;
            case "random":
                int max = (int?)msg["max"] ?? 0;
                room = rooms.Values.FirstOrDefault(r => r != peer.room && r.open && r.visible && !Full(r) && (max == 0 || r.max == max));
                if (room == null) Error(peer, op, "No match found");
                else Join(peer, room, msg);
                break;
            case "leave":
                Leave(peer);
                Send(peer, new JsonObject { ["ev"] = "left" });
                break;
            case "set" when room != null:
                room.open = (bool?)msg["open"] ?? room.open;
                room.visible = (bool?)msg["visible"] ?? room.visible;
                if (msg["props"] is JsonObject props)
                {
                    // A property set to null is kept here, with its key and a null value; Photon
                    // removes a custom property whose new value is null.
                    foreach (var kv in props) if (room.props.Count < MaxProps || room.props.ContainsKey(kv.Key)) room.props[kv.Key] = kv.Value?.DeepClone();
                    Others(peer, new JsonObject { ["ev"] = "props", ["props"] = props.DeepClone() });
                }
                break;
            case "event" when room != null:
                Others(peer, new JsonObject { ["ev"] = "event", ["code"] = msg["code"]?.DeepClone(), ["data"] = msg["data"]?.DeepClone() });
                break;
        }
    }

    static bool Full(Room room) { return room.max > 0 && room.players.Count >= room.max; }

    void Join(Peer peer, Room room, JsonObject msg)
    {
        Leave(peer);
        peer.room = room;
        peer.actor = room.nextActor++;
        room.players[peer.actor] = peer;
        peer.nick = (string)msg["nick"] ?? "";
        var players = new JsonObject();
        foreach (var p in room.players) players[p.Key.ToString()] = p.Value.nick;
        Send(peer, new JsonObject { ["ev"] = "joined", ["op"] = (string)msg["op"], ["room"] = room.name, ["actor"] = peer.actor, ["max"] = room.max, ["players"] = players, ["props"] = room.props.DeepClone() });
        // The newcomer gets only the joined answer, not this join event; Photon's server sends the
        // join event to everyone in the room, the new player included.
        Others(peer, new JsonObject { ["ev"] = "join", ["actor"] = peer.actor, ["nick"] = peer.nick });
    }

    void Leave(Peer peer)
    {
        Room room = peer.room;
        if (room == null) return;
        room.players.Remove(peer.actor);
        peer.room = null;
        if (room.players.Count == 0) rooms.Remove(room.name);
        else foreach (Peer p in room.players.Values) Send(p, new JsonObject { ["ev"] = "leave", ["actor"] = peer.actor });
    }

    void Others(Peer peer, JsonObject msg)
    {
        foreach (Peer p in peer.room.players.Values) if (p != peer) Send(p, msg);
    }

    static void Error(Peer peer, string op, string text) { Send(peer, new JsonObject { ["ev"] = "error", ["op"] = op, ["msg"] = text }); }

    static void Send(Peer peer, JsonObject msg)
    {
        try { peer.writer.WriteLine(msg.ToJsonString()); }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
    }
}
