/*
 * Drives the matchmaking dialog. Update cycles trailing dots on two labels. Show opens either the
 * searching panel or the found panel, restarts the access animation and may show a native ad. Hide
 * closes both panels, the ad and the animation.
 */
using UnityEngine;

public class OnlineAccessDialog : MonoBehaviour
{
	[SerializeField]
	private GameObject dialog;
	[SerializeField]
	private GameObject frame;
	[SerializeField]
	private TextMesh text;
	[SerializeField]
	private TextMesh text2;
	[SerializeField]
	private AccessAnimation accessAnimation;
	[SerializeField]
	private GameObject findDialog;
	private int textAnimeNum;
	private float textAnimeInterval;

	private void Update()
	{
		// Every 0.3 s the counter steps 0, 1, 2, 3, 0, and each label gets that many dots.
		if (textAnimeInterval < 0.3f)
		{
			textAnimeInterval += Time.deltaTime;
			return;
		}
		textAnimeInterval = 0;
		if (textAnimeNum < 3)
		{
			textAnimeNum++;
		}
		else
		{
			textAnimeNum = 0;
		}
		if(textAnimeNum == 0)
		{
			text.text = "通信中";
			text2.text = "対戦相手を探しています";
		}
		if (textAnimeNum == 1)
		{
			text.text = "通信中.";
			text2.text = "対戦相手を探しています.";
		}
		if (textAnimeNum == 2)
		{
			text.text = "通信中..";
			text2.text = "対戦相手を探しています..";
		}
		if (textAnimeNum == 3)
		{
			text.text = "通信中...";
			text2.text = "対戦相手を探しています...";
		}
	}

	public void Show(bool find = false)
	{
		if (find)
		{
			dialog.SetActive(false);
			if (findDialog != null)
			{
				findDialog.SetActive(true);
			}
		}
		else
		{
			dialog.SetActive(true);
			if (findDialog != null)
			{
				findDialog.SetActive(false);
			}
		}
		// Init must come before StartAnimation, because both return early once the animation is
		// running.
		accessAnimation.Init();
		accessAnimation.StartAnimation();
		// ネイティブ広告を表示
		if (SingletonCustom<NiftyNetwork>.Instance.popNaiveAd && AdManager.Instance != null)
		{
			AdManager.Instance.ShowNativeAd(1, true);
		}
	}

	public bool IsShow()
	{
		// Only the main panel is checked, so this returns false while only the found panel is up.
		return dialog.activeSelf;
	}

	public void Hide()
	{
		if (AdManager.Instance != null)
		{
			AdManager.Instance.ShowNativeAd(1, false);
		}
		dialog.SetActive(false);
		if (findDialog != null)
		{
			findDialog.SetActive(false);
		}
		accessAnimation.EndAnimation();
	}
}
