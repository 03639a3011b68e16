/*
 * Keeps bowling scores for each player and drives one instantiated ScoreBoard per player. Init
 * must run first: it picks the board layout from the player count and game mode, builds a
 * ScoreData per player, instantiates the boards from Resources, and reads the shot count from the
 * active game manager. SetScore records a throw, recalculates the running totals up to the current
 * frame, and pushes that player's data to the board. The foul, disqualification and finish checks
 * read the same arrays, and each per-player method indexes by player number without a range check.
 */
using UnityEngine;

public class ScoreManager : SingletonCustom<ScoreManager>
{
    private ScoreData[] scoreData;
    /// <summary>
    /// ScoreData is a struct, so the caller gets a copy. The foul and strike-run counters in that
    /// copy are detached, but frameList still refers to the same FrameData array held here.
    /// </summary>
    public ScoreData GetScoreData(int _playerNo)
    {
        return scoreData[_playerNo];
    }
    /// <summary>
    /// １フレーム分のデータ
    /// </summary>
    public struct FrameData
    {
        private int[] fallNum; // 各投球数の倒したピンの数
        private bool[,] isFallPins; // どのピンを倒したか（２投目以降は前回倒したピンはfalseで返す）
        private bool[] isSpare; // 投球がスペアになっているか
        private bool[] isStrike; // 投球がストライクになっているか
        private bool[] isSplit; // スプリットになっているか
        private bool[] isGutter; // そのストライクがガター経由で取ったストライクか
        private int totalScore;
        private int throwNum;

        public int ThrowNum
        {
            get { return throwNum; }
        }

        /// <summary>
        /// Every throw slot starts at -1 and totalScore at -1, which is how the other methods tell
        /// unplayed throws and untotalled frames apart. The pin flags have 10 columns, one per pin.
        /// </summary>
        public void Init(int _throwNum)
        {
            throwNum = _throwNum;

            fallNum = new int[_throwNum];
            for (int i = 0; i < fallNum.Length; i++)
                fallNum[i] = -1;

            isSpare = new bool[_throwNum];
            isStrike = new bool[_throwNum];
            isSplit = new bool[_throwNum];
            isGutter = new bool[_throwNum];
            isFallPins = new bool[_throwNum, 10];

            totalScore = -1;
        }

        /// <summary>
        /// The pin count and gutter flag are stored, and the strike or spare flag is set from the
        /// pin counts; the split flag is never set here and stays false.
        /// </summary>
        public void SetData(int _throwNo,int _score, bool _isGutter, bool _lastFrame)
        {
            fallNum[_throwNo] = _score;
            isGutter[_throwNo] = _isGutter;
            // In the last frame, a throw after a strike or spare is judged as a fresh rack. For
            // example, throws 10, 3, 7: throw 1 checks 3 == 10 because throw 0 was a strike. Throw
            // 2 follows neither a strike nor a spare, so it becomes a spare since 3 + 7 == 10. A
            // second throw whose first slot is still -1 compares -1 + score with 10.
            if (_throwNo == 0 || (_lastFrame && (isStrike[_throwNo - 1] || isSpare[_throwNo - 1])))
                isStrike[_throwNo] = (_score == 10);
            else
                isSpare[_throwNo] = (fallNum[_throwNo - 1] + _score == 10);
        }
        /// <summary>
        // トータルスコアを取得
        /// </summary>
        public int GetTotalScore()
        {
            return totalScore;
        }
        /// <summary>
        /// スコアを取得
        /// </summary>
        /// <param name="_no">-1でトータル返す</param>
        public int GetScore(int _no = -1)
        {
            // With -1, only throws above 0 are summed, so unplayed -1 slots add nothing: [7, -1]
            // gives 7. The result is this frame's pins only, with no bonus from later throws.
            if (_no == -1)
            {
                int num = 0;
                for (int i = 0; i < fallNum.Length; i++)
                    if (fallNum[i] > 0)
                        num += fallNum[i];
                return num;
            }
            else
                return fallNum[_no];
        }
        public void SetTotalScore(int _score)
        {
            totalScore = _score;
            Debug.Log("totalScore"+totalScore);
        }
        /// <summary>
        /// 倒したピンの数を得る
        /// </summary>
        public int GetFallNum(int _no)
        {
            return fallNum[_no];
        }
        /// <summary>
        /// 投球がスペアになっているか
        /// </summary>
        /// <param name="_no">-1でどちらか返す（２投目に限る）</param>
        public bool IsSpare(int _no = -1)
        {
            // With -1, the method returns true if any throw in the frame was flagged a spare.
            if (_no == -1)
            {
                for (int i = 0; i < isSpare.Length; i++)
                    if (isSpare[i] == true)
                        return true;
                return false;
            }
            else
                return isSpare[_no];
        }
        /// <summary>
        /// 投球がストライクになっているか
        /// </summary>
        /// <param name="_no">-1でどちらか返す（主に１投目）</param>
        public bool IsStrike(int _no = -1)
        {
            if(_no == -1)
            {
                for(int i=0;i < isStrike.Length;i++)
                    if (isStrike[i] == true)
                        return true;
                return false;
            }
            else
                return isStrike[_no];
        }
        public bool IsGutter(int _no)
        {
            return isGutter[_no];
        }
        public bool IsSplit(int _no)
        {
            return isSplit[_no];
        }
        /// <summary>
        /// A frame counts as totalled once SetTotalScore has stored a value of 0 or more; Init
        /// leaves it at -1.
        /// </summary>
        public bool IsCompSetting()
        {
            return totalScore >= 0;
        }
    }
    /// <summary>
    /// 全体分のデータ
    /// </summary>
    public struct ScoreData
    {
        public FrameData[] frameList;
        private int continuousStrikeNum;
        private int foulCnt;

