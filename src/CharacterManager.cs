using UnityEngine;

/// <summary>
/// キャラクター管理
/// Character 0 is the girl (ERICA), 1 the boy. The sprite name is CHARA_TEXTURE_NAME + character + "_" + face.
/// </summary>
public class CharacterManager : SingletonCustom<CharacterManager>
{
	public enum FaceType
	{
		NORMAL,
		SP_0,
		SP_1,
		SP_2,
		SP_3
	}

	private const string CHARA_TEXTURE_NAME = "chara_";

	private const int CHARA_NUM = 2;

	[SerializeField, Header("キャラクター")]
	private GameObject charaRoot;

	[SerializeField, Header("キャラクター画像")]
	private tk2dSpriteController charaSprite;

	[SerializeField, Header("エフェクト")]
	private GameObject effectObj;

	[SerializeField, Header("吹き出し")]
	private GameObject wordObj;

	[SerializeField, Header("セリフ")]
	private TextMesh wordText;

	/// <summary>
	/// Shows the character at _pos, growing to _scale over _time. _isHideWord clears the speech balloon
	/// (the title); otherwise a line set before stays.
	/// </summary>
	public void Show(int _charaNo, Vector3 _pos, FaceType _face, float _scale = 1f, bool _isHideWord = false, float _time = 0.3f)
	{
		CancelInvoke("HideComplete");
		iTween.Stop(charaRoot);

		charaRoot.SetActive(true);
		charaRoot.transform.position = _pos;
		charaSprite.TextureName = CHARA_TEXTURE_NAME + _charaNo + "_" + (int)_face;
		effectObj.SetActive(true);

		if (_isHideWord)
		{
			HideWord();
		}

		if (_time <= 0f)
		{
			charaRoot.transform.SetLocalScale(_scale, _scale, 1f);
			return;
		}

		charaRoot.transform.SetLocalScale(0f, 0f, 1f);
		iTween.ScaleTo(charaRoot, iTween.Hash(
			iTween.PARAM_LIST.X, _scale,
			iTween.PARAM_LIST.Y, _scale,
			iTween.PARAM_LIST.TIME, _time,
			iTween.PARAM_LIST.IS_LOCAL, true,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// Shrinks the character away over _time after _delay; with both 0 it goes at once.
	/// </summary>
	public void Hide(float _time = 0.3f, bool _isHideWord = true, float _delay = 0f)
	{
		CancelInvoke("HideComplete");
		iTween.Stop(charaRoot);

		if (_isHideWord)
		{
			HideWord();
		}

		if (_time <= 0f && _delay <= 0f)
		{
			HideComplete();
			return;
		}

		iTween.ScaleTo(charaRoot, iTween.Hash(
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, _time,
			iTween.PARAM_LIST.DELAY, _delay,
			iTween.PARAM_LIST.IS_LOCAL, true));
		Invoke("HideComplete", _time + _delay);
	}

	void HideComplete()
	{
		charaRoot.SetActive(false);
	}

	public void ShowWord(string _word)
	{
		wordText.text = _word;
		wordObj.SetActive(true);
	}

	public void HideWord()
	{
		wordObj.SetActive(false);
	}

	public void SetEffectVisible(bool _isVisible)
	{
		effectObj.SetActive(_isVisible);
	}

	/// <summary>
	/// Picks a character at random and saves it as the selected one.
	/// </summary>
	public void SetRandomChara()
	{
		GameSaveData.SetSelectCharacter((GameSaveData.SELECT_CHARA)Random.Range(0, CHARA_NUM));
	}
}
