/*
 * Starts the chosen sound effect looping when the object starts and stops it on destruction,
 * skipping the stop if no AudioManager instance exists.
 */
using UnityEngine;

public class EnvironmentalSound : MonoBehaviour
{
    [SerializeField, Header("効果音")]
    private AudioManager.SE_INDEX _seType;

    private void Start()
    {
        SingletonCustom<AudioManager>.Instance.SePlay(_seType, true, 0f, 0.5f, 1f, 0f);
    }

    private void OnDestroy()
    {
        if (SingletonCustom<AudioManager>.Instance != null)
        {
            SingletonCustom<AudioManager>.Instance.SeStop(_seType);
        }
    }
}
