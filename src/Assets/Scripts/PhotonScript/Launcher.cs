/*
 * Connects to Photon and places the player in a random room of at most MaxPlayersPerRoom, creating
 * a room when none can be joined. Start calls Connect. If already connected, Connect joins at
 * once; otherwise the connection ends in OnConnectedToMaster, which joins while isConnecting is
 * set. The disconnect and player callbacks do nothing.
 */
using UnityEngine;

public class Launcher : Photon.PunBehaviour
{
    #region Public Variables
    [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
    public byte MaxPlayersPerRoom = 2;
    public PhotonLogLevel Loglevel = PhotonLogLevel.Full;

    #endregion

    #region Private Variables
    /// <summary>
    /// OnConnectedToMaster joins a room only when Connect has set this.
    /// </summary>
    bool isConnecting;
    const string _gameVersion = "1";
    #endregion

    #region MonoBehaviour CallBacks

    void Awake()
    {
        PhotonNetwork.logLevel = Loglevel;

        PhotonNetwork.autoJoinLobby = false;

        // Makes other clients load whatever level the master client loads.
        PhotonNetwork.automaticallySyncScene = true;
    }

    void Start()
    {
        Connect();
    }

    public void Connect()
    {
        isConnecting = true;
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings(_gameVersion);
        }
    }

    public override void OnConnectedToMaster()
    {
        if (isConnecting)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    public override void OnDisconnectedFromPhoton()
    {

    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        // A null room name lets the server choose one, and the room is capped at
        // MaxPlayersPerRoom.
        RoomOptions options = new RoomOptions {maxPlayers = MaxPlayersPerRoom};
        PhotonNetwork.CreateRoom(null, options, null);
    }

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.room.playerCount == 1)
        {

        }
    }

    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        if (PhotonNetwork.isMasterClient)
        {
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        if (PhotonNetwork.isMasterClient)
        {

        }
    }

    #endregion
}
