/*
 * Runs the online profile screen. On a first sign-up it fills the shared profile data in
 * sceneOnline.myData with random values; otherwise it keeps the saved data. It mirrors that data
 * into the profile view and sends it to the server through NiftyNetwork. Show reads the
 * DEFINE_SIGN_UP preference to decide whether Entry signs up or updates, and whether returning
 * leads to the title or the main screen. Name, gender, age, subject, club and address unlock only
 * once the server clock reaches the day in editableTime, and a successful request stores the name,
 * achievement text, pen and battle number in PlayerPrefs before going to the main screen.
 */
using NCMB;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//オンラインのプロフィール
public class OnlineProfile : MonoBehaviour
{
    public const string DEFINE_PROFILE_EDIT_YEAR = "DEFINE_PROFILE_EDIT_YEAR";
    public const string DEFINE_PROFILE_EDIT_MONTH = "DEFINE_PROFILE_EDIT_MONTH";
    public const string DEFINE_PROFILE_EDIT_DAY = "DEFINE_PROFILE_EDIT_DAY";

    [SerializeField]
    Scene_Online sceneOnline;
    [SerializeField]
    OnlineMain onlineMain;
    [SerializeField]
    OnlineProfileUser sceneProfileUser;
    [SerializeField]
    GameObject Frame;
    [SerializeField]
    OnlineProfileUser profileUser;
    [SerializeField]
    GameObject eraserFrame;
    [SerializeField]
    GameObject profileFrame;
    [SerializeField]
    GameObject buttonFrame;

    /// <summary>
    /// Set in Show from the DEFINE_SIGN_UP preference. While it is true, editing is always allowed,
    /// Entry signs up instead of updating, and ClickReturn goes to the title.
    /// </summary>
    bool firstSignUpFlg = false;

    /// <summary>
    /// ClickEntry sets this to true when any of the six restricted fields differs from the view's
    /// working values; true routes the entry through a confirmation dialog.
    /// </summary>
    bool editNoFlg;

    /// <summary>
    /// Name pools for RandomProfile: BoyName is used for gender 0 and GirlName for every other
    /// gender.
    /// </summary>
    string[] BoyName = {"たろう","じろう","たかし","ひろし","おさむ","てつや","つよし",
            "まこと","けんじ","だいすけ","なおき","たくや","すすむ","しげる","いちろう",
            "よしお","ゆうと","しょうた","つばさ","たくみ","けんじ","わたる","ゆうた",
            "けいすけ","かずや","とものり","こうへい","りょうへい","ひろゆき","ゆうや",
            "ともや","きょうすけ","けいいち","えいじ","ひろと","あつし","かずき","ひろき","けん","しゅんすけ"};

    string[] GirlName = {"はなこ","さちよ","かずこ","ようこ","あけみ","まゆみ","まい","めぐみ","あや","みほ",
            "さおり","あい","みさと","さくら","あおい","はるか","あゆみ","ひとみ","ゆうこ",
            "ゆい","あすか","みどり","みさき","ゆみ","みき","あかね","ゆり","あずさ","かな",
            "なな","ちか","あかり","かなこ","しずか","しほ","れいな","ななこ","えりか",
            "りか","えり"};

    /// <summary>
    /// Pen kind and color captured by Show, except on a return from the select screen. ClickReturn
    /// writes them back, so pen changes are dropped when the player leaves without an entry.
    /// </summary>
    int workEraser;
    int workColor;
    string workEditData;
    /// <summary>
    /// Result of CheckEdit, read by Interactable. It starts true, so the form is editable before
    /// the first check.
    /// </summary>
    bool editOkFlg = true;

    [SerializeField]
    InputField name;
    [SerializeField]
    Toggle boy;
    [SerializeField]
    Toggle girl;
    [SerializeField]
    InputField age;
    [SerializeField]
    Button address;
    [SerializeField]
    Button club;
    [SerializeField]
    Button subject;
    [SerializeField]
    Button tactics;
    [SerializeField]
    Button achieve1;
    [SerializeField]
    Button achieve2;
    [SerializeField]
    Button achieveLink;

