/*
 * Shows a ChallengeStage's current clear count on a TextMeshPro, with a fixed string attached
 * before or after the number. Start writes a zero, then FixedUpdate rebuilds the text every
 * physics step from GetNowClearNum.
 */
using UnityEngine;
using TMPro;

public class ChallengeDrawText : MonoBehaviour
{
    [SerializeField, Header("チャレンジステージ（点数取得）")]//ChallengeStageのスクリプトを指定する項目です
    private ChallengeStage challengeStage;
    [SerializeField, Header("書き込み先TextMesh")]//書き込む先のテキストメッシュを指定する項目です
    private TextMeshPro tmPro;
    [SerializeField, Header("追加する内容")]//点数に追加したい文字を指定する項目です
    private string addText;
    [SerializeField, Header("追加先")]//文字を追加する位置を指定する項目です
    private ADD_TEXT_TYPE addTextType;

    public enum ADD_TEXT_TYPE
    {
        ADD_FRONT,
        ADD_BACK,//文字の後ろに追加
    }

    private string drawText;
    private int nowPoint;

    void Start()
    {
        nowPoint = 0;
        drawText = nowPoint.ToString();
        switch (addTextType)
        {
            case ADD_TEXT_TYPE.ADD_FRONT:
                // Example: addText "pt" gives "pt0" here and "0pt" with ADD_BACK.
                drawText = addText + drawText;
                break;

            case ADD_TEXT_TYPE.ADD_BACK:
                drawText += addText;
                break;
        }
        tmPro.text = drawText;

    }

    void FixedUpdate()
    {
        nowPoint = challengeStage.GetNowClearNum();
        // The string is rebuilt from the number each step, so addText is never appended twice.
        drawText = nowPoint.ToString();
        switch (addTextType)
        {
            case ADD_TEXT_TYPE.ADD_FRONT:
                drawText = addText + drawText;
                break;

            case ADD_TEXT_TYPE.ADD_BACK:
                drawText += addText;
                break;
        }
        tmPro.text = drawText;

    }
}
