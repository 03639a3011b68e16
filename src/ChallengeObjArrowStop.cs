/*
 * Reacts to every arrow hit with the same push, stab or penetration handling as ChallengeObj, but
 * has no rest states, failure flags or floor checks. Each ball collision hides the arrow shadow,
 * runs the chosen handler and then plays the hit sound once more. Init must run before a
 * penetration hit, because that is where the rigidbody is cached.
 */
using UnityEngine;

public class ChallengeObjArrowStop : StateBaseClass
{
    /** 対象となるオブジェクトに当てた時の動作を指定できる */
    [Header("衝突時オブジェクト動作"), SerializeField]
    ChallengeObj.OBJ_COLLISION_TYPE objCollisionType;

    /** オブジェクトと衝突した際に矢も固定するならtrue */
    [Header("矢が衝突時停止"), SerializeField]
    bool isCollisionStop = false;

    /** 貫通する際に、オブジェクトのコリジョンをtagの待たせた近いコリジョンに設置したい場合は、trueにする */
    [Header("貫通時、矢に衝突判定付与"), SerializeField]
    bool isArrowCollision = false;

    /** 貫通した際、刺さった時にオブジェクトに張り付くならtrue */
    [SerializeField, Header("貫通時、壁に刺さる")]
    private bool IS_STUCK_WALL;

    private BowAndArrowScript arrow;
    private readonly static Vector3 ARROW_ORIGEN_POS = new Vector3(0f, 0f, 0.15f);
    private readonly static Vector3 ARROW_ORIGEN_ROT = new Vector3(90f, 0f, 90f);
    private const float ARROW_ORIGEN_SCL = 3f;
    private Vector3 arrowPos;
    
    /// <summary>
    /// Cached in Init only; there is no lazy fetch here.
    /// </summary>
    private Rigidbody rigid;

    public override void Init()
    {
        base.Init();
        rigid = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision _col)
    {
        // ボールと接触した場合
        if (_col.gameObject.tag == "Ball")
        {
            // Any ball contact counts, even while the prop is moving.
            SingletonPhoton<MainBallManager>.Instance.arrowShadow.gameObject.SetActive(false);
            switch (objCollisionType)
            {
                case ChallengeObj.OBJ_COLLISION_TYPE.TYPE_PENETRATION:
                    ObjectPenetation(_col);
                    break;
                case ChallengeObj.OBJ_COLLISION_TYPE.TYPE_PUSH:
                    ObjectPush(_col);
                    break;
                case ChallengeObj.OBJ_COLLISION_TYPE.TYPE_STAB:
                    ObjectStab(_col);
                    break;
            }

            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);
        }
    }

    private void ObjectPenetation(Collision _col)
    {
        arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
        arrowPos = arrow.GetArrowPos();
        float moveVecZ = arrow.GetArrowObj().gameObject.GetComponent<Rigidbody>().velocity.z;

        Vector3 pos;

        pos = ARROW_ORIGEN_ROT + arrow.GetArrowEulerAngles();


        // Disabling the collider before Instantiate means the clone copies it disabled; the
        // original's collider is restored and the arrow is hidden.
        arrow.ArrowCollider.enabled = false;
        arrow.SetTrailRender(false);
        var newArrow = Instantiate(arrow.GetArrowObj(), arrow.GetArrowPos() + ARROW_ORIGEN_POS, Quaternion.Euler(pos), this.transform);
        Destroy(newArrow.GetComponent<Rigidbody>());
        arrow.ArrowCollider.enabled = true;
        arrow.GetArrowObj().SetActive(false);


        if (!isCollisionStop)
        {
            // Adds the arrow's world z speed to this body as an instant velocity change, unless
            // the arrow is meant to stop it.
            rigid.AddForce(Vector3.forward * moveVecZ, ForceMode.VelocityChange);
        }
        
        // Each axis is divided separately, so on a parent scaled (1, 2, 0.5) the clone gets local
        // scale (3, 1.5, 6) and keeps a world size of 3 on every axis.
        newArrow.transform.localScale = new Vector3(ARROW_ORIGEN_SCL / transform.localScale.x, ARROW_ORIGEN_SCL / transform.localScale.y, ARROW_ORIGEN_SCL / transform.localScale.z);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);


        if (isArrowCollision)
        {
            SetArrowCollision(arrowPos);
        }
    }

    private void ObjectStab(Collision _col)
    {
        arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
        arrowPos = arrow.GetArrowPos();

        Vector3 pos;

        pos = ARROW_ORIGEN_ROT + arrow.GetArrowEulerAngles();


        arrow.ArrowCollider.enabled = false;
        arrow.SetTrailRender(false);
        // Stab places the clone at the arrow's exact position, with no 0.15 z offset and no push.
        var newArrow = Instantiate(arrow.GetArrowObj(), arrow.GetArrowPos(), Quaternion.Euler(pos), this.transform);
        Destroy(newArrow.GetComponent<Rigidbody>());
        arrow.ArrowCollider.enabled = true;
        arrow.GetArrowObj().SetActive(false);


        newArrow.transform.localScale = new Vector3(ARROW_ORIGEN_SCL / transform.localScale.x, ARROW_ORIGEN_SCL / transform.localScale.y, ARROW_ORIGEN_SCL / transform.localScale.z);

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);


        if (isArrowCollision)
        {
            SetArrowCollision(arrowPos);
        }
    }

    private void ObjectPush(Collision _col)
    {
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ARROW_HIT_0);

        if (isArrowCollision)
        {
            arrow = SingletonCustom<ChallengeGameManager>.Instance.GetChallengeUseBowAndArrow();
            SetArrowCollision(arrow.GetArrowPos());
        }
    }

    private void SetArrowCollision(Vector3 _pos)
    {
        GameObject newArrowCollision = Instantiate(SingletonCustom<ChallengeGameManager>.Instance.ArrowCollision, _pos, Quaternion.identity, this.transform);
        // The added collider takes this prop's tag, so contact with it reads as contact with the
        // prop.
        newArrowCollision.tag = this.tag;
    }
}
