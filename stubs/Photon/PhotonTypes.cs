// Stand-in for Photon PUN classic (PhotonPlayer, Room, PhotonStream, PhotonMessageInfo, ConnectionState): plain data.
using System.Collections.Generic;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public class PhotonPlayer
{
    public int ID { get; }
    public string NickName = "";
    public PhotonPlayer(int id) { ID = id; }
    public bool IsMasterClient => this == PhotonNetwork.masterClient;
}

public class Room
{
    public string Name { get; }
    public int MaxPlayers;
    public bool IsOpen = true, IsVisible = true;
    public Room(string name, int maxPlayers) { Name = name; MaxPlayers = maxPlayers; }
    /// <summary>
    /// PlayerCount is fixed at 1 in this stub, unlike PUN, where it counts the players currently in
    /// the room.
    /// </summary>
    public int PlayerCount => 1;
}

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public bool isWriting { get; }
    public PhotonStream(bool write) { isWriting = write; }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
}

public struct PhotonMessageInfo { }
