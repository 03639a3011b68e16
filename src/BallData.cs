/*
 * Component whose Start and Update both do nothing, so it adds no behaviour.
 */
using UnityEngine;

public class BallData : MonoBehaviour
{
    void Start () {
		
	}
	
	void Update () {
		
	}
}
