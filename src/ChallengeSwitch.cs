/*
 * Turns on a switch when its ChallengeHitCheck reports a hit: it plays an effect and a sound,
 * swaps the button texture and moves the switch down.
 */
using UnityEngine;

// ダルマのスイッチ入れるのに使えるよ

public class ChallengeSwitch : MonoBehaviour
{
    [SerializeField, Header("スイッチエフェクト")] private ParticleSystem switchEffectAnchor;
    [SerializeField, Header("接触確認")] private ChallengeHitCheck challengeHitCheck;

    private bool isPlayEffect = false;

    [SerializeField, Header("ボタン")] private MeshRenderer buttonObj;
    [SerializeField, Header("ON画像")] private Texture buttonOnTex;

    private void Update()
    {
        if (challengeHitCheck.GetHitCnt() > 0)
        {
            // isPlayEffect limits the sequence to once per continuous contact, even though Update
            // sees the hit on every frame.
            if (isPlayEffect == false)
            {
                isPlayEffect = true;
                switchEffectAnchor.Play();
                buttonObj.material.SetTexture("_MainTex", buttonOnTex);
                transform.AddLocalPositionY(-0.1f);
                AudioManager.Instance.SePlay(AudioManager.SE_INDEX.SWITCH);
            }
        }
        else
        {
            // Resetting when the count returns to zero lets the next hit run the sequence again,
            // moving the switch a further 0.1 down each time.
            isPlayEffect = false;
        }
    }
}
