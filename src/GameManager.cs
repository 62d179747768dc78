using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Holds the game data and the player's cafe, makes the CharacterManager, and keeps the cafe and
/// the characters in the save (DataManager CafeState and CharacterStates, written before each save).
/// </summary>
public class GameManager : Manager
{
	private static GameManager m_instance = null;
	private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	private GameDatabase m_database;
	private Cafe m_cafe;

	public static GameManager Instance
	{
		get { return m_instance; }
	}

	public Cafe GetCafe
	{
		get { return m_cafe; }
	}

	public GameDatabase GetDatabase
	{
		get { return m_database; }
	}

	protected override void _Initialize( params object[] param )
	{
		m_instance = this;
		m_database = new GameDatabase();
		m_cafe = new Cafe( m_database );

		GameObject characterManagerObj = new GameObject( typeof( CharacterManager ).Name );
		characterManagerObj.transform.parent = transform;
		characterManagerObj.AddComponent<CharacterManager>().Initialize();

		_ReadState();
		DataManager.OnSaving -= _OnSaving;
		DataManager.OnSaving += _OnSaving;

		// GameScene makes the GameManager once per start (a return to the game starts over through
		// Main.CallReset), so this is where the cafe chooses its visitors.
		_ChooseVisitors();
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// The cafe chooses its visitors (Cafe.ChooseVisitors) and the save is written. While the clock
	/// is behind the last play date the game does not update: the visitors stay as saved.
	/// </summary>
	private void _ChooseVisitors()
	{
		if( DataManager.Instance != null && DataManager.Instance.IsTimeNegative() )
		{
			return;
		}
		m_cafe.ChooseVisitors();
		if( DataManager.Instance != null )
		{
			DataManager.Instance.SaveToDevice();
		}
	}

	private void _ReadState()
	{
		if( DataManager.Instance == null )
		{
			return;
		}

		try
		{
			string cafeJson = ( string )DataManager.Instance.Get( DataManager.DataID.CafeState );
			if( !string.IsNullOrEmpty( cafeJson ) )
			{
				m_cafe.SetState( JsonSerializer.Deserialize<Cafe.State>( cafeJson, s_jsonOptions ) );
			}

			string charactersJson = ( string )DataManager.Instance.Get( DataManager.DataID.CharacterStates );
			if( !string.IsNullOrEmpty( charactersJson ) && CharacterManager.Instance != null )
			{
				Character.State[] states = JsonSerializer.Deserialize<Character.State[]>( charactersJson, s_jsonOptions );
				List<Character> characters = CharacterManager.Instance.CharacterList;
				for( int i = 0; i < states.Length; ++i )
				{
					characters[i].SetState( states[i] );
				}
			}
		}
		catch( Exception e )
		{
			Debug.LogError( "Cafe save unreadable: " + e.Message );
		}
	}

	/// <summary>
	/// Before each save: the live GameManager puts the cafe and the characters in.
	/// </summary>
	private static void _OnSaving()
	{
		if( m_instance != null )
		{
			m_instance._WriteState();
		}
	}

	private void _WriteState()
	{
		if( DataManager.Instance == null || m_cafe == null )
		{
			return;
		}

		DataManager.Instance.Save( DataManager.DataID.CafeState,
			JsonSerializer.Serialize( m_cafe.GetState(), s_jsonOptions ) );

		if( CharacterManager.Instance != null )
		{
			List<Character> characters = CharacterManager.Instance.CharacterList;
			Character.State[] states = new Character.State[characters.Count];
			for( int i = 0; i < states.Length; ++i )
			{
				states[i] = characters[i].GetState();
			}
			DataManager.Instance.Save( DataManager.DataID.CharacterStates,
				JsonSerializer.Serialize( states, s_jsonOptions ) );
		}
	}
}
