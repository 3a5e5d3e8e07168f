// Stand-in for Photon PUN classic (Exit Games' networking package; its cloud is not available here): one
// server kept in process whose rooms the local player and simulated players share. Connect, join and leave
// answer on the next frame through the PunBehaviour callbacks, as the network would. The Simulated* members
// and SentRpcs are the host's and the tests' handle, not Photon's: a second player joins, sends RPCs, leaves.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    public static PhotonLogLevel logLevel;
    public static bool automaticallySyncScene;

    public static bool autoJoinLobby { get => S.autoJoinLobby; set => S.autoJoinLobby = value; }
    public static bool connected => S.connected;
    public static Room room => S.room;
    public static PhotonPlayer[] otherPlayers => S.room == null ? new PhotonPlayer[0] : S.room.players.Where(p => p != S.local).ToArray();
    public static bool isMasterClient => S.room != null && S.room.players[0] == S.local;
    public static int ServerTimestamp => (int)(Time.realtimeSinceStartup * 1000f);

    public static void ConnectUsingSettings(string gameVersion)
    {
        if (S.connected || S.connecting) return;
        S.connecting = true;
        S.Later(() =>
        {
            if (!S.connecting) return;
            S.connecting = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.LogWarning("Photon: failed to connect, no internet.");
                Send(b => b.OnDisconnectedFromPhoton());
                return;
            }
            S.connected = true;
            if (S.autoJoinLobby) Send(b => b.OnJoinedLobby());
            else Send(b => b.OnConnectedToMaster());
        });
    }

    public static void JoinRandomRoom() => S.Later(() =>
    {
        if (!Ready("JoinRandomRoom")) return;
        var r = S.rooms.FirstOrDefault(x => x.open);
        if (r == null) Send(b => b.OnPhotonRandomJoinFailed(new object[] { (short)32760, "No match found" }));
        else Join(r);
    });

    public static void CreateRoom(string roomName) => CreateRoom(roomName, new RoomOptions(), null);

    public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) => S.Later(() =>
    {
        if (!Ready("CreateRoom")) return;
        var r = new Room(roomOptions == null ? 0 : roomOptions.maxPlayers);
        S.rooms.Add(r);
        Join(r);
    });

    public static void LeaveRoom()
    {
        if (S.room == null) return;
        Remove(S.room, S.local);
        S.room = null;
    }

    public static void Disconnect()
    {
        if (!S.connected && !S.connecting) return;
        LeaveRoom();
        S.connected = S.connecting = false;
        S.Later(() => Send(b => b.OnDisconnectedFromPhoton()));
    }

    // ---- the host's and the tests' handle (not Photon's) ----

    public record SentRpc(PhotonView View, string Method, PhotonTargets Target, object[] Parameters);

    /// <summary>Every RPC the game sent to its room, in order.</summary>
    public static List<SentRpc> SentRpcs => S.sent;

    /// <summary>Next frame a simulated player joins a room with space (the local player's if it has), else opens one for two and waits.</summary>
    public static PhotonPlayer SimulatedPlayerJoins(string nickName)
    {
        var p = new PhotonPlayer(nickName);
        S.Later(() =>
        {
            var r = S.rooms.FirstOrDefault(x => x.open);
            if (r == null) S.rooms.Add(r = new Room(2));
            r.players.Add(p);
            if (r == S.room) Send(b => b.OnPhotonPlayerConnected(p));
        });
        return p;
    }

    public static void SimulatedPlayerLeaves(PhotonPlayer player) => S.Later(() =>
    {
        var r = S.rooms.FirstOrDefault(x => x.players.Contains(player));
        if (r == null) return;
        Remove(r, player);
        if (r == S.room) Send(b => b.OnPhotonPlayerDisconnected(player));
    });

    /// <summary>The simulated player calls a [PunRPC] method of the view; it arrives next frame if both are in one room.</summary>
    public static void SimulatedRpc(PhotonPlayer sender, PhotonView view, string methodName, params object[] parameters) => S.Later(() =>
    {
        if (S.room != null && S.room.players.Contains(sender)) view.Execute(methodName, parameters, sender);
    });

    // ---- the server ----

    internal static Server S
    {
        get
        {
            if (s_Server == null)
            {
                s_Server = new GameObject("PhotonMono").AddComponent<Server>();
                UnityEngine.Object.DontDestroyOnLoad(s_Server.gameObject);
            }
            return s_Server;
        }
    }
    static Server s_Server;

    // Lives on a hidden object, so Engine.Reset starts a fresh server; runs the answers of each frame.
    internal class Server : MonoBehaviour
    {
        internal readonly List<(int frame, Action op)> ops = new List<(int, Action)>();
        internal readonly List<Room> rooms = new List<Room>();
        internal readonly List<SentRpc> sent = new List<SentRpc>();
        internal readonly PhotonPlayer local = new PhotonPlayer("");
        internal bool autoJoinLobby = true, connecting, connected;
        internal Room room;

        internal void Later(Action op) => ops.Add((Time.frameCount, op));

        void Update()
        {
            for (int i = 0; i < ops.Count; i++)
            {
                if (ops[i].frame >= Time.frameCount) continue;
                var op = ops[i].op;
                ops.RemoveAt(i--);
                op();
            }
        }
    }

    static bool Ready(string operation)
    {
        if (S.connected && S.room == null) return true;
        Debug.LogError(operation + " failed: the client is not on the master server.");
        return false;
    }

    static void Join(Room r)
    {
        r.players.Add(S.local);
        S.room = r;
        Send(b => b.OnJoinedRoom());
    }

    static void Remove(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        if (r.players.Count == 0) S.rooms.Remove(r);
    }

    static void Send(Action<Photon.PunBehaviour> callback)
    {
        foreach (var b in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
        {
            try { callback(b); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
