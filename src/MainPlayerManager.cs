/*
 * Tracks who takes part in a match: which slots are human, the member count, whose turn it is and
 * the throw index within that turn. Init sets the human flags from the game mode and the count
 * from save data. UpdateMethod forwards throw input to BallThrowUI only while the active mode's
 * manager is in THROW_WAIT. NextMember passes the turn, skipping members ScoreManager reports as
 * finished, and returns true when the turn wraps past the last member. MainGameManager uses that
 * result to advance its round.
 */
using UnityEngine;

/// <summary>
/// メインプレイヤーマネージャー
/// </summary>
public class MainPlayerManager : SingletonCustom<MainPlayerManager>
{
    //true: プレイヤー  false: cpu
    bool[] isPlayer = { true, false, false, false };
    //参加している人数の順番
    int[] memberOlder;
    //参加人数
    int memberNum = 1;
    //現在のターンの人
    int nowMemberNo;
    //ターン何投目か
    int nowThrowNo;

    public int MemberNum { get { return memberNum; } set { memberNum = value; } }
    public int NowMemberNo { get { return nowMemberNo; } }
    public int NowThrowNo { get { return nowThrowNo; } }
    public int[] MemberOlder { get { return memberOlder; } }

    /// <summary>初期化</summary>
    public void Init()
    {
        //0番以外のプレイヤー状況を取得
        for (int i = 1; i < isPlayer.Length; i++)
        {
            // Slot 0 always stays human. Slots 1 to 3 become human in MULTI mode, and a slot set
            // to true is never reset by a later Init outside REAL_TIME.
            if (isPlayer[i] == false)
            {
                isPlayer[i] = GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.MULTI);
            }
        }

        //リアルタイム対戦の場合は自分の番号だけをプレイヤーにする
        if (GameSaveData.CheckSelectGameMode(GameSaveData.MainGameMode.REAL_TIME))
        {
            // In REAL_TIME only the slot matching Scene_RoomMatch.playerNum is human; every other
            // slot is set false.
            for(int i = 0; i < isPlayer.Length; i++)
            {
                if (i == (int)Scene_RoomMatch.playerNum)
                {
                    isPlayer[i] = true;
                }
                else
                {
                    isPlayer[i] = false;
                }
            }
        }

        //人数取得
        memberNum = GameSaveData.GetMemberNum();

        //人数にもとづいて参加している人の順番を決める
        memberOlder = new int[memberNum];
        // Filled in plain index order 0 to memberNum - 1.
        for(int i = 0; i < memberOlder.Length; i++)
        {
            memberOlder[i] = i;
        }
    }

    /// <summary>更新</summary>
    public void UpdateMethod()
    {
        //現在のターンの人の処理
        for(int i = 0;i < memberNum; i++)
        {
            // Only the current member's index does any work, so BallThrowUI updates at most once
            // per frame.
            if(i == NowMemberNo)
            {
                //モードによって使い分ける
                switch(GameSaveData.GetSelectGameMode())
                {
                    // Each mode checks its own manager's THROW_WAIT state; any mode not listed
                    // falls back to MainGameManager.
                    case GameSaveData.MainGameMode.CHALLENGE:
                        if (SingletonCustom<ChallengeGameManager>.Instance.CheckGameState(ChallengeGameManager.GameStateType.THROW_WAIT))
                        {
                            //ボール投げる処理
                            SingletonCustom<BallThrowUI>.Instance.UpdateMethod();
                        }
                        break;
                    case GameSaveData.MainGameMode.MINI_GAME:
                        if (SingletonCustom<MiniGameManager>.Instance.CheckGameState(MiniGameManager.GameStateType.THROW_WAIT))
                        {
                            //ボール投げる処理
                            SingletonCustom<BallThrowUI>.Instance.UpdateMethod();
                        }
                        break;
                    case GameSaveData.MainGameMode.GACHA:
                        if (SingletonCustom<GachaGameManager>.Instance.CheckGameState(GachaGameManager.GameStateType.THROW_WAIT))
                        {
                            //ボール投げる処理
                            SingletonCustom<BallThrowUI>.Instance.UpdateMethod();
                        }
                        break;
                    case GameSaveData.MainGameMode.REAL_TIME:
                        if (SingletonPhoton<RealTimeGameManager>.Instance.CheckGameState(RealTimeGameManager.GameStateType.THROW_WAIT))
                        {
                            //ボール投げる処理
                            SingletonCustom<BallThrowUI>.Instance.UpdateMethod();
                        }
                        break;
                    default:
                        if (SingletonCustom<MainGameManager>.Instance.CheckGameState(MainGameManager.GameStateType.THROW_WAIT))
                        {
                            //ボール投げる処理
                            SingletonCustom<BallThrowUI>.Instance.UpdateMethod();
                        }
                        break;
                }


            }
        }
    }

    /// <summary>次の投球へ</summary>
    public void NextBall()
    {
        // NextMember resets this to 0, so it counts the throws within one turn.
        nowThrowNo++;
    }

    /// <summary>次のターンに移動</summary>
    public bool NextMember()
    {
        //投球順の初期化
        nowThrowNo = 0;
        // Always advances at least once, skipping finished members by index modulo MemberNum. For
        // example, with 3 members, member 1 current and member 2 finished, it moves 1 → 2 → 3 and
        // stops there because 3 % 3 = 0 is still playing.
        do
        {
            //次の人へ
            nowMemberNo++;
        } while (SingletonCustom<ScoreManager>.Instance.IsPlayFinish(nowMemberNo % MemberNum));

        // Going past the last index means a full cycle has passed. The true return tells
        // MainGameManager to start the next round.
        if (nowMemberNo >= MemberNum)
        {
            //最初の人へ戻す
            nowMemberNo = 0;

            // Finds the first unfinished member, counting up from 0.
            while (SingletonCustom<ScoreManager>.Instance.IsPlayFinish(nowMemberNo))
            {
                nowMemberNo = (nowMemberNo + 1) % MemberNum;
            }

            SingletonCustom<ScoreManager>.Instance.SetNowTurnBackColor(nowMemberNo);
            //フレーム数が変わるか
            return true;
        }
        // Highlights the new current member's score row.
        SingletonCustom<ScoreManager>.Instance.SetNowTurnBackColor(nowMemberNo);

        return false;
    }

    /// <summary>プレイヤーかどうかの判定</summary>
    public bool IsPlayer(int _playerNo)
    {
        // Indexes the fixed four-slot array, so valid numbers are 0 to 3.
        return isPlayer[_playerNo];
    }
}
