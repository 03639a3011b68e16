/*
 * Places up to three graffiti sprites in one of seven preset layouts chosen at random. SETTING
 * holds a sprite number, a local position and a yaw for each of three slots, and SettingTable
 * lists the layouts; a sprite number below zero marks a slot unused. SetGrafifiti reads one row
 * and applies slot k to graffitiList[k], so the serialized list needs at least three sprites.
 */
using UnityEngine;

public class GachaGraffiti : MonoBehaviour {

	[SerializeField]
	private tk2dSprite[] graffitiList	= null;

	/// <summary>
	/// The fields ending in _0, _1 and _2 each form one slot and go to graffitiList[0], [1] and
	/// [2].
	/// </summary>
	public struct SETTING
	{
		public int index_0;
		public Vector3 vec_0;
		public float rotate_0;

		public int index_1;
		public Vector3 vec_1;
		public float rotate_1;

		public int index_2;
		public Vector3 vec_2;
		public float rotate_2;

		public SETTING( int index_0, Vector3 vec_0, float rotate_0, int index_1, Vector3 vec_1, float rotate_1,  int index_2, Vector3 vec_2, float rotate_2 )
		{
			this.index_0 = index_0;
			this.vec_0 = vec_0;
			this.rotate_0 = rotate_0;

			this.index_1 = index_1;
			this.vec_1 = vec_1;
			this.rotate_1 = rotate_1;

			this.index_2 = index_2;
			this.vec_2 = vec_2;
			this.rotate_2 = rotate_2;
		}
	}

	/// <summary>
	/// 設定 -1 で使用なし
	/// </summary>
	public static SETTING[] SettingTable	=
	{
		new SETTING( 0, new Vector3(-2.2f, 0, 1.0f), 0f, 
						11, new Vector3(1.4f, 0f, 0f), 140f,
						4, new Vector3(-1.3f, 0f, -1.1f), 63f ),
		new SETTING( 9, new Vector3(-1.62f, 0, 0f), -30f, 
						12, new Vector3(2.2f, 0f, 1.4f), 140f,
						-1, new Vector3(0, 0, 0), 0f ),
		new SETTING( 1, new Vector3(-2.3f, 0, 1.2f), 25f, 
						3, new Vector3(-0.2f, 0f, -1f), 140f,
						6, new Vector3(2.5f, 0f, 1.12f), 60f ),
		new SETTING( 8, new Vector3(2f, 0, -0.5f), 0f, 
						13, new Vector3(-1.4f, 0f, 0.8f), 0f,
						-1, new Vector3(0, 0, 0), 0f ),
		new SETTING( 10, new Vector3(2f, 0, -1.2f), -60f, 
						7, new Vector3(0.2f, 0f, 0.8f), 0f,
						-1, new Vector3(0, 0, 0), 0f ),
		new SETTING( 5, new Vector3(-1.5f, 0, -0.6f), 55f, 
						2, new Vector3(1.9f, 0f, 0.8f), 0f,
						-1, new Vector3(0, 0, 0), 0f ),
		new SETTING( 11, new Vector3(-1.5f, 0, 1f), 55f, 
						6, new Vector3(1.9f, 0f, 1.4f), 0f,
						3, new Vector3(-0.8f, 0f, -1.3f), -25f ),
	};

	// Use this for initialization
	void Start () {
	
	}

	public void SetGrafifiti()
	{
		// Integer Random.Range excludes its upper bound, so any row from 0 to
		// SettingTable.Length-1 can be picked; row 1, for example, fills two slots and hides the
		// third.
		int ramdom = Random.Range( 0, SettingTable.Length );

		if( SettingTable[ ramdom ].index_0 < 0 )
		{
			// An unused slot is not disabled but moved to local y -100, out of the layout, and its
			// earlier sprite and angle are kept.
			graffitiList[0].transform.localPosition = new Vector3( 0, -100, 0 );
		}
		else
		{
			graffitiList[0].transform.localPosition = SettingTable[ ramdom ].vec_0;
			// The position is local but the angles are world: x is fixed at 90 and y takes the
			// table's rotate value.
			graffitiList[0].transform.eulerAngles = new Vector3( 90, SettingTable[ ramdom ].rotate_0, 0 );
			// The sprite name is "graffiti_" plus the number, so 11 gives "graffiti_11"; that name
			// must exist in the sprite's collection.
			graffitiList[0].SetSprite( "graffiti_" + SettingTable[ ramdom ].index_0 );
		}


		if( SettingTable[ ramdom ].index_1 < 0 )
		{
			graffitiList[1].transform.localPosition = new Vector3( 0, -100, 0 );
		}
		else
		{
			graffitiList[1].transform.localPosition = SettingTable[ ramdom ].vec_1;
			graffitiList[1].transform.eulerAngles = new Vector3( 90, SettingTable[ ramdom ].rotate_1, 0 );
			graffitiList[1].SetSprite( "graffiti_" + SettingTable[ ramdom ].index_1 );
		}

		if( SettingTable[ ramdom ].index_2 < 0 )
		{
			graffitiList[2].transform.localPosition = new Vector3( 0, -100, 0 );
		}
		else
		{
			graffitiList[2].transform.localPosition = SettingTable[ ramdom ].vec_2;
			graffitiList[2].transform.eulerAngles = new Vector3( 90, SettingTable[ ramdom ].rotate_2, 0 );
			graffitiList[2].SetSprite( "graffiti_" + SettingTable[ ramdom ].index_2 );
		}
	}
}
