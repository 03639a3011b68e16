// ======================================================.
//  PlayerList_RoomMatch.cs
//   通信対戦プレイヤーリスト.
// ======================================================.
using UnityEngine;

/// <summary>
/// Drives the room-match player slots. Start blanks and hides every slot. AccessStart shows the
/// first Scene_RoomMatch.PlayerMax slots and sets accessFlg. From then on, Update refreshes them
/// each frame from Scene_RoomMatch.playerDataList, switching on slots that have a player and
/// switching off the rest.
/// </summary>
public class PlayerList_RoomMatch : MonoBehaviour 
{
	//プレイヤーリスト.
	public PlayerListData_RoomMatch[] playerList;
	private bool accessFlg = false; 	//動作フラグ.

	//初期化.
	void Start ()
	{
		//設定初期化.
		for( int i=0; i<playerList.Length; i++ ){
			playerList[i].SetData( "", "", 0 );
			playerList[i].gameObject.SetActive( false );
		}
	}

	//更新.
	void Update ()
	{
		// Until AccessStart runs, the slots stay as Start left them, hidden and blank.
		if( !accessFlg ){ return; }

		for( int i=0; i<playerList.Length; i++ ){
			//表示する数を超えているデータは非表示へ.
			if( i>=Scene_RoomMatch.PlayerMax ){ 
				playerList[i].gameObject.SetActive( false );
				continue;
			}

			//プレイヤーの表示.
			playerList[i].gameObject.SetActive( true );

			//プレイヤーがいない場合は、スイッチオフに.
			if( i >= Scene_RoomMatch.playerDataList.Count ){
				// A slot can be shown but empty: with PlayerMax 4 and 2 players, slots 2 and 3 are
				// switched off.
				playerList[i].SwitchOff();
				continue;
			}
			
			//プレイヤーがいる場合は、スイッチオンに.
			playerList[i].SwitchOn ();
			//設定の更新.
			playerList[i].SetData( Scene_RoomMatch.playerDataList[i].achieve,
								   Scene_RoomMatch.playerDataList[i].name,
								   Scene_RoomMatch.playerDataList[i].ball );
		}
	}
	
	//アクセス開始.
	public void AccessStart()
	{
		for( int i=0; i<playerList.Length; i++ ){
			//表示するデータを超えてた場合非表示へ.
			if( i>=Scene_RoomMatch.PlayerMax ){
				playerList[i].gameObject.SetActive( false );
				continue;
			}
			
			//プレイヤーの表示開始.
			playerList[i].gameObject.SetActive( true );
		}
		//アクセス開始.
		accessFlg = true;
	}
}
