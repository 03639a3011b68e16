/*
 * Runs the online match result screen. Open registers the layer close callback, plays the result
 * sound, halves the BGM volume and builds a ranking list from ScoreManager totals;
 * ClickChangeShowData then flips between that list and the score boards, each built once and
 * reused. Rematch and Cancel arrive on every client as buffered PUN RPCs sent by ClickRetryButton;
 * they mark players in Scene_RoomMatch.playerDataList and start a 30 second countdown in Update.
 * At time up, a local rematch request runs the Rematch coroutine, which keeps only rematching
 * players and reloads the game; otherwise End loads the title or room match and disconnects.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Derives from Photon.PunBehaviour so photonView is available for sending the RPCs below.
/// </summary>
public class RealTimeResultManager : Photon.PunBehaviour
{
    #region SerializeField
    [SerializeField, Header("共通ボタンアンカー")]
    private GameObject commonbtnAnchor;
    [SerializeField, Header("シェアボタンアンカー")]
    private Transform shareBtnAnchor;
    [SerializeField, Header("結果発表タイトル")]
    private Transform captionTitle;
    [SerializeField, Header("背景")]
    private tk2dSlicedController[] dataBack;
    [SerializeField, Header("情報アンカー")]
    private GameObject[] dataAnchor;
    [SerializeField, Header("情報生成アンカー")]
    private Transform[] dataCreateAnchor;
    [SerializeField, Header("表示情報変更ボタン")]
    private Transform[] changeShowDataBtn;
    [SerializeField, Header("残り時間")]
    private NumberSpriteManager remainingTime;
    #endregion

    #region プライベート変数
    /// <summary>
    /// Counts down from 0.5 in Update; the title, lobby, retry and share handlers ignore clicks
    /// while it is above zero.
    /// </summary>
    private float btnClickInterval = 0.5f;

    /// <summary>
    /// Index 0 is the ranking view and index 1 the score board view; once a view is built, its
    /// objects are reused and its layout additions are not applied again.
    /// </summary>
    private bool[] isShowDataCreate = new bool[2];
    /// <summary>
    /// Vertical spacing between ranking rows, in local units.
    /// </summary>
    private float rankCreateOffset = 158.0f;
    private float captionTitleOffset = 8.8933f;
    /// <summary>
    /// Distance of each view's switch button above the bottom edge of its background.
    /// </summary>
    private float[] changeShowDataBtnOffset = new float[] { 79.5f, 79.5f };

    private RealTimeResultPlayerRank[] rankData;
    private ResultScoreBoardFull scoreBoardFull;

    //対戦結果
    public struct RankData
    {
        /// <summary>
        /// rank is zero-based, so 0 means first place.
        /// </summary>
        public int rank;
        public int playerNo;
        public int score;

        public RankData(int _rank, int _playerNo, int _score)
        {
            rank = _rank;
            playerNo = _playerNo;
            score = _score;
        }
    }
    /// <summary>
    /// Filled once by ShowMultiRankData and sorted by score; playerNo indexes
    /// Scene_RoomMatch.playerDataList.
    /// </summary>
    private System.Collections.Generic.List<RankData> rankDataList = new System.Collections.Generic.List<RankData>();

    /// <summary>
    /// Seconds left before leaving the result screen; the countdown only runs after the first
    /// Rematch or Cancel RPC sets timeStartFlg.
    /// </summary>
    private float time = 30.0f;

    private bool timeStartFlg;
    /// <summary>
    /// Set once the countdown reaches zero; it stops the countdown and blocks further button
    /// presses.
    /// </summary>
    private bool timeUpFlg;
    /// <summary>
    /// Chooses End's destination: the title when true, room match otherwise; the title button sets
    /// it and the lobby button clears it.
    /// </summary>
    private bool titleFlg;
    /// <summary>
    /// True while this client has a rematch request out; at time up it decides between the Rematch
    /// and End coroutines.
    /// </summary>
    private bool rematchFlg;
    #endregion

    #region public関数
    /// <summary>
    /// Registers the layer close callback first, so the button handlers' IsActive check passes,
    /// then shows the ranking view.
    /// </summary>
    public void Open()
    {
        OpenLayer();

        //リザルトSEの再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BATTLE_RESULT);

        ShowMultiRankData();

        SingletonCustom<AudioManager>.Instance.BgmVolumeChange(GameDataParams.BGM_VOLUME * 0.5f);
    }
    /// <summary>
    /// Builds the ranking rows on the first call only; every call then aligns the share buttons and
    /// title to the ranking background and shows it.
    /// </summary>
    private void ShowMultiRankData()
    {
        //マルチスコアの表示
        if (isShowDataCreate[0] == false)
        {
            // One row per member; MemberNum also bounds the loops below, so rankData and
            // rankDataList have the same length.
            rankData = new RealTimeResultPlayerRank[SingletonCustom<MainPlayerManager>.Instance.MemberNum];

            // Members are read in reverse order and the sort then sets the final order; List.Sort
            // is unstable, so equal scores may end up in either order.
            for (int i = SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1; i >= 0; i--)
            {
                rankDataList.Add(new RankData(0, SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i],
                                                SingletonCustom<ScoreManager>.Instance.GetTotalScore(i)));
            }

            rankDataList.Sort((RankData a, RankData b) =>
            {
                // Descending by score.
                return b.score - a.score;
            });

            for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
            {
                // Ties share the rank of the row above, so scores 90, 90, 70 get ranks 0, 0, 2.
                if (i == 0)
                {
                    rankDataList[i] = new RankData(i, rankDataList[i].playerNo, rankDataList[i].score);
                }
                else
                {
                    if (rankDataList[i].score == rankDataList[i - 1].score)
                        rankDataList[i] = new RankData(rankDataList[i - 1].rank, rankDataList[i].playerNo, rankDataList[i].score);
					else
	                    rankDataList[i] = new RankData(i, rankDataList[i].playerNo, rankDataList[i].score);
                }
            }

            // Each row is loaded from Resources and parented to the first create anchor; after
            // stacking, the anchor is raised by half the span between the first and last row, e.g.
            // 474 / 2 = 237 for four rows, so the list is centred on it.
            for (int i = 0; i < rankData.Length; i++)
            {
                rankData[i] = (Instantiate(Resources.Load("RealTimeResultPlayerRank"),
                               dataCreateAnchor[0].position, Quaternion.identity, dataCreateAnchor[0]) as GameObject).GetComponent<RealTimeResultPlayerRank>();

                rankData[i].Init(rankDataList[i].rank, rankDataList[i].playerNo, Scene_RoomMatch.playerDataList[rankDataList[i].playerNo].achieve,
                   Scene_RoomMatch.playerDataList[rankDataList[i].playerNo].name, Scene_RoomMatch.playerDataList[rankDataList[i].playerNo].ball, rankDataList[i].score);

                // Rows go downward 158 apart: four members give y values 0, -158, -316 and -474.
                rankData[i].transform.SetLocalPositionY(-(i * rankCreateOffset));
            }

            //生成した結果情報を中心に配置
            dataCreateAnchor[0].AddLocalPositionY((rankData[0].transform.localPosition.y - rankData[rankData.Length - 1].transform.localPosition.y) * 0.5f);

            //背景サイズのセット
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum > 2)
            {
                // Two rows fit the base background; with more members it grows by the span from
                // the second to the last row, 158 × (members − 2), e.g. 316 for four.
                dataBack[0].DimensionsY += rankData[1].transform.localPosition.y - rankData[rankData.Length - 1].transform.localPosition.y;
            }
            //切り替えボタンのセット
            changeShowDataBtn[0].SetPositionY(dataBack[0].transform.position.y - (dataBack[0].DimensionsY * 0.5f) + changeShowDataBtnOffset[0]);

            // Guards the one-time build, including the position and size additions that would
            // otherwise stack up on every switch.
            isShowDataCreate[0] = true;
        }
        //表示情報の切替ボタンセット
        shareBtnAnchor.SetPositionY(changeShowDataBtn[0].position.y);

        //リザルトタイトルのセット
        captionTitle.SetPositionY(dataBack[0].transform.position.y + (dataBack[0].DimensionsY * 0.5f) - captionTitleOffset);
        // The switch button sits 79.5 above the background's bottom edge and the title 8.8933
        // below its top edge, both worked out from the background's centre y and half its
        // DimensionsY.
        dataAnchor[0].SetActive(true);
    }

    /// <summary>
    /// On the first call, builds either a full board when ShotNum is 10 or moves ScoreManager's
    /// per-member boards under the second create anchor.
    /// </summary>
    private void ShowScoreData()
    {
            //スコアボードの表示
            if (isShowDataCreate[1] == false)
            {
                // ShotNum 10 selects a single full score board prefab, which is created only if
                // none exists yet.
                if (SingletonPhoton<RealTimeGameManager>.Instance.ShotNum == 10)
                {
                    if (scoreBoardFull == null)
                    {
                        scoreBoardFull = (Instantiate(Resources.Load("UI/Result/ResultScoreBoardFull"),
                           dataCreateAnchor[1].position, Quaternion.identity, dataCreateAnchor[1]) as GameObject).GetComponent<ResultScoreBoardFull>();
                        scoreBoardFull.Init();
                    }

                    //フルスコア時の背景サイズ変更
                    dataBack[1].DimensionsY += 90.0f;
                    // The full board adds 90 to the background, plus the board's own extra size
                    // when there are more than two members.
                    if (SingletonCustom<MainPlayerManager>.Instance.MemberNum > 2)
                    {
                        dataBack[1].DimensionsY += scoreBoardFull.GetAddSize();
                    }
                }
                else
                {
                    Vector3 offset = CalcManager.mVector3Zero;
                    // Centres the boards around the anchor: with three members the first is placed
                    // 146 above it, then 0, then -146.
                    offset.y = 146.0f * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 1) * 0.5f; 	//スコアボードオフセット値 y=146.0.
                    Debug.Log("オフセット = " + offset.y);
                    for (int i = 0; i < SingletonCustom<MainPlayerManager>.Instance.MemberNum; i++)
                    {
                        SingletonCustom<ScoreManager>.Instance.SetParent(i, dataCreateAnchor[1]);
                        SingletonCustom<ScoreManager>.Instance.MoveSocreBoard(i, dataCreateAnchor[1].position + offset);
                        SingletonCustom<ScoreManager>.Instance.ChangeShowType(i, 0);
                        offset.y -= 146.0f;
                        // Each board is switched to show type 0 and scaled to 0.65.
                        SingletonCustom<ScoreManager>.Instance.SetScal(i, 0.65f);
                    }
                    //スコアボード表示時の背景サイズ変更
                    if (SingletonCustom<MainPlayerManager>.Instance.MemberNum > 2)
                    {
                        // Two boards fit the base background; each further member adds 146.
                        dataBack[1].DimensionsY += 146.0f * (SingletonCustom<MainPlayerManager>.Instance.MemberNum - 2);
                    }
                }

                //切り替えボタンのセット
                changeShowDataBtn[1].SetPositionY(dataBack[1].transform.position.y - (dataBack[1].DimensionsY * 0.5f) + changeShowDataBtnOffset[1]);

                isShowDataCreate[1] = true;
            }

            //表示情報の切替ボタンセット
            shareBtnAnchor.SetPositionY(changeShowDataBtn[1].position.y);

            //リザルトタイトルのセット
            captionTitle.SetPositionY(dataBack[1].transform.position.y + (dataBack[1].DimensionsY * 0.5f) - captionTitleOffset);
            // Uses the same placement rules as the ranking view, applied to the second background.
            dataAnchor[1].SetActive(true);
    }

    /// <summary>
    /// Toggles views according to which anchor is active, and is ignored while another layer is in
    /// front; unlike the other buttons, it has no click interval check.
    /// </summary>
    public void ClickChangeShowData()
    {
        if (IsActive() == false) { return; }

		//表示しているデータの切り替え
		if( dataAnchor[0].activeSelf == true )
		{
            dataAnchor[0].SetActive(false);
            ShowScoreData();
        }
		else
		{
            dataAnchor[1].SetActive(false);
            ShowMultiRankData();
        }
    }

	//プレイヤーの退出
	private void Exit( int _playerNo )
	{
		// Marks the row whose PlayerNo matches as exited, and clears connect and rematch in the
		// shared player list.
		if( _playerNo >= rankData.Length )
		{
			return;
		}

		for( int i = 0; i < rankData.Length; i++ )
		{
			if( _playerNo != rankData[i].PlayerNo )
			{
				continue; 
			}

			rankData[i].Exit();

			//プレイヤー情報の更新
			Scene_RoomMatch.PLAYER_DATA _data = Scene_RoomMatch.playerDataList[i];
			_data.connect = false;
			_data.rematch = false;
			Scene_RoomMatch.playerDataList [i] = _data;
			break; 
		}
	}

	//再戦する
	[PunRPC]
	private void Rematch( int _playerNo )
	{
		// Runs on every client through a buffered RPC, so players joining later replay it; numbers
		// outside rankData or playerDataList are dropped.
		if( _playerNo < 0 || _playerNo >= rankData.Length || _playerNo >= Scene_RoomMatch.playerDataList.Count )
		{
			return;
		}

		//プレイヤー情報の更新
		Scene_RoomMatch.PLAYER_DATA _data = Scene_RoomMatch.playerDataList[_playerNo];
		// The entry is read, changed and written back to the list.
		_data.rematch = true;
		Scene_RoomMatch.playerDataList [_playerNo] = _data;

		for( int i=0; i<rankData.Length; i++ )
		{
			if( _playerNo != rankData[i].PlayerNo )
			{
				continue; 
			}
			
			// Rows are in rank order, so the row for this player is found by PlayerNo before its
			// rematch marker is shown.
			rankData[i].Rematch();
			break; 
		}

		//次の画面に飛ぶカウントダウンスタート.
		timeStartFlg = true;
	}

	//リマッチキャンセル
	[PunRPC]
	private void Cancel( int _playerNo )
	{
		// Uses the same bounds check as Rematch.
		if( _playerNo < 0 || _playerNo >= rankData.Length || _playerNo >= Scene_RoomMatch.playerDataList.Count )
		{
			return;
		}
		
		//プレイヤー情報の更新
		Scene_RoomMatch.PLAYER_DATA _data = Scene_RoomMatch.playerDataList[_playerNo];
		_data.rematch = false;
		Scene_RoomMatch.playerDataList [_playerNo] = _data;

		for( int i=0; i<rankData.Length; i++ )
		{
			if( _playerNo != rankData[i].PlayerNo )
			{
				continue; 
			}
			rankData[i].Cancel();
			break; 
		}

		// A cancel also starts the countdown, even if no rematch was pending on this client.
		timeStartFlg = true;
	}
    #endregion

    #region private関数
    /// <summary>
    /// Stops any calls scheduled with Invoke on this component.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }
    /// <summary>
    /// Closing the layer behaves like the title button, including its guards.
    /// </summary>
    private void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnScene();
    }
    //レイヤーを開く
    private void OpenLayer()
    {
        // Registers LayerEnd as the current layer's close callback; IsActive compares against it.
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(new SceneManager.LayerClose(LayerEnd));
    }
    //このレイヤーが最前面か
    private bool IsActive()
    {
        // Delegates built from the same method and target compare equal, so this is true only
        // while this instance's LayerEnd is the current callback.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }
    void Update()
    {
        // Keeps counting below zero; only its sign is checked.
        btnClickInterval -= Time.deltaTime;

        //次の画面に飛ぶカウントダウン.
        if (timeStartFlg && !timeUpFlg)
        {
            time -= Time.deltaTime;
            // Shows whole seconds, rounded up and clamped at 0; for example, 12.3 shows 13.
            remainingTime.SetNumber(Mathf.CeilToInt(Mathf.Max(time, 0f)).ToString());
            if (time <= 0)
            {
                timeUpFlg = true;
                // timeUpFlg was set just above, so this branch starts a coroutine only once.
                StartCoroutine(rematchFlg ? Rematch() : End());
            }
        }
	}
    
    //プレイヤー情報アップデート
    private IEnumerator Rematch()
    {
        // Waits 3 seconds before rebuilding the player list and leaving.
        yield return new WaitForSeconds(3.0f);
        
        //プレイヤー人数及びプレイヤー情報のアップデート
        UpdatePlayerNum();
        // Clears rematch on the remaining entries so the next result screen starts with no
        // requests.
        for( int i=0; i<Scene_RoomMatch.playerDataList.Count; i++ ){
			Scene_RoomMatch.PLAYER_DATA _data = Scene_RoomMatch.playerDataList[i];
			_data.rematch = false;
			Scene_RoomMatch.playerDataList [i] = _data;
		}

		//ゲーム画面へ遷移.
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.REAL_TIME_GAME, LoadingManager.FADE_TYPE.OUT);
        // Destroys the bow and pin objects after the scene change has been requested.
        ResetPhoton();
	}

	//退出そして終わり.
	private IEnumerator End()
	{
        if ( titleFlg )
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);   //タイトルへ.
        }
        else
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT);
        }
        // Disconnects after requesting the scene change; nothing follows the 2 second wait.
        PhotonNetwork.Disconnect();
        yield return new WaitForSeconds(2.0f);
    }

    //プレイヤー人数のアップデート
    private void UpdatePlayerNum()
    {
        // Keeps only players whose rematch flag is set, and collects their ids into a separate
        // list that is then sorted.
        System.Collections.Generic.List<Scene_RoomMatch.PLAYER_DATA> _pList = new System.Collections.Generic.List<Scene_RoomMatch.PLAYER_DATA>();
        System.Collections.Generic.List<int> _idList = new System.Collections.Generic.List<int>();

        for (int i = 0; i < Scene_RoomMatch.playerDataList.Count; i++)
        {
            if (Scene_RoomMatch.playerDataList[i].rematch == true)
            {
                _idList.Add(Scene_RoomMatch.playerDataList[i].id);
                _pList.Add(Scene_RoomMatch.playerDataList[i]);
            }
        }

        //新プレイヤーリストはID順に並び替える.
        _idList.Sort();
        Debug.Log("IdListのサイズ:" + _idList.Count);

        Scene_RoomMatch.playerDataList = new System.Collections.Generic.List<Scene_RoomMatch.PLAYER_DATA>();
        for (int no = 0; no < _idList.Count; no++)
        {
            for (int index = 0; index < _pList.Count; index++)
            {
                if (_idList[no] == _pList[index].id)
                {
                    Scene_RoomMatch.PLAYER_DATA _temp = _pList[no];
                    _pList[no] = _pList[index];
                    _pList[index] = _temp;
                }
            }
        }

        //プレイヤー番号更新.
        for (int i = 0; i < _pList.Count; i++)
        {
            // The local player's index in the new list becomes its player number.
            if (_pList[i].id == PhotonNetwork.player.ID)
            {
                Scene_RoomMatch.playerNum = (Scene_RoomMatch.PLAYER_NUM)i;
                Debug.Log("あなたのプレイヤー番号は... " + Scene_RoomMatch.playerNum);
            }
        }
        Scene_RoomMatch.playerDataList = _pList;

        //プレイヤー数更新.
        GameSaveData.SetMemberNum(Scene_RoomMatch.playerDataList.Count, true);
        // The member count is saved, then read back as the new PlayerMax.
        Scene_RoomMatch.PlayerMax = GameSaveData.GetMemberNum();
    }
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
    }

    //戻る.
    public void ClickTitleButton()
    {
        if (IsActive() == false)
            return;

        //表示後からしかボタンを押す事が出来ない.
        if (btnClickInterval > 0) { return; }

        // When already disconnected or disconnecting, the screen goes to the title at once,
        // skipping the countdown guards below.
        if (PhotonNetwork.connectionState == ConnectionState.Disconnected || PhotonNetwork.connectionState == ConnectionState.Disconnecting)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
            ResetPhoton();
            return;
        }

		//間に合わず通信中のオブジェクトがあった場合に退出禁止.
		if( time <= 2 ){ return; } //botウェイト2秒に対応.
		if( timeUpFlg ){ return; } //botウェイト2秒に対応.

		// Reaching this point means the countdown has more than 2 seconds left and has not
		// expired; titleFlg records the destination for End.
		titleFlg = true;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
		ResetPhoton();
		PhotonNetwork.Disconnect();
	
		//効果音再生.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//ロビーへ戻る.
	public void ClickLobbyButton()
	{
        if (IsActive() == false) { return; }

		//表示後からしかボタンを押す事が出来ない.
		if( btnClickInterval > 0 ){ return; }

        if (PhotonNetwork.connectionState == ConnectionState.Disconnected || PhotonNetwork.connectionState == ConnectionState.Disconnecting)
        {
            SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT);
            ResetPhoton();
            return;
        }

		//間に合わず通信中のオブジェクトがあった場合に退出禁止.
		if( time <= 2 ){ return; } //botウェイト2秒に対応.
		if( timeUpFlg ){ return; } //botウェイト2秒に対応.

		// Same guards as the title button, with the room match scene as the destination.
		titleFlg = false;
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT);
		ResetPhoton();
		PhotonNetwork.Disconnect();

		//効果音再生.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}
	
	//もう一度戦う.
	public void ClickRetryButton()
	{
        if (IsActive() == false) { return; }

		//表示後からしかボタンを押す事が出来ない.
		if( btnClickInterval > 0 ){ return; }

		//間に合わず通信中のオブジェクトがあった場合に押下禁止.
		if( time <= 2 ){ return; } //botウェイト2秒に対応.
		if( timeUpFlg ){ return; } //botウェイト2秒に対応.

		//まだリマッチ押下していない場合はリマッチを送る.
		if( !rematchFlg )
		{
			// The first press sends Rematch to all clients with this player's index and the second
			// sends Cancel, so the button toggles.
			photonView.RPC ( "Rematch", PhotonTargets.AllBufferedViaServer, Scene_RoomMatch.GetPlayerIndex() );
			rematchFlg = true;
		}
		//リマッチ押下後にもう一度押したらキャンセル.
		else
		{
			photonView.RPC ( "Cancel", PhotonTargets.AllBufferedViaServer, Scene_RoomMatch.GetPlayerIndex() );
			rematchFlg = false;
		}

		//効果音再生.
		SingletonCustom<AudioManager> .Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

    //レイヤー終了時処理
    private void ReturnScene()
    {
        ClickTitleButton();
    }

    //LINEボタン.
    public void ClickLineButton()
    {
        // The share buttons skip the 2 second guard and only stop working after time up; the
        // message carries the current room name.
        if (IsActive() == false)
            return;

        //表示後からしかボタンを押す事が出来ない.
        if (btnClickInterval > 0)
            return;

		//間に合わず通信中のオブジェクトがあった場合に押下禁止.
		if( timeUpFlg ){ return; } //botウェイト2秒に対応.

		//LINEで自分のルームに誘う.
		PostShare.ToLINE( "対戦相手募集中！ルームID「" + PhotonNetwork.room.Name + "」" );

		//効果音再生.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

	//Twitterボタン.
	public void ClickTwitterButton()
	{
        // Same as the LINE button, but posts to Twitter.
        if (IsActive() == false)
            return;

        //表示後からしかボタンを押す事が出来ない.
        if (btnClickInterval > 0)
            return;

		//間に合わず通信中のオブジェクトがあった場合に押下禁止.
		if( timeUpFlg ){ return; } //botウェイト2秒に対応.

		//Twitterで自分のルームに誘う.
		PostShare.ToTwitter( "対戦相手募集中！ルームID「" + PhotonNetwork.room.Name + "」", "" );

		//効果音再生.
        SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
    }

    //指定時間後にメソッドを呼ぶ
    public void DelayCallMethod(System.Action _method, float _waitTime)
    {
        // Runs the method after _waitTime seconds of scaled time; a null method is skipped.
        StartCoroutine(_ShowReview(_method, _waitTime));
    }
    private IEnumerator _ShowReview(System.Action _method, float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
        if (_method != null)
        {
            _method();
        }
    }

    //通信オブジェクトの破棄
    private void ResetPhoton()
    {
        // Destroys every bow and bowling pin object in the scene, each found by its script type.
        BowAndArrowScript[] bows = FindObjectsOfType(typeof(BowAndArrowScript)) as BowAndArrowScript[];
        foreach (BowAndArrowScript bow in bows)
        {
            Destroy(bow.gameObject);
        }
        BowlingPinScript[] pins = FindObjectsOfType(typeof(BowlingPinScript)) as BowlingPinScript[];
        foreach (BowlingPinScript pin in pins)
        {
            Destroy(pin.gameObject);
        }
    }
    #endregion
}
