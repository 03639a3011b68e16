/*
 * Plays a one-shot start banner, then removes itself. Start registers the texts and the ball with
 * iTween and runs _Animation. First the texts fade in and drop from local Y 170. After WAIT_TIME
 * the ball fades in and slides linearly to its mirrored local Y while shrinking to half scale; at
 * the same time star particles and the start voice play. Halfway through the ball's move, the ball
 * and the texts fade out, the texts shrink and the first text rises, and 3 seconds later the
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class StartEffect : MonoBehaviour {

	[SerializeField]
	[Header("テキスト")]
	private GameObject[] text;

	[SerializeField]
	[Header("ボール")]
	private GameObject ball;

	[SerializeField]
	[Header("星エフェクト")]
	private ParticleSystem starEffect;

	[SerializeField]
	[Header("出現時間")]
	private float APPEAR_TIME = 0.2f;

	[SerializeField]
	[Header("待機時間")]
	private float WAIT_TIME = 0.5f;

	[SerializeField]
	[Header("フェードアウト時間")]
	private float FADE_OUT = 0.5f;

	[SerializeField]
	[Header("ボール移動時間")]
	private float BALL_MOVE_TIME = 0.5f;

	[SerializeField]
	[Header("ボールフェード時間")]
	private float BALL_FADE_TIME = 0.15f;


	// Use this for initialization
	public void Start () {

		for(int i = 0; i < text.Length; i++){
			iTween.Init (text[i]);
		}
		iTween.Init (ball);

		StartCoroutine (_Animation ());

	}


	private IEnumerator _Animation() {

		yield return new WaitForSeconds (0.1f);

		for(int i = 0; i < text.Length; i++){
			iTween.ColorTo (text[i], iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1), iTween.PARAM_LIST.TIME, APPEAR_TIME));
			// Unlike the fade, this drop takes half of APPEAR_TIME (0.1s by default), and all
			// texts move at once with no per-index delay.
			iTween.MoveFrom (text[i], iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, 170f, iTween.PARAM_LIST.TIME, APPEAR_TIME * 0.5f));
		}

		yield return new WaitForSeconds (WAIT_TIME);

		iTween.ColorTo (ball, iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1), iTween.PARAM_LIST.TIME, BALL_FADE_TIME));
		// The target is the ball's current local Y negated, so a ball at -200 moves to 200,
		// through the parent's origin.
		iTween.MoveTo (ball, iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, ball.transform.localPosition.y * -1, iTween.PARAM_LIST.TIME, BALL_MOVE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear ));
		// Half scale is taken from the ball's scale at this moment: a scale of 2 ends at 1.
		iTween.ScaleTo (ball, iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, ball.transform.localScale.x * 0.5f, iTween.PARAM_LIST.Y, ball.transform.localScale.y * 0.5f, iTween.PARAM_LIST.TIME, BALL_MOVE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear ));

		starEffect.Play ();

		SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.START);

		// With the defaults this waits 0.25s, so the fade-out begins while the ball is still
		// moving.
		yield return new WaitForSeconds (BALL_MOVE_TIME * 0.5f);

		iTween.ColorTo (ball, iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, BALL_FADE_TIME));

		for(int i = 0; i < text.Length; i++){
			iTween.ColorTo (text[i], iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, FADE_OUT));
			// Scale 0.5 is an absolute target, not a fraction of each text's current scale.
			iTween.ScaleTo (text[i], iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.X, 0.5f, iTween.PARAM_LIST.Y, 0.5f, iTween.PARAM_LIST.Z, 0.5f, iTween.PARAM_LIST.TIME, FADE_OUT));
		}
		// Only the first text rises, and text must hold at least one element here.
		iTween.MoveTo (text[0], iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, 270f, iTween.PARAM_LIST.TIME, FADE_OUT));


		// The fixed 3s wait is well beyond the default fade lengths, so all tweens end before the
		// object is destroyed.
		yield return new WaitForSeconds (3.0f);

		GameObject.Destroy(gameObject);

	}

}
