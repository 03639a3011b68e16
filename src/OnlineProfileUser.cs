/*
 * Holds the profile being edited as working values. The setters store a value, and the click
 * handlers step a value and show it at once. Commit writes every value back onto the input fields,
 * toggles and texts. SetMyData copies the values into sceneOnline.myData. Values are never
 * range-checked; each index must fit the OnlineUserData list it is shown from.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The working copy of the profile being edited: the setters keep a value, Commit shows them all
/// on the profile's fields, and SetMyData copies them into the scene's data that sign-up and
/// update send. The field handlers below are wired to the profile's inputs and buttons.
/// </summary>
public class OnlineProfileUser : MonoBehaviour
{
    public bool textErrorFlg = false;     // 名前が空白だけ
    public string workName = string.Empty;
    public int gender;
    public int workAge;
    public int subject;
    public int club;
    public int address;
    public int achieve1;
    public int achieve2;

    /// <summary>
    /// These are kept only here until SetMyData; Commit shows tactics and the pen, while editEraser
    /// and noBattle appear on no field.
    /// </summary>
    private int tactics;
    private int kindPen;
    private int penColor;
    private string editEraser;
    private int achieveLink;
    private int noBattle;

    [SerializeField, Header("シーン")]
    private Scene_Online sceneOnline = null;

    [SerializeField, Header("名前")]
    private InputField nameInput = null;

    [SerializeField, Header("年齢")]
    private InputField ageInput = null;

    [SerializeField, Header("性別 男/女")]
    private Toggle[] genderToggle = null;

    [SerializeField, Header("得意教科")]
    private Text subjectText = null;

    [SerializeField, Header("部活")]
    private Text clubText = null;

    [SerializeField, Header("住所")]
    private Text addressText = null;

    [SerializeField, Header("作戦")]
    private Text tacticsText = null;

    [SerializeField, Header("称号 前/つなぎ/後")]
    private Text[] achieveText = null;

    [SerializeField, Header("称号リスト")]
    private OnlineAchieveList achieveList = null;

    [SerializeField, Header("弓矢一覧生成マネージャー")]
    private BowAndArrowListManager ballListManager = null;

    [SerializeField, Header("選択中の弓矢サムネイル")]
    private SpriteRenderer selectThumbnail = null;

    [SerializeField, Header("色違いアイコン")]
    private GameObject selectThumbnailColor = null;

    public void SetName(string _name)
    {
        // A null name is stored as empty, so the Trim below cannot fail.
        workName = _name ?? string.Empty;
        // The flag is true for "" or "   " and false for " a "; the untrimmed name is what is
        // stored and sent.
        textErrorFlg = workName.Trim().Length == 0;
    }

    public void SetGender(int _gender)
    {
        gender = _gender;
    }

    public void SetAge(int _age)
    {
        workAge = _age;
    }

    public void SetSubject(int _subject)
    {
        subject = _subject;
    }

    public void SetClub(int _club)
    {
        club = _club;
    }

    public void SetAddrress(int _address)
    {
        address = _address;
    }

    public void SetTactics(int _tactics)
    {
        tactics = _tactics;
    }

    public void SetPen(int _kind, int _color)
    {
        kindPen = _kind;
        penColor = _color;
    }

    public void SetEditEraser(string _editEraser)
    {
        editEraser = _editEraser;
    }

    public void SetAchieve1(int _achieve)
    {
        achieve1 = _achieve;
        // The title is built from three texts: slot 0 holds the first word and slot 2 the second
        // (both from column 0 of AchiveList), and slot 1 holds the link from AchiveLinkList.
        achieveText[0].text = OnlineUserData.AchiveList[achieve1, 0];
    }

    public void SetAchieve2(int _achieve)
    {
        achieve2 = _achieve;
        achieveText[2].text = OnlineUserData.AchiveList[achieve2, 0];
    }

    public void SetAchieveLink(int _achieveLink)
    {
        achieveLink = _achieveLink;
        achieveText[1].text = OnlineUserData.AchiveLinkList[achieveLink];
    }

    public void SetNoBattle(int _noBattle)
    {
        noBattle = _noBattle;
    }

    /// <summary>Shows every value on the profile's fields.</summary>
    public void Commit()
    {
        nameInput.text = workName;
        ageInput.text = workAge.ToString();
        for (int i = 0; i < genderToggle.Length; i++)
        {
            // Only the toggle at index gender is switched on; a gender outside the array leaves
            // every toggle off.
            genderToggle[i].isOn = i == gender;
        }
        subjectText.text = OnlineUserData.SubjectList[subject];
        clubText.text = OnlineUserData.ClubList[club];
        addressText.text = OnlineUserData.AddressList[address];
        tacticsText.text = OnlineUserData.TacticsList[tactics];
        // These calls are used for their text refresh; they store the same values again.
        SetAchieve1(achieve1);
        SetAchieveLink(achieveLink);
        SetAchieve2(achieve2);
        CommitEraser();
    }

    /// <summary>Shows the pen only (back from the pen select).</summary>
    public void CommitEraser()
    {
        // The thumbnail follows the pen kind, and the colour-variant icon shows for any penColor
        // other than 0.
        selectThumbnail.sprite = ballListManager.GetThumbnailSprite(kindPen);
        selectThumbnailColor.SetActive(penColor != 0);
    }

    /// <summary>The edited values into the scene's data.</summary>
    public void SetMyData()
    {
        // Nothing is checked here; textErrorFlg is not consulted, so a blank name is copied as it
        // is.
        OnlineUserData data = sceneOnline.myData;
        data.name = workName;
        data.gender = gender;
        data.age = workAge;
        data.subject = subject;
        data.club = club;
        data.address = address;
        data.tactics = tactics;
        data.kindPen = kindPen;
        data.penColor = penColor;
        data.editEraser = editEraser;
        data.achieve1 = achieve1;
        data.achieve2 = achieve2;
        data.achieveLink = achieveLink;
        data.noBattle = noBattle;
    }

    //--------------------------------------------------------------------------
    // 入力とボタン
    public void EndEditName()
    {
        SetName(nameInput.text);
    }

    public void EndEditAge()
    {
        int age;
        // If parsing fails, the previous age is kept: with workAge 15, typing "abc" or "12a"
        // leaves 15.
        SetAge(int.TryParse(ageInput.text, out age) ? age : workAge);
        // Rewriting the field makes it show the age actually kept, not the rejected text.
        ageInput.text = workAge.ToString();
    }

    // 性別トグル (0 男, 1 女)
    public void ChangeGender(int _gender)
    {
        SetGender(_gender);
    }

    // The list buttons step to the next entry.
    public void ClickSubject()
    {
        // The step wraps at the end of the list: with 5 subjects, 4 becomes 0.
        SetSubject((subject + 1) % OnlineUserData.SubjectList.Length);
        subjectText.text = OnlineUserData.SubjectList[subject];
    }

    public void ClickClub()
    {
        SetClub((club + 1) % OnlineUserData.ClubList.Length);
        clubText.text = OnlineUserData.ClubList[club];
    }

    public void ClickAddress()
    {
        SetAddrress((address + 1) % OnlineUserData.AddressList.Length);
        addressText.text = OnlineUserData.AddressList[address];
    }

    public void ClickTactics()
    {
        SetTactics((tactics + 1) % OnlineUserData.TacticsList.Length);
        tacticsText.text = OnlineUserData.TacticsList[tactics];
    }

    public void ClickAchieveLink()
    {
        // Unlike the other steps, no text line follows, because SetAchieveLink writes
        // achieveText[1] itself.
        SetAchieveLink((achieveLink + 1) % OnlineUserData.AchiveLinkList.Length);
    }

    // 称号ボタン: the list of titles for the first or the second word.
    public void ClickAchieve1()
    {
        // The handler only opens the title list for the first word; the value stays unchanged
        // until a setter is called.
        achieveList.Show(OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE1);
    }

    public void ClickAchieve2()
    {
        achieveList.Show(OnlineAchieveList.ACHIEVE_TYPE.ACHIEVE2);
    }
}
