/*
 * Places and shows the bow-and-string model beside the current turn's bow-and-arrow position,
 * which it gets from MainBallManager (argument false) and shifts by bowPositionDef. StandBy snaps
 * the transform to that spot and to bowAngleDef. Wait eases toward the same targets on each call
 * and makes both renderers visible and opaque white. RendererEnabled turns both meshes on or off
 * together.
 */
using UnityEngine;

/// <summary>
/// ボウガンのスクリプト
/// </summary>
public class BowScript : MonoBehaviour
{
    #region Serialize変数
    [SerializeField]
    private BowAndArrowScript bowAndArrowScript;

    [SerializeField, Header("オブジェクト")]
    private GameObject bowObj;

    [SerializeField, Header("メッシュレンダラー")]
    private MeshRenderer bowMeshRenderer;

    [SerializeField, Header("メッシュフィルター")]
    private MeshFilter bowMeshFilter;

    [SerializeField, Header("オブジェクト")]
    private GameObject stringObj;

    [SerializeField, Header("メッシュレンダラー")]
    private MeshRenderer stringMeshRenderer;

    [SerializeField, Header("メッシュフィルター")]
    private MeshFilter stringMeshFilter;

    [SerializeField]
    private int playerNo;

    [SerializeField, Header("矢からの変化後距離")]
    private Vector3 bowPosition;
    /// <summary>
    /// Fixed offset of 0.1 on x, added to the bow-and-arrow position in both StandBy and Wait.
    /// </summary>
    Vector3 bowPositionDef = new Vector3(0.1f, 0f, 0f);

    [SerializeField, Header("透明度")]
    private float maxTransparency;

    [SerializeField, Header("デフォルト角度")]
    private Vector3 bowAngleDef;

    [SerializeField, Header("変化後角度")]
    private Vector3 bowAngle;

    [SerializeField, Header("弓の移動速度")]
    private float moveSpeed;

    [SerializeField, Header("透明にするかどうか")]
    private bool enabledBool;
    #endregion

    public GameObject GetBowObj() { return bowObj; }
    public GameObject GetStringObj() { return stringObj; }

    public int PlayerNo
    {
        get { return playerNo; }
        set { playerNo = value; }
    }

    private void Update()
    {
    }

    /// <summary>
    /// 弓矢のアニメーションをStandbyにする
    /// </summary>
    void StandBy()
    {
        transform.position = SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(false) + bowPositionDef;
        transform.eulerAngles = bowAngleDef;
    }

    /// <summary>
    /// 弓のアニメーションをWaitにする
    /// </summary>
    void Wait()
    {
        // moveSpeed acts as the Lerp fraction per call, so the bow covers that share of the
        // remaining gap each time: with 0.2 and a 1-unit gap, 0.8 remains after one call and 0.64
        // after two. Values of 1 or more snap at once because Lerp clamps t.
        var posTo = Vector3.Lerp(transform.position, SingletonPhoton<MainBallManager>.Instance.GetNowTurnBowAndArrowPos(false) + bowPositionDef, moveSpeed);
        // Only yaw is eased, and x and z are forced to 0. Mathf.Lerp does not wrap angles, so
        // going from 350 to 10 sweeps back through 180.
        var angleTo = new Vector3(0f, Mathf.Lerp(transform.eulerAngles.y, bowAngleDef.y, moveSpeed), 0f);
        var colorTo = new Color(1f, 1f, 1f, 1f);

        bowMeshRenderer.enabled = true;
        stringMeshRenderer.enabled = true;
        transform.position = posTo;
        transform.eulerAngles = angleTo;
        // Reading .material gives this renderer its own material instance, so the colour change
        // stays on this bow.
        bowMeshRenderer.material.color = colorTo;
        stringMeshRenderer.material.color = colorTo;
    }

    // 引数がtrueの場合は透明にする
    void RendererEnabled(bool _bool)
    {
        // The argument is inverted: true hides both meshes and false shows them.
        bowMeshRenderer.enabled = !_bool;
        stringMeshRenderer.enabled = !_bool;
    }
}
