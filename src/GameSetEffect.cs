/*
 * Plays a one-shot end-of-game banner and then removes itself. Start registers each text object
 * with iTween and launches the _Animation coroutine. The coroutine then runs every step in order,
 * using timed waits: the texts fade to opaque white while dropping into place, a sound plays, the
 * texts fade out and the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class GameSetEffect : MonoBehaviour {

	[SerializeField]
	[Header("テキスト")]
	private GameObject[] text;

	[SerializeField]
	[Header("移動距離")]
	private float MOVE_DISTANCE = 170f;

	[SerializeField]
	[Header("出現時間")]
	private float APPEAR_TIME = 0.75f;

	[SerializeField]
	[Header("出現インターバル時間")]
	private float APPEAR_INTERVAL = 0.1f;

	[SerializeField]
	[Header("待機時間")]
	private float WAIT_TIME = 0.5f;

	[SerializeField]
	[Header("フェードアウト時間")]
	private float FADE_OUT = 0.2f;


	// Use this for initialization
	public void Start () {

		for(int i = 0; i < text.Length; i++){
			iTween.Init (text[i]);
		}

		StartCoroutine (_Animation ());

	}


	private IEnumerator _Animation() {

		// A short pause before the first tween.
		yield return new WaitForSeconds (0.1f);


		for(int i = 0; i < text.Length; i++){
			iTween.ColorTo (text[i], iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 1), iTween.PARAM_LIST.TIME, APPEAR_TIME));
			// MoveFrom starts each text MOVE_DISTANCE above its local rest Y and brings it back
			// down. The moves are staggered by index, so with the defaults text 2 starts after
			// 0.2s and lands in 0.375s.
			iTween.MoveFrom (text[i], iTween.Hash ( iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.Y, MOVE_DISTANCE, iTween.PARAM_LIST.TIME, APPEAR_TIME * 0.5f, iTween.PARAM_LIST.DELAY, APPEAR_INTERVAL * i));
		}


		// When the battle-stage flag is set, a sound effect plays only if the voice flag is on.
		// Otherwise the game-set voice always plays.
		if(GameSaveData.IsStageOpenBattleFlag())	{
			if(SingletonCustom<AudioManager>.Instance.IsVoiceFlg()){
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TEST_END_1);
			}
		}else{
			SingletonCustom<AudioManager>.Instance.VoicePlay(AudioManager.VOICE_GIRL_INDEX.GAME_SET);
		}

        // With the defaults, this holds for 0.75 + 0.1 + 0.5 = 1.35s after the fade-in starts.
        yield return new WaitForSeconds (APPEAR_TIME + APPEAR_INTERVAL + WAIT_TIME);


		for(int i = 0; i < text.Length; i++){
			iTween.ColorTo (text[i], iTween.Hash ( iTween.PARAM_LIST.COLOR, new Color(1, 1, 1, 0), iTween.PARAM_LIST.TIME, FADE_OUT));
		}
		// Waiting 0.5s past the fade gives it time to finish before Destroy removes the texts as
		// well.
		yield return new WaitForSeconds (FADE_OUT + 0.5f);

		GameObject.Destroy(gameObject);

	}

}
