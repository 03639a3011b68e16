/*
 * A Ball-tagged collider entering this trigger at normal time scale starts capsule slow motion.
 */
using UnityEngine;

public class GachaSlowMotion : MonoBehaviour {

	[SerializeField]
	private GachaCapsuleList capsuleList;


	private void OnTriggerEnter( Collider collider )
	{
		if( collider.tag == "Ball" && 1.0f == Time.timeScale )
		{
			capsuleList.SlowMotion();
		}
	}
}
