using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// スクリーンショット管理
/// ScreenShot captures at the end of the frame, between the before/after callbacks, and saves the image under
/// Application.persistentDataPath; ShowScreenShot shows the last capture until it is closed, which calls the close callback.
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	public enum IMAGE_FORMAT_TYPE
	{
		PNG,
		JPEG
	}

	private const string TIME_TAG = "[time]";

	private const string TIME_FORMAT = "yyyyMMddHHmmss";

	[SerializeField, Header("撮影画像表示")]
	private GameObject showRoot;

	[SerializeField, Header("撮影画像")]
	private SpriteRenderer screenShotSprite;

	[SerializeField, Header("背景フェード")]
	private GameObject backFade;

	[SerializeField, Header("画像の縦幅")]
	private float IMAGE_HEIGHT = 480f;

	private Texture2D screenShotTex;

	private Action closeCallBack;

	/// <summary>
	/// _width/_height -1 mean the whole screen; "[time]" in the file name becomes the capture time.
	/// </summary>
	public void ScreenShot(Action<bool> _beforeAfter, Action _close, int _x, int _y, int _width, int _height, string _fileName, IMAGE_FORMAT_TYPE _format)
	{
		closeCallBack = _close;

		if (_beforeAfter != null)
		{
			_beforeAfter(true);
		}

		StartCoroutine(_Capture(_beforeAfter, _x, _y, _width < 0 ? Screen.width : _width, _height < 0 ? Screen.height : _height, _fileName, _format));
	}

	IEnumerator _Capture(Action<bool> _beforeAfter, int _x, int _y, int _width, int _height, string _fileName, IMAGE_FORMAT_TYPE _format)
	{
		// The frame must be drawn, with the callers' objects already hidden.
		yield return new WaitForEndOfFrame();

		screenShotTex = new Texture2D(_width, _height, TextureFormat.RGB24, false);
		screenShotTex.ReadPixels(new Rect(_x, _y, _width, _height), 0, 0);
		screenShotTex.Apply();

		string fileName = _fileName.Replace(TIME_TAG, DateTime.Now.ToString(TIME_FORMAT));
		// Saving is skipped where there is no save folder; the capture can still be shown.
		if (Directory.Exists(Application.persistentDataPath))
		{
			byte[] bytes = _format == IMAGE_FORMAT_TYPE.JPEG ? screenShotTex.EncodeToJPG() : screenShotTex.EncodeToPNG();
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName + (_format == IMAGE_FORMAT_TYPE.JPEG ? ".jpg" : ".png")), bytes);
		}

		if (_beforeAfter != null)
		{
			_beforeAfter(false);
		}
	}

	/// <summary>
	/// Shows the last capture (over a dimmed back with _isShowBackFade) until ClickClose or the back key.
	/// </summary>
	public void ShowScreenShot(bool _isShowBackFade = false)
	{
		screenShotSprite.sprite = Sprite.Create(screenShotTex, new Rect(0, 0, screenShotTex.width, screenShotTex.height), new Vector2(0.5f, 0.5f), 1f);
		float scale = IMAGE_HEIGHT / screenShotTex.height;
		screenShotSprite.transform.localScale = new Vector3(scale, scale, 1f);

		backFade.SetActive(_isShowBackFade);
		showRoot.SetActive(true);
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void ClickClose()
	{
		if (SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() != LayerEnd)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Close(SceneManager.LayerCloseType.NORMAL);
	}

	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		Close(_closeType);
	}

	void Close(SceneManager.LayerCloseType _closeType)
	{
		showRoot.SetActive(false);

		if (_closeType != SceneManager.LayerCloseType.CHANGE_SCENE)
		{
			SingletonCustom<SceneManager>.Instance.CloseComplete();
		}

		Action callBack = closeCallBack;
		closeCallBack = null;
		if (callBack != null)
		{
			callBack();
		}
	}
}
