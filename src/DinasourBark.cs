/*
 * Plays the chosen sound effect once at random intervals and stops it when this object is
 * destroyed.
 */
using UnityEngine;

public class DinasourBark : MonoBehaviour
{
    [SerializeField, Header("効果音")]
    private AudioManager.SE_INDEX _seType;

    private float interval;
    private int interval_Min = 2;
    private int interval_Max = 10;

    private void OnDestroy()
    {
        if (SingletonCustom<AudioManager>.Instance != null)
        {
            SingletonCustom<AudioManager>.Instance.SeStop(_seType);
        }
    }

    private void Update()
    {
        if (interval < 0f)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(_seType, false, 0f, 0.5f, 1f, 0f);
            // Int bounds exclude the max, so the next play comes 2 to 9 whole seconds later.
            interval = UnityEngine.Random.Range(interval_Min, interval_Max);
        }

        interval -= Time.deltaTime;
    }
}
