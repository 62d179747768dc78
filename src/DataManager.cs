using UnityEngine;
using System;
using System.IO;
using System.Text.Json;
using PRIRORA.Security;

/// <summary>
/// Keeps the player's save: names, coins, gems, progress, the daily dates and the
/// per-character interaction data. Written to a file in Application.persistentDataPath.
/// </summary>
public class DataManager : MonoBehaviour
{
	public enum DataID
	{
		PlayerName,
		CafeName,
		Coins,
		Gems,
		HasDoneTutorial,
		HasUpgradedCafe,
		TwitUserID,
		TwitScreenName,
		TwitToken,
		TwitTokenSecret,
		/// Serialized state of the cafe (owned by the cafe).
		CafeState,
		/// Serialized state of the characters (owned by the characters).
		CharacterStates
	}

	private const int CHAR_COUNT = 28;
	private const int START_COINS = 1000;
	private const string SAVE_FILE = "savedata.json";
	private const string BACKUP_FILE = "savedata.bak";

	/// What the save file holds.
	private class SaveData
	{
		public string PlayerName = string.Empty;
		public string CafeName = string.Empty;
		public int Coins = START_COINS;
		public int Gems = 0;
		public bool HasDoneTutorial = false;
		public bool HasUpgradedCafe = false;
		public string TwitUserID = string.Empty;
		public string TwitScreenName = string.Empty;
		public string TwitToken = string.Empty;
		public string TwitTokenSecret = string.Empty;
		public string CafeState = string.Empty;
		public string CharacterStates = string.Empty;
		public string PlayerID = string.Empty;
		public int DaysPlaying = 0;
		public bool HasCompletedDailyRewards = false;
		public int[] SenpaiHeartSegments = new int[CHAR_COUNT];
		public int[] SenpaiLastVisitNum = new int[CHAR_COUNT];
		public bool[] SenpaiInteractionHeart = new bool[CHAR_COUNT];
		public bool[] SenpaiInteractionCafe = new bool[CHAR_COUNT];
		public string[] SenpaiInteractionTimeStamp = new string[CHAR_COUNT];
	}

	private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	private static DataManager m_instance = null;
	public static DataManager Instance
	{
		get { return m_instance; }
	}

	private SaveData m_data = new SaveData();
	private bool m_isSaveFileReplaced = false;

	/// The save file (GoogleDriveManager uploads and restores it).
	public string SaveFilePath
	{
		get { return Path.Combine( Application.persistentDataPath, SAVE_FILE ); }
	}

	private string _BackupFilePath
	{
		get { return Path.Combine( Application.persistentDataPath, BACKUP_FILE ); }
	}

	/// The 15-day gift has been given; the days played count again from then.
	public bool HasCompletedDailyRewards
	{
		get { return m_data.HasCompletedDailyRewards; }
	}

	void Awake()
	{
		m_instance = this;
		Load();
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}

	void OnApplicationPause( bool isPaused )
	{
		if( isPaused )
		{
			SaveToDevice();
		}
	}

	/// Reads the save file; a missing or broken file gives a new save.
	public void Load()
	{
		m_data = new SaveData();
		if( !File.Exists( SaveFilePath ) )
		{
			return;
		}
		try
		{
			SaveData loaded = JsonSerializer.Deserialize<SaveData>( File.ReadAllText( SaveFilePath ), s_jsonOptions );
			if( loaded != null )
			{
				m_data = loaded;
			}
		}
		catch( Exception e )
		{
			Debug.LogError( "Save file unreadable: " + e.Message );
		}
	}

	/// Run just before each save is written (the cafe puts its state in with Save).
	public static Action OnSaving;

	/// Writes the save file, keeping the previous one as the backup.
	public void SaveToDevice()
	{
		if( m_isSaveFileReplaced )
		{
			return;
		}
		if( OnSaving != null )
		{
			OnSaving();
		}
		Directory.CreateDirectory( Application.persistentDataPath );
		if( File.Exists( SaveFilePath ) )
		{
			File.Copy( SaveFilePath, _BackupFilePath, true );
		}
		File.WriteAllText( SaveFilePath, JsonSerializer.Serialize( m_data, s_jsonOptions ) );
	}

	/// Puts a restored save (GoogleDriveManager) in place of the file; nothing is saved over it
	/// until the game restarts and reads it.
	public void ReplaceSaveFile( byte[] data )
	{
		Directory.CreateDirectory( Application.persistentDataPath );
		File.WriteAllBytes( SaveFilePath, data );
		m_isSaveFileReplaced = true;
	}

