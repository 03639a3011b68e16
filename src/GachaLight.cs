using UnityEngine;

/// <summary>
/// Picks one of four lights from the hour once, in Start. The Check methods report which one was
/// chosen.
/// </summary>
public class GachaLight : MonoBehaviour {

	//ライト

	public bool				debugFlg	= false;

	public int				debugHour	= 0;

	public GameObject morningLight, noonLight, eveningLight, nightLight;

	private bool morningFlg, noonFlg, eveningFlg, nightFlg;

	// Use this for initialization
	void Start () {
	
		// System.DateTime.Now.Hour is the device's local hour, a whole number from 0 to 23.
		float hour = (float)System.DateTime.Now.Hour;//現在の時間

		// When the flag is set, debugHour replaces the clock so any time of day can be tested.
		if( debugFlg )
		{
			hour			= (float)debugHour;
		}

		// 「朝」 5:00 - 10:59
		if( hour >= 5 && hour < 11 )
		{
			morningLight.SetActive( true );
			noonLight.SetActive( false );
			eveningLight.SetActive( false );
			nightLight.SetActive( false );

			// Exactly one flag becomes true, and it never changes afterwards. Before Start runs,
			// every Check method returns false.
			morningFlg		= true;

		}
		// 「昼」 11:00 - 15:59
		else if( hour >= 11 && hour < 16 )
		{
			morningLight.SetActive( false );
			noonLight.SetActive( true );
			eveningLight.SetActive( false );

			noonFlg			= true;


			nightLight.SetActive( false );
		}

		// 「夕」 16:00 - 18:59
		else if( hour >= 16 && hour < 19 )
		{
			morningLight.SetActive( false );
			noonLight.SetActive( false );
			eveningLight.SetActive( true );
			nightLight.SetActive( false );

			eveningFlg		= true;
		}
		// 「夜」 19:00 - 4:59
		else
		{
			morningLight.SetActive( false );
			noonLight.SetActive( false );
			eveningLight.SetActive( false );
			nightLight.SetActive( true );

			nightFlg        = true;	
		}
	}

	/// <summary>
	/// 朝ライト
	/// </summary>
	/// <returns> The morning. </returns>
	public bool CheckMorning()
	{
		return morningFlg;
	}

	/// <summary>
	/// 昼ライト
	/// </summary>
	/// <returns> The noon. </returns>
	public bool CheckNoon()
	{
		return noonFlg;
	}

	/// <summary>
	/// 夕ライト
	/// </summary>
	/// <returns> The evening. </returns>
	public bool CheckEvening()
	{
		return eveningFlg;
	}

	/// <summary>
	/// 夜ライト
	/// </summary>
	/// <returns> The night. </returns>
	public bool CheckNight()
	{
		return nightFlg;
	}
}