        /// <summary>
        /// The last frame gets 3 throw slots and every other frame gets 2. The frames are
        /// initialised in place through the array index, which is needed because FrameData is a
        /// struct.
        /// </summary>
        public void Init(int _frameNum)
        {
            frameList = new FrameData[_frameNum];
            for (int i = 0; i < frameList.Length; i++)
                frameList[i].Init((i == frameList.Length-1) ? 3 : 2);
            continuousStrikeNum = 0;
            foulCnt = 0;
        }

        /// <summary>
        /// データをセットする
        /// </summary>
        public void SetData(int _frameNo,int _throwNo,int _score,bool _isGutter)
        {
            // Whether this is the last frame decides the fill-ball rule in FrameData.SetData.
            frameList[_frameNo].SetData(_throwNo, _score, _isGutter, (_frameNo == frameList.Length - 1));

            // A strike extends the run counter; any other throw resets it to 0.
            if (frameList[_frameNo].IsStrike(_throwNo) == true)
                continuousStrikeNum++;
            else
                continuousStrikeNum = 0;
        }

        public void AddFoulCnt()
        {
            foulCnt++;
        }
        public int GetFoulCnt()
        {
            return foulCnt;
        }
        /// <summary>
        /// A player is disqualified on the third foul.
        /// </summary>
        public bool IsDisqualification()
        {
            return (foulCnt >= 3);
        }

        public int GetContinuousStrikeNum()
        {
            return continuousStrikeNum;
        }

    }

    private ScoreBoard[] scoreBoardList;

    [SerializeField,Header("生成アンカー")]
    private Transform createAnchor1Player;

    [SerializeField,Header("生成アンカー(２人用)")]
    private Transform[] createAnchor2Player;

    [SerializeField, Header("生成アンカー(４人用)")]
    private Transform[] createAnchor4Player;

    private int showFrameNum;
    private int frameNum;

    /// <summary>
    ///　初期化
    /// </summary>
    public void Init(int _playerNum, int _frameNum,bool _result)
    {
        // The number of frames visible on a board depends on the player count. One player sees all
        // frames. Two players see 8 for a full game, or else at most 4 (for example, 6 frames show
        // 4). Three or four players see 3. Any other count leaves showFrameNum unchanged.
        switch (_playerNum)
        {
            case 1:
                showFrameNum = _frameNum;
                break;
            case 2:
                if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK))
                {
                    for (int i = 0; i < createAnchor2Player.Length; i++)
                    {
                        createAnchor2Player[i].SetLocalScale(0.55f, 0.55f, 1.0f);
                    }
                    createAnchor2Player[0].SetLocalPositionY(592);
                    createAnchor2Player[1].SetLocalPositionY(480);
                }
                if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
                {
                    for (int i = 0; i < createAnchor2Player.Length; i++)
                    {
                        createAnchor2Player[i].SetLocalScale(0.59f, 0.59f, 1.0f);
                    }
                    createAnchor2Player[0].SetLocalPositionY(564);
                    createAnchor2Player[1].SetLocalPositionY(462);
                }

