/*
 * Shows a stamp icon at each player's slot for a fixed time: Init must run first to size the
 * timers and hide the icons, a tap shows the local player's icon and hands its number to the
 * callback, and Update counts each timer down to hide it.
 */
using System;
using UnityEngine;

/// <summary>
/// アイコンメッセージ管理 (リアルタイム対戦のスタンプ)
/// </summary>
public class IconMessageManager : SingletonCustom<IconMessageManager>
{
	[SerializeField, Header("プレイヤー別アイコン表示")]
	private SpriteRenderer[] playerIcon;

	[SerializeField, Header("アイコン画像")]
	private Sprite[] iconSprite;

	[SerializeField, Header("表示時間")]
	private float SHOW_TIME = 2f;

	private int myPlayerNo;

	private Action<int> iconPushCallBack;

	/// <summary>
	/// Empty until Init, so Update does nothing before then.
	/// </summary>
	private float[] showTime = new float[0];

	/// <summary>
	/// _callBack hears the icon the local player tapped, to pass it on to the others.
	/// </summary>
	public void Init(int _playerNo, Action<int> _callBack)
	{
		myPlayerNo = _playerNo;
		iconPushCallBack = _callBack;
		showTime = new float[playerIcon.Length];

		for (int i = 0; i < playerIcon.Length; i++)
		{
			playerIcon[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// アイコンボタン押下
	/// </summary>
	public void ClickIcon(int _iconNo)
	{
		ShowIcon(myPlayerNo, _iconNo);

		if (iconPushCallBack != null)
		{
			iconPushCallBack(_iconNo);
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	public void ShowIcon(int _player, int _iconNo)
	{
		playerIcon[_player].sprite = iconSprite[_iconNo];
		playerIcon[_player].gameObject.SetActive(true);
		showTime[_player] = SHOW_TIME;
	}

	void Update()
	{
		for (int i = 0; i < showTime.Length; i++)
		{
			if (showTime[i] > 0f)
			{
				showTime[i] -= Time.deltaTime;
				// Hides once as the timer crosses zero; later frames skip it because the value
				// stays at or below zero.
				if (showTime[i] <= 0f)
				{
					playerIcon[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
