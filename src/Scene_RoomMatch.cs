using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ROOM_MATCH: the room of a real-time match over Photon. A room is entered by its ID (an empty ID
/// makes a new one), every player sends its seat to all, and the master starts the match when the
/// seats are full or when the host presses start. The match reads the seats from the statics here.
/// </summary>
public class Scene_RoomMatch : Photon.PunBehaviour
{
    public enum PLAYER_NUM
    {
        NONE = -1,
        PLAYER_1 = 0,
        PLAYER_2,
        PLAYER_3,
        PLAYER_4,
    }

    public struct PLAYER_DATA
    {
        public int id;          //PhotonPlayer.ID
        public string name;
        public string achieve;  //称号
        public int ball;        //ペン番号
        public bool connect;
        public bool disqualification;
        public bool rematch;
    }

    /// <summary>The seats, in Photon ID order.</summary>
    public static List<PLAYER_DATA> playerDataList = new List<PLAYER_DATA>();

    /// <summary>The room's seats; from the start of the match, the players in the room.</summary>
    public static int PlayerMax = 4;

    public static PLAYER_NUM playerNum = PLAYER_NUM.PLAYER_1;

    public static int GetPlayerIndex()
    {
        return (int)playerNum;
    }

    #region SerializeField
    [SerializeField, Header("プレイヤーリスト")]
    private PlayerList_RoomMatch playerList;
    [SerializeField, Header("ルームID入力")]
    private InputField roomIdInput;
    [SerializeField, Header("ルームID表示")]
    private Text roomIdText;
    [SerializeField, Header("作るルームの人数")]
    private int roomSize = 4;
    #endregion

    private const string GAME_VERSION = "1.0";

    void OnEnable()
    {
        OpenLayer();

        if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU) == false)
        {
            SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
            SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
        }

        playerDataList = new List<PLAYER_DATA>();
        PlayerMax = roomSize;
        playerNum = PLAYER_NUM.PLAYER_1;

        // A fresh connection: the match comes back here disconnected, or still in its old room.
        PhotonNetwork.Disconnect();
        PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
    }

    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        // Only the back key: a scene change closes this layer too, and the match needs the room.
        if (_closeType == SceneManager.LayerCloseType.NORMAL)
        {
            ReturnScene();
        }
    }

    private void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    private bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }

    //ルームに入る(IDが空なら新しいルームを作る).
    public void ClickEnterRoom()
    {
        if (IsActive() == false || PhotonNetwork.connected == false || PhotonNetwork.inRoom)
        {
            return;
        }

        if (string.IsNullOrEmpty(roomIdInput.text))
        {
            PhotonNetwork.CreateRoom(null, roomSize);
        }
        else
        {
            PhotonNetwork.JoinOrCreateRoom(roomIdInput.text, roomSize);
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    //満席前でもホストが対戦を始める.
    public void ClickStart()
    {
        if (IsActive() == false || PhotonNetwork.inRoom == false || PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        StartMatch();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public void ClickReturnButton()
    {
        if (IsActive() == false)
        {
            return;
        }

        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    private void ReturnScene()
    {
        PhotonNetwork.Disconnect();
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
    }

    public override void OnJoinedRoom()
    {
        PlayerMax = PhotonNetwork.room.MaxPlayers;
        roomIdText.text = PhotonNetwork.room.Name;
        playerList.AccessStart();

        //自分の席を全員へ(後から入る人にも届く).
        photonView.RPC("AddPlayer", PhotonTargets.AllBuffered, PhotonNetwork.player.ID, PlayerPrefs.GetString("PREF_MY_NAME"),
                       PlayerPrefs.GetString("PREF_MY_ACHIEVE"), PlayerPrefs.GetInt("PREF_MY_PEN"));
    }

    //プレイヤーの着席.
    [PunRPC]
    private void AddPlayer(int _id, string _name, string _achieve, int _ball)
    {
        playerDataList.Add(new PLAYER_DATA { id = _id, name = _name, achieve = _achieve, ball = _ball, connect = true });
        playerDataList.Sort((PLAYER_DATA a, PLAYER_DATA b) => a.id - b.id);
        playerNum = (PLAYER_NUM)playerDataList.FindIndex(p => p.id == PhotonNetwork.player.ID);

        //満席になったらマスターが始める.
        if (playerDataList.Count == PlayerMax && PhotonNetwork.isMasterClient)
        {
            StartMatch();
        }
    }

    private void StartMatch()
    {
        PhotonNetwork.room.IsOpen = false;
        // Everyone plays the master's stage and shot count.
        photonView.RPC("GameStart", PhotonTargets.All, GameSaveData.GetSelectStageNo(), GameSaveData.GetPlayShotNum());
    }

    [PunRPC]
    private void GameStart(int _stageNo, int _shotNum)
    {
        GameSaveData.SetSelectStageNo(_stageNo);
        GameSaveData.SetPlayShotNum(_shotNum);

        // A seat whose player is no longer in the room plays as a disconnected one: its turns are
        // skipped and the master stands in for it.
        for (int i = 0; i < playerDataList.Count; i++)
        {
            PLAYER_DATA data = playerDataList[i];
            data.connect = System.Array.Exists(PhotonNetwork.playerList, p => p.ID == data.id);
            playerDataList[i] = data;
        }
        GameSaveData.SetMemberNum(playerDataList.Count);
        // The match waits for a bow and ten pins from each player in the room.
        PlayerMax = PhotonNetwork.room.PlayerCount;

        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.REAL_TIME_GAME, LoadingManager.FADE_TYPE.OUT);
    }
}
