using UnityEngine;

/// <summary>
/// Racket subclass. Only initialisation and the serve point do any work.
/// </summary>
public class ChallengeRacket : Racket
{
    [SerializeField, Header("レシーブエフェクト")]
    private GameObject effectReceiveDefault;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        base.Init();
    }

    /// <summary>
    /// エフェクト再生
    /// </summary>
    private void PlayEffectReceiveDefault()
    {
    }

    /// <summary>
    /// サーブ状態にする
    /// </summary>
    public void SetServe()
    {
    }

    void FixedUpdate()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// NEW_ 制御
    /// </summary>
    private void FixControl()
    {
    }

    /// <summary>
    /// サーブの初期位置を取得
    /// </summary>
    /// <returns>サーブの初期位置</returns>
    public Vector3 GetServePoint()
    {
        // servePoint comes from Racket and must be assigned, or this throws.
        return servePoint.position;
    }
}
