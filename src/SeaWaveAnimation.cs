/*
 * Animates the wave sprite's height back and forth between two values with an eased iTween
 * ping-pong, keeping its width at 1024.
 */
using UnityEngine;

public class SeaWaveAnimation : MonoBehaviour
{
    [SerializeField, Header("波スプライト")]
    private tk2dSlicedSprite waveSprite;

    [SerializeField, Header("アニメーション時間")]
    private float animTime;

    private void Start()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 213.7696f, "to", 110f, "time", animTime,
            "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine, "onupdate", "OnUpdateAnim",
            "onupdatetarget", this.gameObject));
    }

    /// <summary>
    /// iTween calls this by name every update with the current tweened value.
    /// </summary>
    private void OnUpdateAnim(float _value)
    {
        waveSprite.dimensions = new Vector2(1024, _value);
    }
}
