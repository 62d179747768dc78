using UnityEngine;
using System.Collections.Generic;
using PRIRORA.UI;

/// <summary>
/// Shows a character's CG and steps through its lines (LocalizationText.s_cgTexts) with taps:
/// (int charIndex, int type, [int cgNumber]). Type 1 is a CG just unlocked in the cafe: CG 1, or
/// with cgNumber 2 the CG of IsCGNew2 (CG 2, or the second-visit CG once unlocked); seeing it
/// clears the flag, and the next new CG or note of the start follows. Type 2 (CGScene) shows CG 1
/// or 2 in the same way, seen again. Type 0 with cgNumber 1 is the birthday CG
/// (GameParam.s_cgBirthdayText).
/// </summary>
public class CGEventScene : ChildScene
{
	private const string START_CG_LINE = "<start cg>";

	private int m_charIndex;
	private bool m_isNew;
	private bool m_isSecond;
	private List<string> m_lines = new List<string>();
	private int m_lineIndex = -1;
	private GameObject m_cgObj;
	private Transform m_textTrans;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.CGEventRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		m_charIndex = _IntParam( param, 0, 0 );
		int type = _IntParam( param, 1, 1 );
		m_isNew = type == 1;
		m_isSecond = type != 0 && _IntParam( param, 2, 1 ) == 2;

		Character character = CharacterManager.Instance.GetCharacterFromIndex( m_charIndex );
		SpriteID sprite;
		string tag;
		if( type == 0 )
		{
			sprite = GameDatabase.BIRTHDAY_CG_SPRITES[m_charIndex];
			tag = GameParam.s_cgBirthdayText[m_charIndex];
		}
		else if( m_isSecond && character.IsSecondCGUnlocked( 0 ) )
		{
			sprite = GameDatabase.SECOND_CG_SPRITES[m_charIndex];
			tag = "SVISITCG_" + m_charIndex;
		}
		else
		{
			int cgIndex = m_isSecond ? 1 : 0;
			sprite = GameDatabase.CG_SPRITES[m_charIndex][cgIndex];
			tag = GameDatabase.GetCGTextTag( m_charIndex, cgIndex );
		}

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		m_cgObj = middleTrans.FindChild( "cg" ).gameObject;
		m_cgObj.GetComponent<SpriteRenderer>().sprite = ResourceLoader.GetResource( sprite );
		m_textTrans = middleTrans.FindChild( "text box/text" );
		UILib.AddDefaultButton( middleTrans.FindChild( "next button" ), _OnNextPress );

		m_lines = _GetLines( tag, character.CharacterName,
			( string )DataManager.Instance.Get( DataManager.DataID.PlayerName ) );
		// Lines before "<start cg>" are told before the CG shows.
		m_cgObj.SetActive( !m_lines.Contains( START_CG_LINE ) );
		_OnNextPress();
	}

	public override void OnDeviceBackButtonPress()
	{
		_Finish();
	}

	/// <summary>
	/// The next line; after the last one the scene closes.
	/// </summary>
	private void _OnNextPress()
	{
		++m_lineIndex;
		if( m_lineIndex < m_lines.Count && m_lines[m_lineIndex] == START_CG_LINE )
		{
			m_cgObj.SetActive( true );
			++m_lineIndex;
		}

		if( m_lineIndex < m_lines.Count )
		{
			UtilityLib.ChangeText( m_textTrans, m_lines[m_lineIndex] );
		}
		else if( m_lineIndex == m_lines.Count )
		{
			UtilityLib.ChangeText( m_textTrans, string.Empty );
			// With no lines the CG shows until a tap.
			if( m_lines.Count > 0 )
			{
				_Finish();
			}
		}
		else
		{
			_Finish();
		}
	}

	private void _Finish()
	{
		if( !m_isNew )
		{
			base.OnDeviceBackButtonPress();
			return;
		}

		Character character = CharacterManager.Instance.GetCharacterFromIndex( m_charIndex );
		if( m_isSecond )
		{
			character.IsCGNew2 = false;
			GameParam.s_newCGListTwo.Remove( character );
		}
		else
		{
			character.IsCGNew = false;
			GameParam.s_newCGList.Remove( character );
		}
		DataManager.Instance.SaveToDevice();
		ExitToNextNewEvent();
	}

	/// <summary>
	/// Closes the CG or note just seen and opens the next one that GameScene found new at the start
	/// (GameParam.s_newCGList, s_newCGListTwo, s_newNoteList, in that order); the cafe menu stays
	/// closed.
	/// </summary>
	public static void ExitToNextNewEvent()
	{
		UIManager.IsActive = false;
		TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
		{
			GameParam.WillCloseMenu = true;
			SceneManager.Instance.ExitCurrentScene();
			if( GameParam.s_newCGList.Count > 0 )
			{
				SceneManager.Instance.SetCurrentSceneChild<CGEventScene>( GameParam.s_newCGList[0].CharacterIndex, 1 );
			}
			else if( GameParam.s_newCGListTwo.Count > 0 )
			{
				SceneManager.Instance.SetCurrentSceneChild<CGEventScene>( GameParam.s_newCGListTwo[0].CharacterIndex, 1, 2 );
			}
			else if( GameParam.s_newNoteList.Count > 0 )
			{
				SceneManager.Instance.SetCurrentSceneChild<NoteEventScene>( GameParam.s_newNoteList[0].CharacterIndex, true );
			}
		} );
	}

	/// <summary>
	/// The scene's lines in run order (keys "&lt;run&gt;&lt;tag&gt;"), blank ones left out, with @ the
	/// senpai's name, _ the player's, and a speaker given as a two-digit character index ("19：")
	/// that character's name.
	/// </summary>
	private static List<string> _GetLines( string tag, string senpaiName, string playerName )
	{
		SortedDictionary<int, string> lines = new SortedDictionary<int, string>();
		foreach( KeyValuePair<string, string[]> entry in LocalizationText.s_cgTexts )
		{
			int run;
			if( entry.Key.EndsWith( tag )
				&& int.TryParse( entry.Key.Substring( 0, entry.Key.Length - tag.Length ), out run )
				&& entry.Value[1].Trim().Length > 0 )
			{
				string line = entry.Value[1].Trim();
				int speaker;
				if( line.Length > 2 && ( line[2] == '：' || line[2] == ':' ) && int.TryParse( line.Substring( 0, 2 ), out speaker ) )
				{
					line = CharacterManager.Instance.GetCharacterFromIndex( speaker ).CharacterName + line.Substring( 2 );
				}
				lines[run] = line.Replace( "@", senpaiName ).Replace( "_", playerName );
			}
		}
		return new List<string>( lines.Values );
	}
}
