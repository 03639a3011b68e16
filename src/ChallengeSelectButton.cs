/*
 * Grid button for one stage. It shows a thumbnail, a clear mark and an optional split pin display,
 * and on click it passes its index to the scene's ClickStageButton.
 */
using UnityEngine;

public class ChallengeSelectButton : MonoBehaviour
{
	/// <summary>
	/// ボタン通知
	/// </summary>
	/// <param name="_no"></param>
	public delegate void ButtonCallBack ( int _no );

    // UI
    [SerializeField, Header ("フレーム")]
	tk2dButtonController			 buttonFrame;
	[SerializeField, Header ("クリア済みマーク")]
	GameObject						 clearMark;

	[SerializeField, Header ("スプリット表示")]
	RemainingPinsManager splitDisplay;

	int buttonNo;

	// コールバック
	ButtonCallBack					buttonCallBack;

	void Start ()
	{
		// ボタン登録
		buttonNo = int.Parse (this.gameObject.name.Substring (this.gameObject.name.Length - 1));
		// ぼたんの名前の最後にはボタン番号が記載する仕様らしい
		buttonFrame.AddClickEvent ( () => SingletonCustom<Scene_ChallengeSelect>.Instance.ClickStageButton ( buttonNo ) );
	}


	/// <summary>
	/// クリア設定
	/// </summary>
	/// <param name="_clear"></param>
	public void SetClear ( bool _clear )
	{
		clearMark.SetActive ( _clear );
	}

	/// <summary>
	/// 切り替え設定
	/// </summary>
	/// <param name="_show"></param>
	/// <param name="_isPinStand"></param>
	public void SetSplit ( bool _show, bool[] _isPinStand )
	{
		splitDisplay.gameObject.SetActive ( _show );

		if ( _show )
		{
			splitDisplay.SetPinData ( _isPinStand );
		}
	}

	/// <summary>
	/// サムネイル設定
	/// </summary>
	/// <param name="_tex"></param>
	public void SetThumbnail ( Texture2D _tex, int _areaNo, int _stageNo )
	{
		// Requires a child named Thumbnail with a Renderer under the frame. Accessing material
		// gives that renderer its own material instance.
		buttonFrame.transform.Find("Thumbnail").GetComponent<Renderer>().material.mainTexture = _tex;
    }

}
