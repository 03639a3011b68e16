/*
 * Drops each sprite into place with a bouncing fall, fades it in and later out, and plays the miss
 * voice, all started from Init. Each sprite's tweens are delayed by 0.25 s times its index.
 */
using UnityEngine;

/// <summary>
/// MissExクラス
/// </summary>
public class MissEffect : ThrowResultEffect
{
    /** :EDIT_INSPECTOR: 画像*/
    [SerializeField, Header("画像")]
    private SpriteRenderer[] sprites;

    /** :EDIT_INSPECTOR: 移動距離*/
    [SerializeField, Header("移動距離")]
    private float MOVE_DISTANCE = 170.0f;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();

        for(int i = 0; i < sprites.Length; i++)
        {
            // MoveFrom places the sprite MOVE_DISTANCE above its local y and lets it bounce back
            // down over 1.5 s; for example, sprite 2 starts at 0.5 s and lands by 2.0 s.
            iTween.MoveFrom(
                sprites[i].gameObject, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, sprites[i].transform.localPosition.y + MOVE_DISTANCE, iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBounce, iTween.PARAM_LIST.DELAY, i *0.25f));

            // Alpha is zeroed first so the fade-in starts from invisible; sprite 2 fades out from
            // 3.5 s.
            sprites[i].color = new Color(1, 1, 1, 0);
            iTween.ColorTo(
                sprites[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1), iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, i * 0.25f));
            iTween.ColorTo(
                sprites[i].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, i * 0.25f + 3.0f));
        }

        // 音声
        SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.MISS);
    }
}
