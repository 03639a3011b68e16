/*
 * Menu layer that chooses between local two-player play and online play. OnEnable registers the
 * layer's close callback, requests ads and starts the menu music only if it is not already
 * playing. Each click handler acts only while this layer is on top, records the chosen mode in
 * GameSaveData and moves to the next scene. Returning or closing the layer goes to the title.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene_MultiModeSelect : MonoBehaviour {

	void OnEnable () {
		OpenLayer();

		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);

		// Checking first keeps the menu track from restarting when it is already playing.
		if (SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU) == false)
		{
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
		}

		Init();
	}

	private void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	private void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	private bool IsActive()
	{
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	private void Init()
	{
	}

	public void ClickOffLine()
	{
		if (IsActive() == false)
		{
			return;
		}

		// Local multiplayer uses mode MULTI with two members and two players, then goes to game
		// select.
		GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.MULTI);

		GameSaveData.SetMemberNum(2);
		GameSaveData.SetPlayerNum(2);

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.GAME_SELECT, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ClickOnLine()
	{
		if (IsActive() == false)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// DEFINE_SIGN_UP reads 0 both when stored as 0 and when absent. In that case a prompt
		// opens via OpenDialog with ToOnlineBattle as callback, and the method returns without
		// setting a mode.
		if (PlayerPrefs.GetInt("DEFINE_SIGN_UP", 0) == 0)
		{
			SingletonCustom<DM>.Instance.OpenDialog
			(new object[]
				{
					DM.PARAM_LIST.DIALOG_TEXT, 
					"プロフィール登録する"+ System.Environment.NewLine + "必要があります" +System.Environment.NewLine+ "登録しますか？",
					DM.PARAM_LIST.SHOW_BACK_FADE, true,
					DM.PARAM_LIST.DIALOG_SIZE_H, 380f, DM.PARAM_LIST.DIALOG_SIZE_W, 600f,
					DM.PARAM_LIST.CALL_BACK,  DM.List
					(
						ToOnlineBattle,
						null
					)
				}
			);

			return;
		}

		//対戦相手探す画面へ
		GameSaveData.SetSelectGameMode(GameSaveData.MainGameMode.REAL_TIME);
		// Otherwise the game goes to room matching in REAL_TIME mode; the button sound played
		// above covers both paths.
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ROOM_MATCH, LoadingManager.FADE_TYPE.OUT);
	}
	/// <summary>
	/// Dialog callback; goes to ONLINE_BATTLE without setting a game mode.
	/// </summary>
	public void ToOnlineBattle()
	{

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
	}


	public void ClickReturnButton()
	{
		if (IsActive() == false)
		{
			return;
		}

		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Shared by the return button and LayerEnd, so closing the layer also goes to the title.
	/// </summary>
	private void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}
}
