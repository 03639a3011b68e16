// Stand-in for Photon PUN classic (PhotonView, PunRPC, PhotonTargets): RPCs run the local [PunRPC] method when they include this client (via the server: next frame).
using System;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public int ownerId;

    public bool isMine => ownerId == PhotonNetwork.player.ID;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;   // the only client is this one
        // via the server, the sender's own call comes back with everyone's, on the next frame
        if (target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer)
            PhotonNetwork.Later(() => { if (this != null) Call(methodName, parameters); });
        else
            Call(methodName, parameters);
    }

    void Call(string methodName, object[] parameters)
    {
        foreach (var c in GetComponents<MonoBehaviour>())
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // by name among the [PunRPC] methods: a script may have a plain method of the same name
                var m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                                   x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null);
                if (m == null) continue;
                m.Invoke(c, parameters);
                break;
            }
    }
}
