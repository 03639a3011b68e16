/*
 * Plays a contact sound chosen by objType when this object collides, gated by two timers that
 * Update counts down. A 0.5 s start delay mutes every hit right after spawn, and a 0.1 s cooldown
 * allows one sound per interval.
 */
using UnityEngine;

public class ObjContactSound : MonoBehaviour {
	public enum ObjType
	{
		ERASER,
		PLASTIC,
		PENCIL,
		GLASS,
		LIGHT,
		HEAVY,
		NORMAL,
	};

	[SerializeField, Header("オブジェクトタイプ")]
	private ObjType objType = ObjType.ERASER;

	float soundPlayInterval = 0f;
	float SOUND_PLAY_INTERVAL = 0.1f;
	float startSoundPlayInterval = 0.5f;


	void Update () {
		if(soundPlayInterval > 0f){
			soundPlayInterval -= Time.deltaTime;
		}
		if(startSoundPlayInterval > 0f){
			startSoundPlayInterval -= Time.deltaTime;
		}
	}

	void OnCollisionEnter(Collision _col){
		// For example, hits at 0.6 s and 0.65 s after start give one sound, since the second falls
		// inside the 0.1 s cooldown.
		if(startSoundPlayInterval <= 0f){
			if(soundPlayInterval <= 0f){
				PlaySound(_col.gameObject);
				soundPlayInterval = SOUND_PLAY_INTERVAL;
			}
		}
	}


	/// <summary>
	/// The sound depends on objType alone; the other object passed in does not change it.
	/// </summary>
	void PlaySound(GameObject _cal){
		//音を出す
		switch(objType){
			case ObjType.PENCIL:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_PENCIL);
				break;
			case ObjType.ERASER:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_ERASER);
				break;
			case ObjType.GLASS:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_GLASS);
				break;
			case ObjType.PLASTIC:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_PLASTIC);

				break;
			case ObjType.LIGHT:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_LIGHT);

				break;
			case ObjType.NORMAL:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_NORMAL);

				break;
			case ObjType.HEAVY:
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_OBJ_CONTACT_HEAVY);
				break;
		}
	}
	/*-----------------------------------------------------------------*/

}