	/// Puts the backup copy back in place of the save and reads it.
	public void LoadSaveDataBackup()
	{
		if( !File.Exists( _BackupFilePath ) )
		{
			return;
		}
		File.Copy( _BackupFilePath, SaveFilePath, true );
		Load();
	}

	/// Coins and Gems come as SecureInt, the names and states as strings ("" when unset).
	public object Get( DataID id, params object[] args )
	{
		switch( id )
		{
		case DataID.PlayerName: return m_data.PlayerName ?? string.Empty;
		case DataID.CafeName: return m_data.CafeName ?? string.Empty;
		case DataID.Coins: return new SecureInt( m_data.Coins );
		case DataID.Gems: return new SecureInt( m_data.Gems );
		case DataID.HasDoneTutorial: return m_data.HasDoneTutorial;
		case DataID.HasUpgradedCafe: return m_data.HasUpgradedCafe;
		case DataID.TwitUserID: return m_data.TwitUserID ?? string.Empty;
		case DataID.TwitScreenName: return m_data.TwitScreenName ?? string.Empty;
		case DataID.TwitToken: return m_data.TwitToken ?? string.Empty;
		case DataID.TwitTokenSecret: return m_data.TwitTokenSecret ?? string.Empty;
		case DataID.CafeState: return m_data.CafeState ?? string.Empty;
		case DataID.CharacterStates: return m_data.CharacterStates ?? string.Empty;
		}
		return null;
	}

	public void Save( DataID id, object value )
	{
		switch( id )
		{
		case DataID.PlayerName: m_data.PlayerName = _ToString( value ); break;
		case DataID.CafeName: m_data.CafeName = _ToString( value ); break;
		case DataID.HasDoneTutorial: m_data.HasDoneTutorial = ( bool )value; break;
		case DataID.HasUpgradedCafe: m_data.HasUpgradedCafe = ( bool )value; break;
		case DataID.TwitUserID: m_data.TwitUserID = _ToString( value ); break;
		case DataID.TwitScreenName: m_data.TwitScreenName = _ToString( value ); break;
		case DataID.TwitToken: m_data.TwitToken = _ToString( value ); break;
		case DataID.TwitTokenSecret: m_data.TwitTokenSecret = _ToString( value ); break;
		case DataID.CafeState: m_data.CafeState = _ToString( value ); break;
		case DataID.CharacterStates: m_data.CharacterStates = _ToString( value ); break;
		}
	}

	public void IncreaseCoins( int amount )
	{
		m_data.Coins = Mathf.Clamp( m_data.Coins + amount, 0, GameParam.MAX_COINS );
	}

	public void DecreaseCoins( int amount )
	{
		m_data.Coins = Mathf.Clamp( m_data.Coins - amount, 0, GameParam.MAX_COINS );
	}

	public void IncreaseGems( int amount )
	{
		m_data.Gems = Mathf.Clamp( m_data.Gems + amount, 0, GameParam.MAX_GEMS );
	}

	public void DecreaseGems( int amount )
	{
		m_data.Gems = Mathf.Clamp( m_data.Gems - amount, 0, GameParam.MAX_GEMS );
	}

	// ---- Player ID ----

	/// "" until one is made.
	public string GetPlayerID()
	{
		return m_data.PlayerID ?? string.Empty;
	}

	/// Makes the player ID from this device and keeps it.
	public string CreateNewPlayerID()
	{
		m_data.PlayerID = ReferralScene.GetLengthFiveIdentifier( SystemInfo.deviceUniqueIdentifier );
		SaveToDevice();
		return m_data.PlayerID;
	}

	/// Id of the promo matching the code, or -1. The codes are the studio's keys; none ship, so
	/// no code matches.
	public int ReedemCode( string code )
	{
		return -1;
	}

	// ---- Dates ----

	/// The last play date recorded (DatabaseManager DATE_TIME); now when none is.
	public DateTime GetRecordedTime()
	{
		DateTime recorded;
		if( DatabaseManager.Instance != null
			&& DateTime.TryParse( DatabaseManager.Instance.GetStringValue( DatabaseManager.StringID.DATE_TIME ), out recorded ) )
		{
			return recorded;
		}
		return DateTime.Now;
	}

	/// The clock is earlier than the last play date recorded.
	public bool IsTimeNegative()
	{
		return DateTime.Now < GetRecordedTime();
	}