                if (_frameNum == GameDataParams.GetMaxShotNum())
                {
                    showFrameNum = 8;
                }
                else
                { 
                    showFrameNum = (_frameNum > 4) ? 4 : _frameNum;
                }
                break;
            case 3:
            case 4:
                if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
                {
                    for (int i = 0; i < createAnchor4Player.Length; i++)
                    {
                        if(i < 2)
                        {
                            createAnchor4Player[i].SetLocalPositionY(564);
                        }
                        else
                        {
                            createAnchor4Player[i].SetLocalPositionY(462);
                        }     
                    }
                }
                    showFrameNum = 3;
                break;
        }
        bool isLockColor = false;
        // This check runs after the switch, so for two local members in a full game these
        // positions replace the ones the switch set.
        if (!GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.NETWORK) &&
            SingletonCustom<MainPlayerManager>.Instance.MemberNum == 2)
        {
            isLockColor = true;
            if (_frameNum == GameDataParams.GetMaxShotNum())
            {
                createAnchor2Player[0].SetLocalPositionY(506);
                createAnchor2Player[1].SetLocalPositionY(437);
            }
        }


        scoreData = new ScoreData[_playerNum];
        for(int i=0;i<scoreData.Length;i++)
            scoreData[i].Init(_frameNum);

        // The anchor is picked by the member count from MainPlayerManager, not by _playerNum, so
        // the two counts must agree for the anchor arrays to have index i.
        scoreBoardList = new ScoreBoard[_playerNum];
        for (int i = 0; i < scoreBoardList.Length; i++)
        {
            string str = "ScoreBoard";
            Transform tran;
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == 1)
            {
                tran = createAnchor1Player;
            }
            else if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == 2)
            {
                tran = createAnchor2Player[i];
            }
            else
            {
                tran = createAnchor4Player[i];
            }

            // Only a single member playing the full frame count gets the ScoreBoardFull prefab.
            if (SingletonCustom<MainPlayerManager>.Instance.MemberNum == 1 &&
                _frameNum == GameDataParams.GetMaxShotNum())
            {
                str = "ScoreBoardFull";
            }
            else
            {
                str = "ScoreBoard";
            }

            scoreBoardList[i] = (GameObject.Instantiate(Resources.Load("UI/ScoreBoard/" + str), tran.position, Quaternion.identity, tran) as GameObject).GetComponent<ScoreBoard>();
            if (isLockColor)
            {
                scoreBoardList[i].isLockColor = true;
            }
            // MemberOlder[i] is passed through to the board for player slot i.
            scoreBoardList[i].Init(_frameNum,SingletonCustom<MainPlayerManager>.Instance.MemberOlder[i],
                showFrameNum,_result);

            // A single player in a shortened game gets a board that is enlarged and shifted up
            // from its anchor.
            if (_playerNum == 1 && _frameNum != GameDataParams.GetMaxShotNum())
            {
                SetScal(i, 1.275f);
                MoveSocreBoardLocal(i, 0.0f, 47.0f, 0.0f);
            }
        }

        // frameNum comes from the active game manager's ShotNum, not from _frameNum. SetScore,
        // IsCanThreeThrow and IsPlayFinish all use this value.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
        {
            frameNum = RT_GM.ShotNum;
        }
        else
        {
            frameNum = GM.ShotNum;
        }
    }
    public void SetScore(int _playerNo, int _frameNo, int _throwNo, int _score, bool _isGutter)
    {
        scoreData[_playerNo].SetData(_frameNo, _throwNo, _score, _isGutter);
        // The loop walks frames 0 to _frameNo. Example: frame 0 throws 7 then 2 gives total 7 and
        // then 9. A later 10 in frame 1 skips frame 0, which is already totalled and is not the
        // current frame, and sets frame 1 to 9 + 10 = 19.
        for (int i = 0; i < frameNum; i++)
        {
            if (i > _frameNo)
                break;

            // A frame is totalled only when the frame before it is already totalled, so totals
            // build up in order; the current frame is totalled again on each of its throws.
            if (scoreData[_playerNo].frameList[i].IsCompSetting() == false || i == _frameNo) // 設定がされているかどうか
            {
                // Frame 0 has no predecessor, so its total is just its own pins.
                if (i == 0)
                {
                    scoreData[_playerNo].frameList[i].SetTotalScore(scoreData[_playerNo].frameList[i].GetScore());
                }
                else if (scoreData[_playerNo].frameList[i - 1].IsCompSetting() == true) // 一個前の設定がされているかどうか
                {
                    scoreData[_playerNo].frameList[i].SetTotalScore(scoreData[_playerNo].frameList[i - 1].GetTotalScore() +
                        scoreData[_playerNo].frameList[i].GetScore(-1)); // 前のフレームのスコアから
                }
            }
        }
        // The board is refreshed from the updated ScoreData after the totals change.
        UpdateScoreBoard(_playerNo, _frameNo);
    }
    /// <summary>
    /// 反則カウント加算
    /// </summary>
    public void AddFoulCnt(int _playerNo)
    {
        scoreData[_playerNo].AddFoulCnt();
    }
    /// <summary>
    /// 反則カウント取得
    /// </summary>
    public int GetFoulCnt(int _playerNo)
    {
        return scoreData[_playerNo].GetFoulCnt();
    }
    /// <summary>
    /// 失格かどうか
    /// </summary>
    public bool IsDisqualification(int _playerNo)
    {
        return scoreData[_playerNo].IsDisqualification();
    }
    /// <summary>
    /// 全員失格かどうか
    /// </summary>
    public bool IsAllDisqualification()
    {
        // This returns true only when every player is disqualified; with no players it also
        // returns true.
        for (int i = 0; i < scoreData.Length; i++)
            if (scoreData[i].IsDisqualification() == false)
                return false;

        return true;
    }
    /// <summary>
    /// スコアボードを更新する
    /// </summary>
    public void UpdateScoreBoard(int _playerNo, int _frameNo)
    {
        scoreBoardList[_playerNo].SetData(scoreData[_playerNo], _frameNo, false);
    }
    public void UpdateFramePos(int _playerNo, int _frameNo)
    {
        scoreBoardList[_playerNo].UpdateFramePos(_frameNo);
    }
    /// <summary>
    /// 最終フレームの時は２投までが終了した時にボールを３投目起用に戻しに行くため、
    /// ストライクかを確認し、戻しに行ってもいいかどうか確認する
    /// </summary>
    public bool IsCanThreeThrow(int _playerNo)
    {
        // A third throw is allowed when the last frame opens with a strike or its second throw
        // makes a spare. IsSpare(1) can be true only if the first throw was not a strike, because
        // after a strike the second throw is judged as a strike instead.
        if (scoreData[_playerNo].frameList[frameNum - 1].IsStrike(0) || scoreData[_playerNo].frameList[frameNum - 1].IsSpare(1))
            return true;
        return false;
    }
    /// <summary>
    /// ゲームが終わっているかどうか
    /// </summary>
    public bool IsPlayFinish(int _playerNo)
    {
        // In real-time mode, a disconnected player counts as finished, whatever their score.
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
        {
            if (!Scene_RoomMatch.playerDataList[_playerNo].connect)
            {
                return true;
            }
        }
       if (scoreData[_playerNo].IsDisqualification())
            return true;
            // The game is over for a player once the first throw of the last frame is recorded,
            // meaning its slot is no longer -1.
            if (scoreData[_playerNo].frameList[frameNum - 1].GetScore(0) >= 0)
            return true;
        return false;
    }
    /// <summary>
    /// スコアボードを取得する
    /// </summary>
    public ScoreBoard GetBoard(int _playerNo)
    {
        return scoreBoardList[_playerNo];
    }
    /// <summary>
    /// 表示タイプを変更する
    /// </summary>
    public void ChangeShowType(int _playerNo, int _type)
    {
        scoreBoardList[_playerNo].ChangeShowType(_type);
    }
    public void SetParent(int _playerNo, Transform _parent)
    {
        scoreBoardList[_playerNo].transform.SetParent(_parent);
    }
    public void MoveSocreBoard(int _playerNo, Vector3 _pos)
    {
        scoreBoardList[_playerNo].transform.SetPosition(_pos.x, _pos.y, _pos.z);
    }
    public void MoveSocreBoard(int _playerNo, float _x, float _y, float _z)
    {
        scoreBoardList[_playerNo].transform.SetPosition(_x, _y, _z);
    }
    public void MoveSocreBoardLocal(int _playerNo, float _x, float _y, float _z)
    {
        scoreBoardList[_playerNo].transform.SetLocalPosition(_x, _y, _z);
    }
    public void SetScal(int _playerNo, float _scale)
    {
        scoreBoardList[_playerNo].transform.SetLocalScale(_scale, _scale, 1.0f);
    }
    /// <summary>
    /// トータルスコアを取得する
    /// </summary>
    public int GetTotalScore(int _playerNo)
    {
        // The total is read from the board, not from scoreData.
        Debug.Log("GetTotalScore" + scoreBoardList[_playerNo].GetTotalScore());
        return scoreBoardList[_playerNo].GetTotalScore();
    }


    public void SetNowTurnBackColor(int _isNowTurnNo)
    {
        // With one member the index is forced to 100, so no board matches it and every board gets
        // false.
        if (GameSaveData.GetMemberNum() == 1)
            _isNowTurnNo = 100;

        for (int i = 0; i < scoreBoardList.Length; i++)
        {
            scoreBoardList[i].SetNowTurnBackColor(((_isNowTurnNo== i)?true:false));
        }
    }

    public void ResetBackColor()
    {
        for (int i = 0; i < scoreBoardList.Length; i++)
        {
                scoreBoardList[i].ResetBackColor();
    }
    }


    /// <summary>
    /// Shorthand for the MainGameManager singleton, used when the mode is not real-time.
    /// </summary>
    private MainGameManager GM
    {
        get { return MainGameManager.Instance; }
    }

    /// <summary>
    /// Shorthand for the RealTimeGameManager singleton, used in real-time mode.
    /// </summary>
    private RealTimeGameManager RT_GM
    {
        get { return RealTimeGameManager.Instance; }
    }
}
