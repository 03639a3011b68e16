using UnityEngine;

/// <summary>
/// SingletonCustom for managers that need a PhotonView (photonView, [PunRPC] methods).
/// </summary>
public class SingletonPhoton<T> : Photon.PunBehaviour where T : UnityEngine.MonoBehaviour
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
