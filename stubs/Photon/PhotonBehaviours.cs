// Stand-in for Photon PUN classic (Photon.MonoBehaviour, Photon.PunBehaviour): scripts with a photonView and the room callbacks.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    // PhotonNetwork calls these by name on every script, as PUN does; overriding them here is optional.
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnDisconnectedFromPhoton() { }
    }
}

// ResultManager imports this namespace and uses nothing from it; a namespace only reaches another assembly with a type in it.
namespace ExitGames.Client.Photon { internal static class Placeholder { } }
