/*
 * Shows one selectable bow-and-arrow entry: a framed button with a lock overlay, an
 * alternate-colour mark, and either a thumbnail sprite or three meshes drawn each frame. One of
 * the two SetData overloads fills the button, and both go through SetCallBack, so a click on the
 * frame reports the latest button and bow numbers. The lock state exists only as whether
 * lockObjBack is active. SetData, SetUnlockData and Unlock write that state, and IsUnlock reads
 * it. LateUpdate draws the meshes only after the mesh overload has supplied all four mesh and
 * material references.
 */
using UnityEngine;

public class BallSelectButton : MonoBehaviour {

	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField, Header("フレーム")]
	private tk2dButtonController frame;
	/// <summary>
	/// 弓矢
	/// </summary>
	private Mesh bowMesh;
	/// <summary>
	/// Only the mesh overload of SetData fills these. LateUpdate skips drawing while any of the
	/// three meshes or the material is null.
	/// </summary>
	private Mesh stringMesh;
	private Mesh arrowMesh;
	private Material bowAndArrowMaterial;
	/// <summary>
	/// 鍵のオブジェクト
	/// </summary>
	[SerializeField, Header("鍵背景")]
	private GameObject lockObjBack;
	/// <summary>
	/// 鍵
	/// </summary>
	[SerializeField, Header("鍵")]
	private tk2dSpriteController lockObj;
	/// <summary>
	/// 色違いのマーク
	/// </summary>
	[SerializeField, Header("色違いマーク")]
	private GameObject objOtherColorMark;
	/// <summary>
	/// サムネイル
	/// </summary>
	[SerializeField, Header("サムネイル画像")]
	private SpriteRenderer thumbnailSprite;
	/// <summary>
	/// ナンバー
	/// </summary>
	private int buttonNo;

	/// <summary>
	/// 弓矢ナンバー
	/// </summary>
	private	int bowAndArrowNo;

	private bool isOtherColor;

	private ButtonCallBack buttonCallBack;

	private bool isClickEventAdded;

	public delegate void ButtonCallBack(int _no,int _bowAndArrowNo);

	public void SetData(int _buttonNo,int _bowAndArrowNo ,Mesh _bowMesh, Mesh _stringMesh , Mesh _arrowMesh , Material _mat, ButtonCallBack _buttonCallBack,bool _unlock,int _unlock_other_color_num)
	{
		bowMesh = _bowMesh;
		stringMesh = _stringMesh;
		arrowMesh = _arrowMesh;
		bowAndArrowMaterial = _mat;
		buttonNo = _buttonNo;
		bowAndArrowNo = _bowAndArrowNo;
		// Any count of one or more shows the mark, and zero or a negative count hides it.
		isOtherColor = _unlock_other_color_num >= 1 ? true : false;
		objOtherColorMark.SetActive(isOtherColor);
		SetCallBack(_buttonCallBack);

		// ロックの表示・非表示
		lockObjBack.gameObject.SetActive(!_unlock);

		//VIPの場合はロックの色を金色に変更する
		if (GameDataParams.BALL_UNLOCK_DESC.ContainsKey(bowAndArrowNo))
		{
			// Every "0" in the lock sprite's texture name becomes "1". A second call finds no "0"
			// left, so repeated SetData calls leave the name unchanged.
			lockObj.TextureName = lockObj.TextureName.Replace("0", "1");
		}
	}

	/// <summary>
	/// This thumbnail variant leaves the mesh fields untouched, so LateUpdate keeps drawing
	/// whatever meshes an earlier mesh call stored.
	/// </summary>
	public void SetData(int _buttonNo ,int _bowAndArrowNo , Sprite _thumbnail, ButtonCallBack _buttonCallBack,bool _unlock,int _unlock_other_color_num)
	{
		buttonNo = _buttonNo;
		thumbnailSprite.sprite = _thumbnail;
		bowAndArrowNo = _bowAndArrowNo;
		isOtherColor = _unlock_other_color_num >= 1 ? true : false;
		objOtherColorMark.SetActive(isOtherColor);

		SetCallBack(_buttonCallBack);

		// ロックの表示・非表示
		lockObjBack.gameObject.SetActive(!_unlock);

		//VIPの場合はロックの色を金色に変更する
		if (GameDataParams.BALL_UNLOCK_DESC.ContainsKey(bowAndArrowNo))
		{
			lockObj.TextureName = lockObj.TextureName.Replace("0", "1");
		}
	}

	/// <summary>
	/// The click handler is added once and reads the fields when clicked, so it reports the values
	/// and callback from the latest SetData.
	/// </summary>
	private void SetCallBack(ButtonCallBack _buttonCallBack)
	{
		buttonCallBack = _buttonCallBack;
		// SetData can run many times on the same button, and the flag stops the frame from gaining
		// one more click handler per call.
		if (!isClickEventAdded)
		{
			isClickEventAdded = true;
			frame.AddClickEvent(() =>
			{
				// コールバックを呼び出す
				buttonCallBack(buttonNo,bowAndArrowNo);
			});
		}
	}

	public void SetUnlockData(bool _unlock, int _unlock_other_color_num)
	{
		isOtherColor = _unlock_other_color_num >= 1 ? true : false;
		objOtherColorMark.SetActive(isOtherColor);

		// ロックの表示・非表示
		lockObjBack.gameObject.SetActive(!_unlock);
	}

	void LateUpdate()
	{

		// 弓矢を描画
		if (bowMesh != null && stringMesh != null && arrowMesh != null && bowAndArrowMaterial != null)
		{
			// Offset, rotation and scale come from the ball data for bowAndArrowNo, so the drawn
			// pose follows whichever bow was last set.
			Vector3 _pos = this.transform.position + GameDataParams.GetBallData(bowAndArrowNo).buttonOffset;
			Quaternion _rot = Quaternion.Euler(GameDataParams.GetBallData(bowAndArrowNo).eulerAngles);
			Vector3 _scale = GameDataParams.GetBallData(bowAndArrowNo).buttonSize;

			// 弓の描画
			Graphics.DrawMesh(bowMesh, Matrix4x4.TRS(_pos, _rot, _scale), bowAndArrowMaterial,0);
			// 弦の描画
			Graphics.DrawMesh(stringMesh, Matrix4x4.TRS(_pos + _rot * GameDataParams.GetBallData(bowAndArrowNo).stringOffset * _scale.x, _rot, _scale), bowAndArrowMaterial, 0);
			// 矢の描画
			Graphics.DrawMesh(arrowMesh, Matrix4x4.TRS(_pos + _rot * GameDataParams.GetBallData(bowAndArrowNo).arrowOffset * _scale.x, _rot, _scale), bowAndArrowMaterial, 0);
		}


	}

	/// <summary>
	/// アンロック
	/// </summary>
	public void Unlock()
	{
		lockObjBack.gameObject.SetActive(false);
	}

	public bool IsUnlock()
	{
		// A bow counts as unlocked when the lock background is inactive, and there is no separate
		// flag.
		return !lockObjBack.gameObject.activeSelf;
	}

	/// <summary>
	/// 色違いが解禁されているかどうか
	/// </summary>
	public bool IsUnlockOtherColor()
	{
		return isOtherColor;
	}
	/// <summary>
	/// フレームのボタンを返す
	/// </summary>
	/// <returns></returns>
	public tk2dButtonController Button()
	{
		return frame;
	}
}
