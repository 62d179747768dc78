using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Lists the seated characters to interact with: (GameObject area0, area1, ...), the cafe's
/// character objects by area (null where nobody sits). A tap on one at interest level 4 opens
/// InteractionsScene for him; the save's first interaction runs its tutorial.
/// </summary>
public class InteractionHUD : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.InteractionHUDRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform list = m_rootObj.transform.FindChild( "MIDDLE_CENTER/list" );
		Area[] areas = GameManager.Instance.GetCafe.CurrentAreaArray;
		int count = 0;
		for( int i = 0; i < param.Length && i < areas.Length; ++i )
		{
			int charIndex = areas[i].CharacterIndexInArea;
			if( ( param[i] as GameObject ) == null || charIndex == ( int )CharacterManager.CharacterID.NONE )
			{
				continue;
			}
			Character senpai = CharacterManager.Instance.GetCharacterFromIndex( charIndex );
			if( senpai.InterestLevel != 4 )
			{
				continue;
			}
			Transform entry = list.FindChild( ( count++ ).ToString() );
			UtilityLib.ChangeText( entry.FindChild( "text" ), senpai.CharacterName );
			UILib.AddDefaultButton( entry, () => _OnSenpaiPress( charIndex ) );
		}
	}

	/// <summary>
	/// The interactions screen hides the cafe; this list goes with it.
	/// </summary>
	protected override void _PauseScene()
	{
		UtilityLib.SafeSetActive( m_rootObj, false );
	}

	private void _OnSenpaiPress( int charIndex )
	{
		bool isTutorial = DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_DONE_INTERACTION_TUTORIAL ) == 0;
		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_DONE_INTERACTION_TUTORIAL, true );
		_OpenScene<InteractionsScene>( isTutorial, false, charIndex, true );
	}

	/// <summary>
	/// Shows the blush on a seated character's face (the cafe's characters in love mode).
	/// </summary>
	public static void AddBlush( GameObject obj, int charIndex )
	{
		UtilityLib.SafeSetActive( obj.transform.FindChild( "torso/head/blush" ), true );
	}
}
