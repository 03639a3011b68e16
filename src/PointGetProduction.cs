using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ポイント獲得演出
/// </summary>
public class PointGetProduction : SingletonCustom<PointGetProduction>
{
	[SerializeField, Header("演出ルート")]
	private GameObject root;

	[SerializeField, Header("ポイントテキスト")]
	private TextMesh pointText;

	[SerializeField, Header("表示時間")]
	private float SHOW_TIME = 1.5f;

	[SerializeField, Header("上昇量")]
	private float MOVE_Y = 100f;

	private IEnumerator playRoutine;

	/// <summary>
	/// Shows "+N P" after _delay, then calls _callBack. With _isAdd the points are also added (saved with _isSave);
	/// otherwise the caller has added them.
	/// </summary>
	public void Play(int _point, bool _isAdd = false, Action _callBack = null, float _delay = 0f, bool _isSave = false)
	{
		if (_isAdd)
		{
			GameSaveData.AddHavePoint(_point, _isSave);
		}

		// A new play replaces one still running.
		if (playRoutine != null)
		{
			StopCoroutine(playRoutine);
		}
		playRoutine = _Play(_point, _callBack, _delay);
		StartCoroutine(playRoutine);
	}

	IEnumerator _Play(int _point, Action _callBack, float _delay)
	{
		if (_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}

		pointText.text = "+" + _point + "P";
		iTween.Stop(root);
		root.transform.localPosition = Vector3.zero;
		root.SetActive(true);
		iTween.MoveTo(root, iTween.Hash(iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, MOVE_Y, iTween.PARAM_LIST.TIME, SHOW_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.POINT_GET);

		yield return new WaitForSeconds(SHOW_TIME);

		root.SetActive(false);
		playRoutine = null;
		if (_callBack != null)
		{
			_callBack();
		}
	}
}
