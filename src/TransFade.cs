using UnityEngine;

/// <summary>
/// Screen transition fade. GameUiManager only declares a field of this type and never uses it.
/// </summary>
public class TransFade : MonoBehaviour
{
}
