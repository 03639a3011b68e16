/*
 * Shows a pop-up error dialog and, when it is closed, returns to the title screen for TITLE or
 * DISCONNECT; NONE just closes.
 */
using UnityEngine;

public class OnlineAccessFailedDialog : MonoBehaviour
{
	public enum FAILED_TYPE
	{
		NONE,
		TITLE,
		DISCONNECT,
	}

	[SerializeField]
	private Scene_Online sceneOnline;
	public FAILED_TYPE FailedType = FAILED_TYPE.NONE;
	[SerializeField]
	private GameObject dialog;
	[SerializeField]
	private GameObject frame;
	[SerializeField]
	private TextMesh btText;

	private void Start()
	{
	}

	public void Show(FAILED_TYPE type)
	{
		FailedType = type;
		dialog.SetActive(true);
		frame.transform.localScale = new Vector3(0, 0, frame.transform.localScale.z);
		iTween.ScaleTo(frame, iTween.Hash(
			"x", 1,
			"y", 1,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad));
		if(FailedType == FAILED_TYPE.DISCONNECT)
		{
			// After the 0.2 s pop-in, setting timeScale to 0 pauses the game behind a disconnect
			// dialog.
			Invoke("ShowInvoke", 0.2f);
		}
	}

	public void ShowInvoke()
	{
		Time.timeScale = 0;
	}

	public void ClickHide()
	{
		// timeScale is restored first, since Invoke runs on scaled time and HideInvoke would never
		// fire while paused.
		Time.timeScale = 1;
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		Hide();
	}

	public void Hide()
	{
		iTween.ScaleTo(frame, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.2f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutQuad));
		// The 0.3 s delay lets the 0.2 s shrink finish before the dialog is deactivated.
		Invoke("HideInvoke", 0.3f);
	}

	public void HideInvoke()
	{
		dialog.SetActive(false);
		if (FailedType == FAILED_TYPE.TITLE || FailedType == FAILED_TYPE.DISCONNECT)
		{
			sceneOnline.ToTitle();
		}
	}
}
