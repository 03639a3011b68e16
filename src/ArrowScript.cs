/*
 * Forwards physics contact events from the arrow to the BowAndArrowScript on the same object, but
 * only in the four play scenes. Start disables the component in any other scene, and each handler
 * checks enabled before forwarding.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    /// <summary>
    /// 同オブジェクトにアタッチされている弓矢スクリプトのポインタ
    /// </summary>
    [SerializeField]
    private BowAndArrowScript bowAndArrowScript;

	private void Start ()
	{
		// Disabling here is what turns the handlers below into no-ops. Unity still delivers
		// collision and trigger messages to disabled components, which is why each handler checks
		// enabled itself.
		if ( ! SingletonCustom<SceneManager>.Instance.CheckNowScene ( SceneManager.SceneType.MAIN_GAME )
		  && ! SingletonCustom<SceneManager>.Instance.CheckNowScene ( SceneManager.SceneType.MINI_GAME )
		  && ! SingletonCustom<SceneManager>.Instance.CheckNowScene ( SceneManager.SceneType.CHALLENGE )
		  && ! SingletonCustom<SceneManager>.Instance.CheckNowScene ( SceneManager.SceneType.REAL_TIME_GAME ) )
		{
			enabled = false;
		}
	}

    private void OnCollisionEnter(Collision _col)
    {
        // 当たり判定無効状態なら処理しない
        if ( !enabled )
        {
            return;
        }

        // 弓矢クラスへ
        bowAndArrowScript.ArrowCollisionEnter ( _col );
    }

    private void OnCollisionExit(Collision _col)
    {
        // 当たり判定無効状態なら処理しない
        if ( !enabled )
        {
            return;
        }

        // 弓矢クラスへ
        bowAndArrowScript.ArrowCollisionExit ( _col );
    }

    private void OnTriggerStay(Collider _col)
    {
        // 当たり判定無効状態なら処理しない
        if ( !enabled )
        {
            return;
        }

        // 弓矢クラスへ
        bowAndArrowScript.ArrowTriggerStay ( _col );
    }
}
