/*
 * Loads the Scene_Main scene as soon as this object awakes.
 */
using UnityEngine;

/// <summary>
/// シーン：ロード
/// </summary>
public class Scene_Loading : MonoBehaviour {

	void Awake(){
		Application.LoadLevel ("Scene_Main");
	}
}