    [SerializeField]
    GameObject deleteBt;


    /// <summary>
    /// Lets SePlayGender skip its first call.
    /// </summary>
    bool firstGenderFlg = false;
    [SerializeField]
    GameObject changeButtonFrame;       //変更ボタンフレーム

    bool entryFlg;

    /// <summary>
    /// Passing true enables controls according to editOkFlg: all of them when editing is allowed,
    /// otherwise only tactics and the achievements, with the change button frame shown. Passing
    /// false disables every control while a dialog is up and leaves the change button frame as it
    /// was.
    /// </summary>
    public void Interactable(bool flg)
    {
        if (flg)
        {
            //編集可能
            if (editOkFlg)
            {
                name.interactable = true;
                boy.interactable = true;
                girl.interactable = true;
                age.interactable = true;
                address.interactable = true;
                club.interactable = true;
                subject.interactable = true;
                tactics.interactable = true;
                achieve1.interactable = true;
                achieve2.interactable = true;
                achieveLink.interactable = true;
                changeButtonFrame.SetActive(false);
            }
            else
            {
                name.interactable = false;
                boy.interactable = false;
                girl.interactable = false;
                age.interactable = false;
                address.interactable = false;
                club.interactable = false;
                subject.interactable = false;
                tactics.interactable = true;

                achieve1.interactable = true;
                achieve2.interactable = true;
                achieveLink.interactable = true;
                changeButtonFrame.SetActive(true);
            }
        }
        else
        {
            name.interactable = false;
            boy.interactable = false;
            girl.interactable = false;
            age.interactable = false;
            address.interactable = false;
            club.interactable = false;
            subject.interactable = false;
            tactics.interactable = false;
            achieve1.interactable = false;
            achieve2.interactable = false;
            achieveLink.interactable = false;
        }
    }



    //メソッド----------------------------------------------------------------------------
    public void ClickReturn()
    {
        // The sound plays before the access check, so a press during a network request still
        // clicks but does nothing else.
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }
        // Restores the pen kind and color captured in Show, discarding pen changes made since
        // then.
        sceneOnline.myData.kindPen = workEraser;
        sceneOnline.myData.penColor = workColor;

