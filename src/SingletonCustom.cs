using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance is the object of type T in the scene, looked up on first
/// use and again once the cached one is destroyed; null while there is none.
/// </summary>
public class SingletonCustom<T> : StateBaseClass where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }
}
