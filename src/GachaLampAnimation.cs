/*
 * Drives a set of lamps, pairing each lampEffect particle system with the renderer at the same
 * index in lampList. From Start, a looping coroutine darkens lamps in a chasing pattern using the
 * neutral and off colors. StartHitAnimation stops that loop and runs a short flash in one
 * colorList color. The coroutines are kept as IEnumerator fields so they can be stopped by
 * reference.
 */
using UnityEngine;
using System.Collections;

public class GachaLampAnimation : MonoBehaviour {

	//変数
	[SerializeField,Header("ランプリスト")]
	private MeshRenderer[]	lampList		= null;
	[SerializeField,Header("ランプエフェクト")]
	private ParticleSystem[]	lampEffect		= null;
	[SerializeField,Header("標準色")]
	private Color				neutralColor	= new Color();
	[SerializeField,Header("消灯色")]
	private Color				offColor		= new Color();

	[SerializeField,Header("色リスト")]
	private Color[]				colorList		= new Color[3];

	/// <summary>
	/// Selects which lamp pair is dark during the neutral chase; it cycles 0, 1, 2.
	/// </summary>
	private int		lampNo;

	private	ANIMATION_TYPE		animationType		= ANIMATION_TYPE.NEUTRAL;

	private	IEnumerator			neutralAnimation	= null;
	private IEnumerator			hitAnimation		= null;

	private enum	ANIMATION_TYPE
	{
		NEUTRAL,
		HIT,
	}

	/// <summary> Use this for initialization </summary>
	void Start () 
	{
		//ニュートラルアニメーションスタート
		StartNeutralAnimation();
	}

	/// <summary>
	/// ニュートラルアニメション
	/// </summary>
	private void		StartNeutralAnimation()
	{
		lampNo					= 0;
		neutralAnimation		= _NeutralAnimation();
		StartCoroutine( neutralAnimation );
	}

	private IEnumerator	_NeutralAnimation()
	{
		while( true )
		{
			for( int i=0; i<lampEffect.Length; i++ )
			{
				// The dark lamps are lampNo and lampNo+3: with six lamps, step 0 darkens 0 and 3,
				// step 1 darkens 1 and 4, and step 2 darkens 2 and 5, every 0.35s. lampList is
				// indexed by the lampEffect loop, so it needs as many entries.
				if( (lampNo == i) 
					|| (lampNo+3 == i) )
				{
					// Clear after Stop removes particles already emitted, so a dark lamp shows
					// none.
					lampEffect[i].Stop();
					lampEffect[i].Clear();

					lampList[i].GetComponent<Renderer>().material.color		= offColor;
				}
				else
				{
					lampEffect[i].Play();

					lampList[i].GetComponent<Renderer>().material.color		= neutralColor;
				}
			}

			lampNo++;
			if( lampNo >= 3 )
			{
				lampNo				= 0;
			}

			yield return new WaitForSeconds(0.35f);
		}

	}

	/// <summary> 当たりアニメーションスタート </summary>
	public void StartHitAnimation( int _no )
	{
		// The chase is stopped through the stored enumerator and is not restarted here, so the
		// lamps stay as the flash leaves them.
		StopCoroutine( neutralAnimation );
		neutralAnimation		= null;

		hitAnimation = _HitAnimation( _no );
		StartCoroutine( hitAnimation );
	}

	/// <summary>
	/// Flash sequence: on in colorList[_no] plus ColorPalet.gray, then off, on, off, on, 0.1s
	/// apart, ending lit. _no must be a valid colorList index (the default array has 3 entries).
	/// </summary>
	private IEnumerator _HitAnimation( int _no )
	{
		for( int i=0; i<lampEffect.Length; i++ )
		{
			lampEffect[i].Clear();

			ParticleSystem.MainModule		data = lampEffect[i].main;
			// The start color is set through MainModule after Clear, so the following Play emits
			// only in the new color.
			data.startColor			= colorList[_no];

			lampEffect[i].Play();
		}

		for( int i=0; i<lampList.Length; i++ )
		{
			// Color addition is per channel, so adding gray brightens the chosen color for the
			// lamp material.
			lampList[i].GetComponent<Renderer>().material.color		= colorList[_no] + ColorPalet.gray;
		}

		yield return new WaitForSeconds(0.1f);

		for( int i=0; i<lampEffect.Length; i++ )
		{
			lampEffect[i].Stop();
			lampEffect[i].Clear();
		}

		for( int i=0; i<lampList.Length; i++ )
		{
			lampList[i].GetComponent<Renderer>().material.color		= offColor;
		}

		yield return new WaitForSeconds(0.1f);

		for( int i=0; i<lampEffect.Length; i++ )
		{
			lampEffect[i].Play();
		}

		for( int i=0; i<lampList.Length; i++ )
		{
			lampList[i].GetComponent<Renderer>().material.color		= colorList[_no] + ColorPalet.gray;
		}

		yield return new WaitForSeconds(0.1f);

		for( int i=0; i<lampEffect.Length; i++ )
		{
			lampEffect[i].Stop();
			lampEffect[i].Clear();
		}

		for( int i=0; i<lampList.Length; i++ )
		{
			lampList[i].GetComponent<Renderer>().material.color		= offColor;
		}

		yield return new WaitForSeconds(0.1f);

		for( int i=0; i<lampEffect.Length; i++ )
		{
			lampEffect[i].Play();
		}

		for( int i=0; i<lampList.Length; i++ )
		{
			lampList[i].GetComponent<Renderer>().material.color		= colorList[_no] + ColorPalet.gray;
		}


	}
}
