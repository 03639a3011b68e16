/*
 * Tints pin sprites to show which pins stand: standing pins are full white and fallen ones half
 * bright, all opaque.
 */
using UnityEngine;

public class RemainingPinsManager : MonoBehaviour
{
    [SerializeField, Header("ピン表示")]
    private tk2dSprite[] pins;

    private Color colorTemp;

    public void SetPinData(bool[] _isPinStandList)
    {
        for (int i = 0; i < pins.Length; i++)
        {
            if (_isPinStandList[i] == true)
            {
                colorTemp = Color.white;
            }
            else
            {
                colorTemp = Color.white * 0.5f;
            }

            // Multiplying white by 0.5 also halves alpha, so alpha is set back to 1.
            colorTemp.a = 1f;

            pins[i].color = colorTemp;
        }
    }

    public void SetInitPinData()
    {
        for (int i = 0; i < pins.Length; i++)
        {
            colorTemp = Color.white;
            colorTemp.a = 1f;

            pins[i].color = colorTemp;
        }
    }
}
