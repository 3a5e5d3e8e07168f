/*
 * Persistent Photon matchmaking and messaging hub for multiplayer races. It joins a random room,
 * or creates one capped at MaxPlayersPerRoom. When two players meet, each sends the other its
 * nickname, profile stats, item levels and a randomly picked map index through the SendEnemyData
 * RPC, which hands them to MultiLobby. During a race the Send...ForEach and
 * SendMapBlockInfoForMaster methods push start state, map blocks, time, position and game-over
 * messages to the other client. The matching [PunRPC] handlers there forward them to GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhotonProtocol : Photon.PunBehaviour
{

    private static PhotonProtocol m_Instance = null;
    #region Public Variables
    [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
    public byte MaxPlayersPerRoom = 2;
    public PhotonLogLevel Loglevel = PhotonLogLevel.Full;
    /// <summary>
    /// Stays -1 until the StartTime room property arrives in OnPhotonCustomRoomPropertiesChanged.
    /// </summary>
    public double startTime = -1;

    /// <summary>
    /// Lazily finds an existing PhotonProtocol or creates a GameObject that hosts one, then calls
    /// Init so it survives scene loads. Init runs only on this path.
    /// </summary>
    public static PhotonProtocol instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(PhotonProtocol)) as PhotonProtocol;

                if (m_Instance == null)
                {
                    m_Instance = new GameObject("Temp Instance of " + typeof(PhotonProtocol).ToString(), typeof(PhotonProtocol)).GetComponent<PhotonProtocol>();
                }

                m_Instance.Init();
            }

            return m_Instance;
        }
    }
    #endregion

    #region Private Variables
    bool isConnecting;
    const string _gameVersion = "1";
    private Dictionary<int, RoomUserInfo> _RoomUserInfo = new Dictionary<int, RoomUserInfo>();
    private PhotonView PhotonV;
    /// <summary>
    /// Numbers each SendMyUpdate received since this client last called SendStartGameDataForEach.
    /// </summary>
    private int _myMessageNum = 0;
    #endregion

    #region Public Properties
    public Dictionary<int, RoomUserInfo> RoomUserInfo
    {
        get
        {
            return _RoomUserInfo;
        }
    } 
    #endregion

    #region MonoBehaviour CallBacks

    void Awake()
    {
        PhotonNetwork.logLevel = Loglevel;



        PhotonNetwork.autoJoinLobby = false;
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
        RoomOptions options = new RoomOptions {maxPlayers = MaxPlayersPerRoom};
        PhotonNetwork.CreateRoom(null, options, null);
    }

    public override void OnJoinedRoom()
    {
        // Acts only for a player who joins a room that already holds someone. The master client
        // already in the room sends its own data from OnPhotonPlayerConnected, so each side sends
        // once.
        if (PhotonNetwork.room != null && PhotonNetwork.otherPlayers.Length > 0)
        {
            string _NickName = "GUEST";
            if (Social.localUser.authenticated)
                _NickName = string.Format("{0}", Social.localUser.userName);
            else
                _NickName = "GUEST";

            // Picks a random index from 0 to Count-1 of the multi-mode map list. It is stored
            // locally and sent as the last RPC argument.
            GameInfoManager.instance._MultiMapIndexMine = Random.Range(0, GameDataManager.instance._MultiModeData.Count);         

            // The argument order must match SendEnemyData's parameters; Photon supplies the
            // trailing PhotonMessageInfo.
            photonView.RPC("SendEnemyData", PhotonTargets.Others, _NickName, UserDataManager.instance._UserInfo._TotalPlayCnt, UserDataManager.instance._UserInfo._WinCnt, UserDataManager.instance._UserInfo._WinningStreak, UserDataManager.instance._UserInfo._LosingStreak,
                                                                  UserDataManager.instance._UserInfo._BoosterLevel, UserDataManager.instance._UserInfo._SlowLevel, UserDataManager.instance._UserInfo._LuckyLevel, UserDataManager.instance._UserInfo._MagnetLevel, UserDataManager.instance._UserInfo._BumperLevel, UserDataManager.instance._UserInfo._TimeLevel, GameInfoManager.instance._MultiMapIndexMine);
        }
    }

    public void LeaveRoom()
    {
        // Leaves the room first, then drops the connection. Each step is skipped if it no longer
        // applies.
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.LeaveRoom();
        }

        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }




    }

    /// <summary>
    /// Photon's shared server clock, in milliseconds.
    /// </summary>
    public int GetServerTime()
    {
        return PhotonNetwork.ServerTimestamp;
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        if (PhotonNetwork.isMasterClient)
        {
            string _NickName = "GUEST";
            if (Social.localUser.authenticated)
                _NickName = string.Format("{0}", Social.localUser.userName);
            else
                _NickName = "GUEST";

            GameInfoManager.instance._MultiMapIndexMine = Random.Range(0, GameDataManager.instance._MultiModeData.Count);

            photonView.RPC("SendEnemyData", PhotonTargets.Others, _NickName, UserDataManager.instance._UserInfo._TotalPlayCnt, UserDataManager.instance._UserInfo._WinCnt, UserDataManager.instance._UserInfo._WinningStreak, UserDataManager.instance._UserInfo._LosingStreak,
                                                                  UserDataManager.instance._UserInfo._BoosterLevel, UserDataManager.instance._UserInfo._SlowLevel, UserDataManager.instance._UserInfo._LuckyLevel, UserDataManager.instance._UserInfo._MagnetLevel, UserDataManager.instance._UserInfo._BumperLevel, UserDataManager.instance._UserInfo._TimeLevel, GameInfoManager.instance._MultiMapIndexMine);
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        // Flags the opponent's departure for GameManager whichever client is master.
        GameManager.instance._IsOtherPlayerOut = true;
        if (PhotonNetwork.isMasterClient)
        {

        }
    }
    #endregion

    private void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    #region MonoBehaviourPunCallBack
    public override void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }
    void OnJoinedRoom1()
    {
        if (PhotonNetwork.room != null && PhotonNetwork.otherPlayers.Length > 0)
        {
            photonView.RPC("SendEnemyData", PhotonTargets.All, UserDataManager.instance._UserInfo._TotalPlayCnt, UserDataManager.instance._UserInfo._WinCnt, UserDataManager.instance._UserInfo._WinningStreak, UserDataManager.instance._UserInfo._LosingStreak);
        }

    }

    void OnLeftRoom1()
    {
    }

    void OnPhotonPlayerConnected1(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
        }
    }

    void OnPhotonPlayerDisconnected1(PhotonPlayer otherPlayer)
    {
    }

    public static void TagPlayer(int playerID)
    {
    }

    [PunRPC]
    void TaggedPlayer(int playerID)
    {
    }
    #endregion

    #region Sync MonoBehaviourPunCallBack
    [PunRPC]
    void SendEnemyData(string id, int total, int wincnt, int winstreak, int losestreak, int boosterlv, int slowlv, int lucklv, int magnetlv, int bumperlv, int timelv, int Mindex, PhotonMessageInfo info)
    {
        // Passes the opponent's profile and map index to the lobby unchanged.
        MultiLobby.instance.EnemyUserDataReceived(id, total, wincnt, winstreak, losestreak, boosterlv, slowlv, lucklv, magnetlv, bumperlv, timelv, Mindex);
    }
    #endregion

    #region SendCurTimeData
    public void SendCurTimeDataForEach(double time)
    {
        photonView.RPC("SendCurTimeData", PhotonTargets.Others, time);
    }

    [PunRPC]
    void SendCurTimeData(double time, PhotonMessageInfo info)
    {
        GameManager.instance.UpdataReceivedToStanding(time);
    }
    #endregion

    public void SendStartGameDataForEach(int state)
    {
        // Restarts the update numbering at the start of each game.
        _myMessageNum = 0;
        photonView.RPC("SendStartGameData", PhotonTargets.Others, state);
    }

    [PunRPC]
    void SendStartGameData(int state, PhotonMessageInfo info)
    {
        GameManager.instance.UpdateRecvToStartGame(state);
    }

    /// <summary>
    /// Sends the map block layout to the other client as raw bytes.
    /// </summary>
    public void SendMapBlockInfoForMaster(byte[] num)
    {
        photonView.RPC("SendMapBlockInfo", PhotonTargets.Others, num);
    }

    [PunRPC]
    void SendMapBlockInfo(byte[] num, PhotonMessageInfo info)
    {
        GameManager.instance.UpdataReceived(num);
    }

    [PunRPC]
    void SendMapIndex(int[] num, PhotonMessageInfo info)
    {
    }

    public void SendGameOverForEach(int state)
    {
        photonView.RPC("SendGameOver", PhotonTargets.Others, state);
    }

    [PunRPC]
    void SendGameOver(int state, PhotonMessageInfo info)
    {
        // The game-over state goes to the int overload of UpdataReceived, which map blocks and
        // position updates also use with other argument types.
        GameManager.instance.UpdataReceived(state);
    }

    public void SendMyUpdateForEach(float posX, float dist)
    {
        photonView.RPC("SendMyUpdate", PhotonTargets.Others, posX, dist);
    }

    [PunRPC]
    void SendMyUpdate(float posX, float dist, PhotonMessageInfo info)
    {
        // Pre-increment, so the first update after a reset arrives as number 1.
        GameManager.instance.UpdataReceived(++_myMessageNum, posX, dist);
    }

    public void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged)
    {
        object value;
        // Reads only the StartTime key. Its value must be a boxed double, or the cast throws.
        if (propertiesThatChanged.TryGetValue("StartTime", out value))
        {
            startTime = (double)value;
        }
    }
}
