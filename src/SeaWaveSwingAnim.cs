/*
 * Sways the object endlessly between its starting local X and 0.15 units to the right, each leg
 * taking time seconds.
 */
using UnityEngine;

public class SeaWaveSwingAnim : MonoBehaviour
{
    [SerializeField, Header("揺れ時間")]
    private float time;

    private void Start()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", this.transform.localPosition.x + 0.15f, "time", time,
            "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "islocal", true));
    }
}
