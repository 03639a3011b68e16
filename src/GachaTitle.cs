/*
 * Drives the gacha title layer: its buttons start a single or five-pull game when the saved points
 * cover the cost and otherwise show the no-points notice, and the return button loads the title
 * scene. Show and Hide run coroutines that tween the title and buttons in and out. Every click
 * handler ignores input while the gacha scene is not active.
 */
using System.Collections;
using UnityEngine;

public class GachaTitle : MonoBehaviour
{
	[SerializeField]
	private Scene_Gacha sceneGacha;

	[SerializeField]
	private GameObject active;
	
	[SerializeField]
	private GameObject title;

	[SerializeField]
	[Header("説明ダイアログ")]
	private SimpleDialogBase descDialog;	

	[SerializeField]
	[Header("フェード用画像")]
	private tk2dSprite backFade;

	[SerializeField]
	private GameObject titleBt;
	[SerializeField]
	private GameObject playBt;
	[SerializeField]
	private GameObject fivePlayBt;

	public void ClickStart()
	{
		if( sceneGacha.IsActive() == false)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		// A cost equal to the held points is enough; e.g. 100 held with PLAY_POINT 100 plays and
		// leaves 0. Points are deducted after ToGame is called.
		if (sceneGacha.PLAY_POINT <= GameSaveData.GetHavePoint())
		{
			sceneGacha.ToGame(true);
			GameSaveData.ReduceHavePoint(sceneGacha.PLAY_POINT, true);
		}
		else
		{
			sceneGacha.menu.PlayPointNone();
		}
	}

	public void ClickStartFivePlay()
	{
		if( sceneGacha.IsActive() == false)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		if (sceneGacha.FIVE_PLAY_POINT <= GameSaveData.GetHavePoint())
		{
			// false selects the five-pull game, while ClickStart passes true for the single one.
			sceneGacha.ToGame(false);
			GameSaveData.ReduceHavePoint(sceneGacha.FIVE_PLAY_POINT, true);
		}
		else
		{
			sceneGacha.menu.PlayPointNone();
		}
	}

	public void ClickReturn()
	{
		if( sceneGacha.IsActive() == false)
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );

		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false, 0 );
	}

	public void Show()
	{
		StartCoroutine(_Show());
	}
	private IEnumerator _Show()
	{
		// If the layer is already shown, this only waits one frame and the reset still runs.
		if( active.activeSelf )yield return null;

		// Parks the title above its resting point and the buttons at zero scale so the entry
		// tweens start from there.
		title.transform.SetLocalPositionY(800);
		titleBt.transform.SetLocalScale(0,0,1);
		playBt.transform.SetLocalScale(0,0,1);
		fivePlayBt.transform.SetLocalScale(0,0,1);
		active.SetActive(true);
		
		backFade.color = new Color(1, 1, 1, 0.6f);
		// Stops the previous bobbing loop so it does not fight the new drop.
		iTween.Stop(title, "move");		

		yield return new WaitForSeconds(0.3f);
		descDialog.Open(false);
		iTween.ScaleTo(titleBt,iTween.Hash("x",1.0f,"y",1.0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo(playBt,iTween.Hash("x",1.0f,"y",1.0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo(fivePlayBt,iTween.Hash("x",1.0f,"y",1.0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(title, iTween.Hash("y", 582f, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.8f);

		// After the drop to 582, the title bobs between 582 and 572 until _Hide stops it.
		iTween.MoveTo(title, iTween.Hash("y", 572f, "time", 1.3f, "islocal", true, "loopType", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
	}
		
	public void Close()
	{
		active.SetActive(false);
	}

	public void Hide()
	{
		StartCoroutine(_Hide());
	}
	private IEnumerator _Hide()
	{
		iTween.Stop(title, "move");

		descDialog.Close();
		iTween.ColorTo(backFade.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0.0f), "time",0.6f, "easetype", iTween.EaseType.easeOutQuart));

		iTween.MoveTo(title, iTween.Hash("y", 800f, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.linear));

		iTween.ScaleTo(titleBt,iTween.Hash("x",0f,"y",0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo(playBt,iTween.Hash("x",0f,"y",0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo(fivePlayBt,iTween.Hash("x",0f,"y",0f,"time",0.25f,"islocal",true,"easetype",iTween.EaseType.linear));

		// 0.8 s matches the longest tween, the title's rise, before the layer is switched off.
		yield return new WaitForSeconds(0.8f);

		active.SetActive(false);
	}
}
