using UnityEngine;

/// <summary>
/// Small flags and strings of the player, kept in PlayerPrefs
/// </summary>
public class DatabaseManager : MonoBehaviour
{
	public enum IntBoolID
	{
		IS_ADS_ON,
		HAS_RECEIVED_DAILY,
		HAS_DONE_CLOSET_TUTORIAL,
		HAS_DONE_INTERACTION_TUTORIAL,
		WILL_HIDE_POPUP
	}

	public enum StringID
	{
		/// Last play date, DateTime.ToString() in the current culture.
		DATE_TIME,
		/// Redeemed friend codes, 8 characters each.
		FRIEND_CODES
	}

	private static DatabaseManager m_instance = null;
	public static DatabaseManager Instance
	{
		get { return m_instance; }
	}

	void Awake()
	{
		m_instance = this;
		GameParam.IsAdsOn = GetIntegerValue( IntBoolID.IS_ADS_ON ) != 0;
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}

	/// 1 for true, 0 for false. Ads are on until turned off.
	public int GetIntegerValue( IntBoolID id )
	{
		return PlayerPrefs.GetInt( id.ToString(), id == IntBoolID.IS_ADS_ON ? 1 : 0 );
	}

	public void SetIntegerValue( IntBoolID id, bool value )
	{
		PlayerPrefs.SetInt( id.ToString(), value ? 1 : 0 );
		PlayerPrefs.Save();
	}

	/// "" when never set.
	public string GetStringValue( StringID id )
	{
		return PlayerPrefs.GetString( id.ToString(), string.Empty );
	}

	public void SetStringValue( StringID id, string value )
	{
		PlayerPrefs.SetString( id.ToString(), value );
		PlayerPrefs.Save();
	}

	/// Coins given by tapping a character ("heart coins").
	public int GetCharCoin( int charIndex )
	{
		return PlayerPrefs.GetInt( "CHAR_COIN_" + charIndex, 0 );
	}

	public void SetCharCoin( int charIndex, int value )
	{
		PlayerPrefs.SetInt( "CHAR_COIN_" + charIndex, value );
		PlayerPrefs.Save();
	}

	/// Unlocks the character's birthday CG.
	public void SetCanSeeBdayCG( int charIndex, bool value )
	{
		PlayerPrefs.SetInt( "BDAY_CG_" + charIndex, value ? 1 : 0 );
		PlayerPrefs.Save();
	}
}
