/*
 * Swaps the racket's material by colour index, and an index past the array's end falls back to the
 * first material.
 */
using UnityEngine;

public class RacketScript : MonoBehaviour {

	[SerializeField]
	private Material[] colorMaterial;



	/// <summary>
	/// 色を変更
	/// </summary>
	/// <param name="_color"></param>
	public void ChangeColor(int _color)
	{
		if (_color > colorMaterial.Length-1) _color = 0;
		GetComponent<MeshRenderer>().material = colorMaterial[_color];
	}
}
