// Stand-in for Photon PUN classic (PhotonNetwork): the game's server in offline mode, one client (this one, the master) and no network.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
    public static ConnectionState connectionState { get; private set; } = ConnectionState.Disconnected;
    public static bool connected => connectionState == ConnectionState.Connected;
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom => room != null;
    public static readonly PhotonPlayer player = new PhotonPlayer(1);
    public static PhotonPlayer masterClient => player;
    public static bool isMasterClient => true;
    public static PhotonPlayer[] playerList => new[] { player };
    public static PhotonPlayer[] otherPlayers => new PhotonPlayer[0];
    /// <summary>
    /// Unlike PUN, where this is the server time shared by all clients in the room, this stub reads
    /// Unity's local unscaled time since start-up.
    /// </summary>
    public static double time => Time.unscaledTime;    // the server clock, in seconds
    public static float BackgroundTimeout = 60f;
    static int lastViewId;

    /// <summary>
    /// This stub ignores gameVersion and is connected as soon as it returns, with
    /// OnConnectedToMaster following a frame later. PUN first connects over the network.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectionState = ConnectionState.Connected;
        Raise("OnConnectedToMaster");
        return true;
    }

    public static bool JoinLobby() { insideLobby = true; Raise("OnJoinedLobby"); return true; }

    public static bool CreateRoom(string roomName, int maxPlayers = 4) { return Enter(roomName, maxPlayers, true); }
    public static bool JoinRoom(string roomName) { return Enter(roomName, 4, false); }
    public static bool JoinOrCreateRoom(string roomName, int maxPlayers = 4) { return Enter(roomName, maxPlayers, true); }

    // no other client ever made the room, so entering it always makes it here
    static bool Enter(string roomName, int maxPlayers, bool created)
    {
        if (!connected || inRoom) return false;
        insideLobby = false;
        room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString("N").Substring(0, 8) : roomName, maxPlayers);
        if (created) Raise("OnCreatedRoom");
        Raise("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        room = null;
        Raise("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected) return;
        connectionState = ConnectionState.Disconnected;
        room = null;
        insideLobby = false;
        Raise("OnDisconnectedFromPhoton");
    }

    // The prefab from Resources, made here with a PhotonView owned by this client.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored here and no other client receives the object, unlike PUN,
        // which sends the instantiation to the other players in the room.
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.LogError("PhotonNetwork.Instantiate: no prefab " + prefabName + " in Resources"); return null; }
        var go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        var view = go.GetComponent<PhotonView>();
        if (view == null) view = go.AddComponent<PhotonView>();
        view.viewID = ++lastViewId;
        view.ownerId = player.ID;
        return go;
    }

    // Callbacks reach every script by name on the next frame, as from the server.
    static void Raise(string callback)
    {
        Later(() =>
        {
            foreach (var c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m == null) continue;
                    m.Invoke(c, null);
                    break;
                }
        });
    }

    // What comes back from the server runs on the next frame.
    internal static void Later(Action action)
    {
        var host = UnityEngine.Object.FindObjectOfType<PhotonCallbacks>();
        if (host == null) host = new GameObject("PhotonMono").AddComponent<PhotonCallbacks>();
        host.pending.Add((action, Time.frameCount));
    }

    internal class PhotonCallbacks : MonoBehaviour
    {
        internal readonly List<(Action action, int frame)> pending = new List<(Action, int)>();

        void Update()
        {
            var now = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach (var (action, _) in now) action();
        }
    }
}