	/// Records now as the last play date. Unless forced, a clock that went back records nothing.
	public void SetTimeStamp( bool isForced )
	{
		if( DatabaseManager.Instance == null
			|| ( !isForced && IsTimeNegative() ) )
		{
			return;
		}
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, DateTime.Now.ToString() );
	}

	/// Called at start and on each return to the foreground. On a new day (or the first play)
	/// resets the daily flags, counts the day and records the date. Returns true on a new day;
	/// false on the same day or when the clock went back (then nothing updates).
	public bool CheckNewDay()
	{
		if( DatabaseManager.Instance == null )
		{
			return false;
		}
		DateTime now = DateTime.Now;
		DateTime recorded;
		bool hasRecord = DateTime.TryParse( DatabaseManager.Instance.GetStringValue( DatabaseManager.StringID.DATE_TIME ), out recorded );
		if( hasRecord && ( now < recorded || now.Date == recorded.Date ) )
		{
			return false;
		}

		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, false );
		GameParam.IsNewDayRewards = true;
		GameParam.IsNewDayNews = true;
		for( int i = 0; i < CHAR_COUNT; ++i )
		{
			m_data.SenpaiInteractionHeart[i] = false;
		}
		m_data.DaysPlaying++;
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, now.ToString() );
		SaveToDevice();
		return true;
	}

	/// Days played (counted once per new day), since the first play or since the 15-day gift was
	/// completed.
	public int GetDaysPlaying()
	{
		return m_data.DaysPlaying;
	}

	/// Marks the 15-day gift as given; the days played count again from 0.
	public void CompleteDailyRewards()
	{
		m_data.HasCompletedDailyRewards = true;
		m_data.DaysPlaying = 0;
	}

	// ---- Cafe ----

	public int GetEquippedTheme()
	{
		if( GameManager.Instance == null || GameManager.Instance.GetCafe == null )
		{
			return 0;
		}
		return GameManager.Instance.GetCafe.CafeTheme;
	}

	/// The coffee in each machine (an element is null when the machine is empty).
	public Coffee[] GetEquippedCoffeeIndex()
	{
		if( GameManager.Instance == null || GameManager.Instance.GetCafe == null )
		{
			return new Coffee[2];
		}
		return GameManager.Instance.GetCafe.CoffeeSet;
	}

	// ---- Per-character interaction ----

	/// Filled love-bar segments (3 per level; 21 = love mode).
	public int GetSenpaiHeartSegments( int charIndex )
	{
		return m_data.SenpaiHeartSegments[charIndex];
	}

	public void SetSenpaiHeartSegments( int charIndex, int segments )
	{
		m_data.SenpaiHeartSegments[charIndex] = segments;
	}

	/// The character's visit count when a segment was last filled.
	public int GetSenpaiLastVisitNum( int charIndex )
	{
		return m_data.SenpaiLastVisitNum[charIndex];
	}

	public void SetSenpaiLastVisitNum( int charIndex, int visitNum )
	{
		m_data.SenpaiLastVisitNum[charIndex] = visitNum;
	}

	/// Today's heart has been earned (cleared on a new day).
	public bool HasSenpaiInteractionHeart( int charIndex )
	{
		return m_data.SenpaiInteractionHeart[charIndex];
	}

	public void SetSenpaiInteractionHeart( int charIndex, bool value )
	{
		m_data.SenpaiInteractionHeart[charIndex] = value;
	}

	/// The cafe cake has been bought for this character.
	public bool HasSenpaiInteractionCafe( int charIndex )
	{
		return m_data.SenpaiInteractionCafe[charIndex];
	}

	public void SetSenpaiInteractionCafe( int charIndex, bool value )
	{
		m_data.SenpaiInteractionCafe[charIndex] = value;
	}

	/// Records when the character's love mode was last played.
	public void SetSenpaiInteractionTimeStamp( int charIndex )
	{
		m_data.SenpaiInteractionTimeStamp[charIndex] = DateTime.Now.ToString();
	}

	/// The player reached love mode by playing (a love-mode time stamp was recorded).
	public bool IsSenpaiConsecutiveInteractionPlayer( int charIndex )
	{
		return !string.IsNullOrEmpty( m_data.SenpaiInteractionTimeStamp[charIndex] );
	}

	// ---- Helpers ----

	private static string _ToString( object value )
	{
		return value == null ? string.Empty : value.ToString();
	}
}
