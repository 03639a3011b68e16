/*
 * Breaks this object once, when a body whose tag (Ball, Object or ChallengeTarget) has its flag
 * set first collides with or enters it. Each debris prefab is spawned at this object's position
 * under the same parent and launched with vecBreakForce. isBreak, set after the first break, keeps
 * later collisions and triggers from spawning more debris. IS_CHECK_NONE also deactivates this
 * object.
 */
using UnityEngine;

public class ObjBreak : MonoBehaviour
{
    [SerializeField, Header("タグ”Ball”を判定する")] private bool IS_CHECK_TAG_BALL;
    [SerializeField, Header("タグ”Object”を判定する")] private bool IS_CHECK_TAG_OBJECT;
    [SerializeField, Header("タグ”ChallengeTarget”を判定する")] private bool IS_CHECK_TAG_CHALLENGETARGET;
    [SerializeField, Header("判定後、自オブジェクトをなくす")] private bool IS_CHECK_NONE;
    /// <summary>
    /// Applied with ForceMode.VelocityChange, so it is added directly to each piece's velocity
    /// regardless of mass. Every piece gets the same world-space vector.
    /// </summary>
    [SerializeField, Header("破片を飛ばすベクトル")] private Vector3 vecBreakForce;
    [SpaceAttribute(20)]
    [SerializeField, Header("破片")] private GameObject[] objDebris = new GameObject[1];
    /// <summary>
    /// Start sets this from objDebris.Length, so the loop in DoBreak covers the whole array. The
    /// initial 1 holds only before Start.
    /// </summary>
    private int numDebri = 1;           // 破片の数
    private bool isBreak;               // 破壊されたか
    /// <summary>
    /// Holds only the most recently spawned piece; each loop pass overwrites it.
    /// </summary>
    private GameObject instanceObj;     // 衝突要オブジェクトの生成

    // Start is called before the first frame update
    private void Start()
    {
        numDebri = objDebris.Length;
        isBreak = false;
    }

    // 衝突判定(イベント)
    private void OnCollisionEnter(Collision _col)
    {
        // 多重で出ないようにフラグで判定
        if (!isBreak)
        {
            // 選択しているTAGであるか
            if ((_col.gameObject.tag == "Ball" && IS_CHECK_TAG_BALL)
                || (_col.gameObject.tag == "Object" && IS_CHECK_TAG_OBJECT)
                || (_col.gameObject.tag == "ChallengeTarget" && IS_CHECK_TAG_CHALLENGETARGET))
            {
                // Debris spawns before the object is deactivated, so the pieces start at its last
                // position.
                DoBreak();

                if(IS_CHECK_NONE)
                {
                    gameObject.SetActive(false);
                }
                // Start does not run again when the object is re-enabled, so a deactivated and
                // re-enabled object stays broken.
                isBreak = true;
            }
        }
    }

    // トリガー用
    private void OnTriggerEnter(Collider _col)
    {
        if (!isBreak)
        {
            if ((_col.gameObject.tag == "Ball" && IS_CHECK_TAG_BALL)
                || (_col.gameObject.tag == "Object" && IS_CHECK_TAG_OBJECT)
                || (_col.gameObject.tag == "ChallengeTarget" && IS_CHECK_TAG_CHALLENGETARGET))
            {
                DoBreak();

                if (IS_CHECK_NONE)
                {
                    gameObject.SetActive(false);
                }
                isBreak = true;
            }
        }
    }

    // 自身の現在の座標に破片の生成、破片に力付与
    private void DoBreak()
    {
        for (int i = 0; i < numDebri; i++)
        {
            // 破片の生成(座標、回転、親を指定して)
            instanceObj = Instantiate(objDebris[i], transform.position, Quaternion.identity,transform.parent);

            // 生成した破片に力を加える
            instanceObj.GetComponent<Rigidbody>().AddForce(vecBreakForce, ForceMode.VelocityChange);
        }
    }
}
