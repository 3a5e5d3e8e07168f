// Stand-in for Photon PUN classic (Exit Games' networking package, not available here): the behaviour
// with its callbacks, the view that sends RPCs, players, rooms and the small types the game names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    // Callbacks arrive through PhotonNetwork on the frame after the operation.
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

public class PhotonView : MonoBehaviour
{
    // All runs at once here and goes to the others; Others only goes out (the other side is not simulated).
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.LogError("RPC " + methodName + " not sent: the client is not in a room.");
            return;
        }
        PhotonNetwork.SentRpcs.Add(new PhotonNetwork.SentRpc(this, methodName, target, parameters));
        if (target == PhotonTargets.All) Execute(methodName, parameters, PhotonNetwork.S.local);
    }

    // Calls the [PunRPC] methods of that name on this object's components; a last PhotonMessageInfo gets the sender.
    internal void Execute(string methodName, object[] parameters, PhotonPlayer sender)
    {
        bool found = false;
        foreach (var c in GetComponents<MonoBehaviour>())
        {
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC))) continue;
                var ps = m.GetParameters();
                var args = parameters;
                if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                    args = parameters.Append(new PhotonMessageInfo(sender)).ToArray();
                if (ps.Length != args.Length) continue;
                found = true;
                m.Invoke(c, args);
            }
        }
        if (!found) Debug.LogError("PhotonView on " + name + " has no [PunRPC] method " + methodName + " for these parameters.");
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;

    internal PhotonMessageInfo(PhotonPlayer sender) => this.sender = sender;
}

public class PhotonPlayer
{
    public readonly string NickName;

    internal PhotonPlayer(string nickName) => NickName = nickName;
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    readonly int m_MaxPlayers;

    internal Room(int maxPlayers) => m_MaxPlayers = maxPlayers;

    public int playerCount => players.Count;

    internal bool open => m_MaxPlayers == 0 || players.Count < m_MaxPlayers;
}

public class RoomOptions
{
    public byte maxPlayers;
}

public class TypedLobby { }

public enum PhotonTargets { All, Others }

public enum PhotonLogLevel { Full }
