/*
 * Rocks the goal duck back and forth about its Z axis with a sine wave until a watched object
 * touches it. Each frame, Switch advances a phase by _switchSpeed per second, and Rotate sets the
 * Z angle to sin(phase) times _angleSpeed. Once an enter callback sees a Ball, Object or
 * ChallengeTarget tag whose flag is set, _isCol stops the duck at its current angle.
 */
using UnityEngine;

// ゴールのアヒルがアヒルゲームと同じ動きをするように
public class DuckMove : MonoBehaviour
{
    [SerializeField, Header("傾く向きを切り替える速さ")] private float _switchSpeed;
    [SerializeField, Header("傾く速さ")] private float _angleSpeed;

    /// <summary>
    /// Rotate overwrites this every frame, so the value read in Start lasts only until the first
    /// Update.
    /// </summary>
    private float _duckAngel;
    private float _smooth;
    private bool _isCol;
    [SerializeField, Header("ボールを確認")] private bool IS_BALL_CHECK;           // ボールの確認をするかどうか
    [SerializeField, Header("オブジェクトを確認")] private bool IS_OBJ_CHECK;      // オブジェクトの確認をするかどうか
    [SerializeField, Header("ターゲットを確認")] private bool IS_CHALLENGE_TARGET_CHECK;      // チャレンジターゲットの確認をするかどうか

    private void Start()
    {
        _duckAngel = transform.eulerAngles.z;
    }

    // Update is called once per frame
    private void Update()
    {
        Switch();
        Rotate();
    }

    /// <summary>
    /// _smoothの切り替え
    /// </summary>
    private void Switch()
    {
        _smooth += Time.deltaTime * _switchSpeed;

        // Mathf.Sin takes radians, so the wrap at 360 lands partway through a cycle: just before
        // it, sin(360) is about 0.96, and just after it sin(0) is 0.
        if (_smooth > 360.0f) _smooth = 0.0f;
    }

    /// <summary>
    /// 傾き計算
    /// </summary>
    private void Rotate()
    {
        // The angle is still computed after a contact; only applying it to the transform stops.
        _duckAngel = Mathf.Sin(_smooth) * _angleSpeed;

        if (!_isCol)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, _duckAngel);
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball" || IS_OBJ_CHECK && _col.gameObject.tag == "Object" || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget")
        {
            // Nothing in this class clears _isCol, so the duck stays still from the first matching
            // contact on.
            _isCol = true;
        }
    }

    private void OnCollisionEnter(Collision _col)
    {
        if (IS_BALL_CHECK && _col.gameObject.tag == "Ball" || IS_OBJ_CHECK && _col.gameObject.tag == "Object" || IS_CHALLENGE_TARGET_CHECK && _col.gameObject.tag == "ChallengeTarget")
        {
            _isCol = true;
        }
    }
}