        // A first sign-up has no saved profile to show on the main screen, so it goes back to the
        // title instead.
        if (firstSignUpFlg)
        {
            sceneOnline.ToTitle();
        }
        else
        {
            sceneOnline.ToMain(0.5f);
        }
    }

    bool CheckEdit()
    {
        // A first sign-up is always editable and skips the date check.
        if (firstSignUpFlg)
        {
            editOkFlg = true;
            return editOkFlg;
        }

        System.DateTime editableTime = SingletonCustom<NiftyNetwork>.Instance.myData.editableTime;
        // The time of day is dropped. An editableTime of 15:30 on some day unlocks editing from
        // midnight at the start of that day, compared against NiftyNetwork's clock.
        System.DateTime next = new System.DateTime(editableTime.Year, editableTime.Month, editableTime.Day);

        if (SingletonCustom<NiftyNetwork>.Instance.GetClock() >= next)
        {
            editOkFlg = true;
        }
        else
        {
            editOkFlg = false;
        }

        return editOkFlg;
    }

    public bool GetEditOkFlg()
    {
        return editOkFlg;
    }



    //プロフィールの編集再度変更
    public void ChangeBt()
    {
        //ヘルプダイアログ出したままは通さない
        if (sceneOnline.helpDialog.showFlg)
        {
            return;
        }

        // Only a locked profile reacts, by showing the reason; when editing is allowed this does
        // nothing.
        if (!editOkFlg)
        {
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_NO);
            return;
        }
    }

    //エントリーボタンを押したとき
    void ClickEntry()
    {
        //ヘルプ表示中はきかない
        if (sceneOnline.helpDialog.showFlg)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        //名前が被禁止用文字のみの場合はエラー表示
        if (sceneProfileUser.textErrorFlg)
        {
            //エラー表示
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_TEXT);
            // The form stays disabled while the error dialog is showing.
            Interactable(false);
            return;
        }

        //初アクセス時
        if (firstSignUpFlg)
        {
            // A first sign-up always goes through a confirmation dialog, whether or not anything
            // changed.
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_FIRST_CHECK);
            Interactable(false);
            return;
        }

        // Only these six fields count as changes that need confirmation, so changing just the pen,
        // tactics or achievements goes straight to Entry.
        editNoFlg = false;
        //変更されているものがあるかチェック
        if (sceneOnline.myData.name != sceneProfileUser.workName)
        {
            editNoFlg = true;
        }
        if (sceneOnline.myData.gender != sceneProfileUser.gender)
        {
            editNoFlg = true;
        }
        if (sceneOnline.myData.age != sceneProfileUser.workAge)
        {
            editNoFlg = true;
        }
        if (sceneOnline.myData.subject != sceneProfileUser.subject)
        {
            editNoFlg = true;
        }
        if (sceneOnline.myData.club != sceneProfileUser.club)
        {
            editNoFlg = true;
        }
        if (sceneOnline.myData.address != sceneProfileUser.address)
        {
            editNoFlg = true;
        }

        //何も変更がない場合はエントリーする
        if (!editNoFlg)
        {
            // With no restricted change there is no confirmation, and the request starts at once.
            Entry();
        }
        else
        {
            sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_EDIT_CHECK);
            Interactable(false);
        }
    }

    public void Entry()
    {
        // Entry is public, so it repeats the in-progress request check that ClickEntry also makes.
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }
        //プロフィールをセットする
        profileUser.SetMyData();
        // SetMyData runs before either request is sent, and both requests read sceneOnline.myData.
        if (firstSignUpFlg)
        {
            SignUp();
        }
        else
        {
            UpdateData();
        }
    }

    //データデリートボタンを押したとき
    void ClickDelete()
    {
        //ヘルプ表示中はきかない
        if (sceneOnline.helpDialog.showFlg)
        {
            return;
        }

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        // Deleting only asks for confirmation here and disables the form while the dialog shows.
        sceneOnline.editableDialog.Show(OnlineEditableDialog.DIALOG_TYPE.EDITABLE_DELETE);
        Interactable(false);
    }

    public void DeleteData()
    {
    }


    //選択ポイント
    void ClickSelect()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        // Show later recognizes a return from the select screen through StateTypeBefore and then
        // refreshes only the eraser.
        sceneOnline.ToSelect(0.5f);
    }

    public void Show()
    {
        Frame.SetActive(true);

        ShowInit();
        // ShowInit first places the frames offscreen, and they slide in half a second later.
        Invoke("ShowInvoke", 0.5f);

        // StateTypeBefore must be saved before StateType changes, because the checks below use it
        // to detect a return from the select screen.
        sceneOnline.StateTypeBefore = sceneOnline.StateType;
        sceneOnline.StateType = Scene_Online.STATE_TYPE.PROFILE;

        //はじめてのログインならプロフィールをランダムに
        if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
        {
            firstSignUpFlg = true;
            deleteBt.SetActive(false);
            onlineMain.CheckAchieve(true);        //プロフィールが変更された場合の権利チェック
        }
        else
        {
            firstSignUpFlg = false;
            deleteBt.SetActive(true);
        }

        //情報設定
        sceneOnline.myData.noBattle = PlayerPrefs.GetInt("PREF_TEMP_NO_BATTLE", 0);     //プレイヤープレフから対戦中ナンバーをもってくる
        profileUser.SetNoBattle(sceneOnline.myData.noBattle);   //対戦中を知らせるナンバー、ここで持ってくると、Commitで持って行ってくれるので、サーバに送りたい場所でCommitをよぶ。

        // A random profile is drawn only on a first sign-up that is not a return from the select
        // screen, so the drawn profile survives a trip to pen selection.
        if (sceneOnline.StateTypeBefore != Scene_Online.STATE_TYPE.SELECT && firstSignUpFlg)
        {
            RandomProfile();
        }


        //もし帰ってきたらエラシンのみ
        if (sceneOnline.StateTypeBefore == Scene_Online.STATE_TYPE.SELECT)
        {
            // On a return, only the pen view is refreshed and the snapshot is kept, so ClickReturn
            // still restores the pen from before the select screen.
            SetEraser();
        }
        else
        {
            SetData();


            workEraser = sceneOnline.myData.kindPen;
            workColor = sceneOnline.myData.penColor;
            workEditData = sceneOnline.myData.editEraser;
        }

        //アクセスダイアログ
        sceneOnline.accessDialog.Hide();

        // CheckEdit must run before Interactable, which reads editOkFlg.
        CheckEdit();
        Interactable(true);

        //もしはじめてのアクセスならヘルプ表示
        if (PlayerPrefs.GetInt("DEFINE_FIRST_HELP_PROFILE", 0) == 0)
        {
            sceneOnline.helpDialog.Show(OnlineHelpDialog.DIALOG_TYPE.HELP_PROFILE);
            // Disabling right after enabling keeps the controls off while the help shows; the
            // preference set next makes that help appear only once.
            Interactable(false);
            PlayerPrefs.SetInt("DEFINE_FIRST_HELP_PROFILE", 1);
        }

        AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM);
    }

    void ShowInit()
    {
        // These offsets must match the ones Hide moves the frames back to.
        eraserFrame.transform.localPosition = new Vector3(0, 600, eraserFrame.transform.localPosition.z);
        profileFrame.transform.localPosition = new Vector3(0, -1100, profileFrame.transform.localPosition.z);
        buttonFrame.transform.localPosition = new Vector3(0, -300, buttonFrame.transform.localPosition.z);
    }

    void ShowInvoke()
    {
        //表示
        iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0,  "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    public void Hide(float time)
    {
        //非表示
        iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 600, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(profileFrame, iTween.Hash("x", 0, "y", -1100, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));

        // Frame turns off after the given delay. A time shorter than the 0.4 second slide cuts the
        // animation short.
        Invoke("HideInvoke", time);
    }

    void HideInvoke()
    {
        Frame.SetActive(false);
    }

    void RandomProfile ()
    {
        // Gender is an index into GenderList: 0 picks from BoyName, anything else from GirlName.
        sceneOnline.myData.gender = UnityEngine.Random.Range(0,OnlineUserData.GenderList.Length);

        if (sceneOnline.myData.gender == 0)
        {
            //ボーイなら
            sceneOnline.myData.name = BoyName[UnityEngine.Random.Range(0, BoyName.Length)];
        }
        else
        {
            //ガールなら
            sceneOnline.myData.name = GirlName[UnityEngine.Random.Range(0, GirlName.Length)];
        }

        sceneOnline.myData.club = UnityEngine.Random.Range(0, OnlineUserData.ClubList.Length);
        // Integer Random.Range excludes its maximum, so age ranges from 6 to 22 and kindPen from 0
        // to 3.
        sceneOnline.myData.age = UnityEngine.Random.Range(6, 23);
        sceneOnline.myData.subject = UnityEngine.Random.Range(0, OnlineUserData.SubjectList.Length);
        sceneOnline.myData.address = UnityEngine.Random.Range(0, OnlineUserData.AddressList.Length);
        sceneOnline.myData.tactics = UnityEngine.Random.Range(0,OnlineUserData.TacticsList.Length);
        sceneOnline.myData.kindPen = UnityEngine.Random.Range(0, 4);
        sceneOnline.myData.penColor = 0;
        sceneOnline.myData.win = 0;
        sceneOnline.myData.lose = 0;
        sceneOnline.myData.draw = 0;
        // achieve1, achieve2 and achieveLink are overwritten by RandomAchieve right after.
        sceneOnline.myData.achieve1 = 1;
        sceneOnline.myData.achieve2 = 0;
        sceneOnline.myData.achieveLink = 0;
        RandomAchieve();

        sceneOnline.myData.noBattle = 0;
    }

    //実績をランダム
    void RandomAchieve ()
    {
        // Picks one of ten fixed achievement sets, each ordered achieve1, achieveLink, achieve2 as
        // the assignments below read it. For example, r = 2 with gender 1 gives {44, 7, 16}.
        int r = UnityEngine.Random.Range(0, 10);

        // Every case from 0 to 9 replaces this array, so its zeros are never used.
        int[] workNum = new int[3];

        switch(r)
        {
            case 0:
                workNum = new int[3] { 1, 0, 0 };
                break;
            case 1:
                workNum = new int[3] { 43, 5, 2 };
                break;
            case 2:
                workNum = new int[3] { 44, 7, AchieveGender(15) };
                break;
            case 3:
                workNum = new int[3] { AchieveGender(77), 0, AchieveGender(19) };
                break;
            case 4:
                workNum = new int[3] { 78, 0, 25 };
                break;
            case 5:
                workNum = new int[3] { 86, 0, 26 };
                break;
            case 6:
                workNum = new int[3] { 49, 7, 4 };
                break;
            case 7:
                workNum = new int[3] { 48, 0, AchieveGender(12) };
                break;
            case 8:
                workNum = new int[3] { 45, 0, AchieveGender(23) };
                break;
            case 9:
                workNum = new int[3] { 83, 0, 3 };
                break;
        }

        sceneOnline.myData.achieve1 = workNum[0];
        sceneOnline.myData.achieveLink = workNum[1];
        sceneOnline.myData.achieve2 = workNum[2];
    }

    //性別が男女それぞれになるように
    int AchieveGender(int _num)
    {
        // Returns the gender variant of a base number. For example, 12 becomes 11 for gender 0 and
        // stays 12 otherwise; any number not listed returns 0.
        int ret = 0;

        int gender = sceneOnline.myData.gender;

        //番号で分岐
        switch (_num)
        {
            //さわやかイケメン15
            case 15:
                ret = (gender == 0) ? 15 : 16;
                break;
            //スポーツ野球19
            case 19:
                ret = (gender == 0) ? 19 : 20;
                break;
            //女流作文家12
            case 12:
                ret = (gender == 0) ? 11 : 12;
                break;
            //早寝早起き23
            case 23:
                ret = (gender == 0) ? 23 : 24;
                break;
            case 77:
                ret = (gender == 0) ? 77 : 75;
                break;
            default:
                ret = 0;
                break;
        }
        return ret;
    }


    //画面に反映する
    void SetData()
    {
        // Pushes every field into the view and applies it with Commit. SetEraser below refreshes
        // only the pen and edit data and uses CommitEraser.
        profileUser.SetName(sceneOnline.myData.name);
        profileUser.SetGender(sceneOnline.myData.gender);
        profileUser.SetAge(sceneOnline.myData.age);
        profileUser.SetSubject(sceneOnline.myData.subject);
        profileUser.SetClub(sceneOnline.myData.club);
        profileUser.SetAddrress(sceneOnline.myData.address);
        profileUser.SetTactics(sceneOnline.myData.tactics);
        profileUser.SetPen(sceneOnline.myData.kindPen, sceneOnline.myData.penColor);
        profileUser.SetEditEraser(sceneOnline.myData.editEraser);      //仮編集データ設定
        profileUser.SetAchieve1(sceneOnline.myData.achieve1);
        profileUser.SetAchieve2(sceneOnline.myData.achieve2);
        profileUser.SetAchieveLink(sceneOnline.myData.achieveLink);    //実績のつなぐ文字
        profileUser.SetNoBattle(sceneOnline.myData.noBattle);
        profileUser.Commit();   //再編集
        
    }

    //エラシンのみ設定する
    void SetEraser()
    {
        profileUser.SetPen(sceneOnline.myData.kindPen, sceneOnline.myData.penColor);
        profileUser.SetEditEraser(sceneOnline.myData.editEraser);      //仮編集データ設定
        profileUser.CommitEraser();   //再編集
    }

    public void SignUp()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        // Sends every field. The callback hides the access dialog, then either shows the failure
        // dialog or saves local copies and goes to the main screen.
        SingletonCustom<NiftyNetwork>.Instance.CallSignUp(sceneOnline.myData.name, sceneOnline.myData.kindPen, sceneOnline.myData.penColor, sceneOnline.myData.gender, sceneOnline.myData.age,
                sceneOnline.myData.subject, sceneOnline.myData.club, sceneOnline.myData.address,   sceneOnline.myData.tactics,  sceneOnline.myData.achieve1, sceneOnline.myData.achieve2,
                sceneOnline.myData.achieveLink, sceneOnline.myData.noBattle
                , new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
                {
                    //アクセスダイアログ
                    sceneOnline.accessDialog.Hide();

                    //結果をもとに処理を分岐
                    if (_data.result == NiftyNetwork.RESULT.ERROR)
                    {
                        sceneOnline.accessDialog.Hide();
                        sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
                    }
                    else
                    {
                        //成功したらユーザ名を更新して、メインカメラに行く
                        PlayerPrefs.SetString("PREF_MY_NAME", sceneOnline.myData.name);
                        // The achievement text joins the first column of AchiveList for achieve1,
                        // the AchiveLinkList entry and the first column for achieve2. All three
                        // indices must lie inside their tables.
                        string ach = OnlineUserData.AchiveList[sceneOnline.myData.achieve1, 0] 
                        +  OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.myData.achieve2, 0];
                        PlayerPrefs.SetString("PREF_MY_ACHIEVE",ach);
                        PlayerPrefs.SetInt("PREF_MY_PEN", sceneOnline.myData.kindPen);
                        PlayerPrefs.SetInt("PREF_TEMP_NO_BATTLE", sceneOnline.myData.noBattle);//プレイヤープレフに対戦中かどうかをいれる
                        sceneOnline.ToMain(0.5f);
                    }
                }
            ));
    }

    //今までのデータを更新する
    public void UpdateData()
    {
        if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
        {
            return;
        }

        bool firstLoadFlg = false;

        // firstLoadFlg is true when a restricted field differs from NiftyNetwork's copy, and it is
        // passed along with the update request.
        if (SingletonCustom<NiftyNetwork>.Instance.myData.userName != sceneOnline.myData.name
          || SingletonCustom<NiftyNetwork>.Instance.myData.gender != sceneOnline.myData.gender
          || SingletonCustom<NiftyNetwork>.Instance.myData.age != sceneOnline.myData.age
          || SingletonCustom<NiftyNetwork>.Instance.myData.subject != sceneOnline.myData.subject || SingletonCustom<NiftyNetwork>.Instance.myData.club != sceneOnline.myData.club
          || SingletonCustom<NiftyNetwork>.Instance.myData.address != sceneOnline.myData.address)
        {
            firstLoadFlg = true;
        }

        // The shared server copy is overwritten before the request; its restricted fields are put
        // back if the update fails.
        var oldUserName = SingletonCustom<NiftyNetwork>.Instance.myData.userName;
        var oldGender = SingletonCustom<NiftyNetwork>.Instance.myData.gender;
        var oldAge = SingletonCustom<NiftyNetwork>.Instance.myData.age;
        var oldSubject = SingletonCustom<NiftyNetwork>.Instance.myData.subject;
        var oldClub = SingletonCustom<NiftyNetwork>.Instance.myData.club;
        var oldAddress = SingletonCustom<NiftyNetwork>.Instance.myData.address;
        // Pen, tactics, achievements and noBattle are not saved beforehand, so after a failure the
        // shared copy keeps their new values.
        SingletonCustom<NiftyNetwork>.Instance.myData.userName = sceneOnline.myData.name;
        SingletonCustom<NiftyNetwork>.Instance.myData.kindPen = sceneOnline.myData.kindPen;
        SingletonCustom<NiftyNetwork>.Instance.myData.color = sceneOnline.myData.penColor;
        SingletonCustom<NiftyNetwork>.Instance.myData.gender = sceneOnline.myData.gender;
        SingletonCustom<NiftyNetwork>.Instance.myData.age = sceneOnline.myData.age;
        SingletonCustom<NiftyNetwork>.Instance.myData.subject = sceneOnline.myData.subject;
        SingletonCustom<NiftyNetwork>.Instance.myData.club = sceneOnline.myData.club;
        SingletonCustom<NiftyNetwork>.Instance.myData.address = sceneOnline.myData.address;
        SingletonCustom<NiftyNetwork>.Instance.myData.tactics = sceneOnline.myData.tactics;
        SingletonCustom<NiftyNetwork>.Instance.myData.achieve1 = sceneOnline.myData.achieve1;
        SingletonCustom<NiftyNetwork>.Instance.myData.achieve2 = sceneOnline.myData.achieve2;
        SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink = sceneOnline.myData.achieveLink;
        SingletonCustom<NiftyNetwork>.Instance.myData.noBattle = sceneOnline.myData.noBattle;

        SingletonCustom<NiftyNetwork>.Instance.CallUpdateUserData(firstLoadFlg,  new NiftyNetwork.CallBackData((NiftyNetwork.ReturnData _data) =>
        {
            //アクセスダイアログ
            sceneOnline.accessDialog.Hide();

            //結果をもとに処理を分岐
            if (_data.result == NiftyNetwork.RESULT.ERROR)
            {
                SingletonCustom<NiftyNetwork>.Instance.myData.userName = oldUserName;
                SingletonCustom<NiftyNetwork>.Instance.myData.gender = oldGender;
                SingletonCustom<NiftyNetwork>.Instance.myData.age = oldAge;
                SingletonCustom<NiftyNetwork>.Instance.myData.subject = oldSubject;
                SingletonCustom<NiftyNetwork>.Instance.myData.club = oldClub;
                SingletonCustom<NiftyNetwork>.Instance.myData.address = oldAddress;
                sceneOnline.accessDialog.Hide();
                sceneOnline.accessFailedDialog.Show(OnlineAccessFailedDialog.FAILED_TYPE.NONE);
            }
            else
            {
                //プロフィールも獲得の可否を変更があったがもとで調べる
                CheckEdit();
                onlineMain.checkAchieveFlg = false;

                //成功したらユーザ名を更新して、メインカメラに行く
                PlayerPrefs.SetString("PREF_MY_NAME", sceneOnline.myData.name);
                string ach = OnlineUserData.AchiveList[sceneOnline.myData.achieve1, 0] + OnlineUserData.AchiveLinkList[sceneOnline.myData.achieveLink] + OnlineUserData.AchiveList[sceneOnline.myData.achieve2,0];
                PlayerPrefs.SetString("PREF_MY_ACHIEVE", ach);
                PlayerPrefs.SetInt("PREF_MY_PEN", sceneOnline.myData.kindPen);
                PlayerPrefs.SetInt("PREF_TEMP_NO_BATTLE", sceneOnline.myData.noBattle);//プレイヤープレフに対戦中かどうかをいれる
                sceneOnline.ToMain(0.5f);
            }
        }
            ));
    }

    public void SePlay ()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
    public void SePlayGender()
    {
        // The first call only sets the flag and plays nothing; every later call plays the button
        // sound, and nothing in this class clears the flag.
        if(!firstGenderFlg)
        {
            firstGenderFlg = true;
            return;
        }
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    public bool IsActive ()
    {
        // Frame turns off only after Hide's delay, so this still returns true during the
        // slide-out.
        return Frame.activeSelf;
    }

    
}
