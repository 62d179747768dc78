using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// A character's page, (int charIndex[, bool isTutorial]): his name and profile
/// (LocalizationText.s_charInfo), visits and interest level. Opened without an index it lists the
/// characters met, each opening his page; opened so from the collection
/// (GameParam.IsFromCollections) its back button returns to the collection. Opened by a tap on a
/// seated character (GameParam.IsFromCafe) it goes back to the cafe with the menu closed.
/// </summary>
public class SenpaiScene : ChildScene
{
	private bool m_isFromCollections;
	private bool m_isFromCafe;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.SenpaiRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		m_isFromCollections = GameParam.IsFromCollections;
		GameParam.IsFromCollections = false;
		m_isFromCafe = GameParam.IsFromCafe;
		GameParam.IsFromCafe = false;

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		bool isPage = param != null && param.Length > 0;
		UtilityLib.SafeSetActive( middleTrans.FindChild( "page" ), isPage );
		UtilityLib.SafeSetActive( middleTrans.FindChild( "list" ), !isPage );
		if( isPage )
		{
			_ShowPage( middleTrans.FindChild( "page" ), ( int )param[0] );
		}
		else
		{
			_ShowList( middleTrans.FindChild( "list" ) );
		}
	}

	public override void OnDeviceBackButtonPress()
	{
		if( !m_isFromCollections )
		{
			if( m_isFromCafe )
			{
				GameParam.WillCloseMenu = true;
			}
			base.OnDeviceBackButtonPress();
			return;
		}

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
		}
		UIManager.IsActive = false;
		TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
		{
			SceneManager.Instance.ExitCurrentScene();
			SceneManager.Instance.SetCurrentSceneChild<CollectionScene>();
		} );
	}

	private void _ShowPage( Transform pageTrans, int charIndex )
	{
		Character character = CharacterManager.Instance.GetCharacterFromIndex( charIndex );

		UtilityLib.ChangeText( pageTrans.FindChild( "title" ), GameDatabase.GetCharInfo( charIndex, 1, "CHARACTERTITLE" ) );
		UtilityLib.ChangeText( pageTrans.FindChild( "name" ), character.CharacterName );
		UtilityLib.ChangeText( pageTrans.FindChild( "profile" ), GameDatabase.GetCharInfo( charIndex, 2, "CHARACTERDESC" ) );
		UtilityLib.ChangeText( pageTrans.FindChild( "visits" ),
			_Text( "SENPAILIST1" ) + ": " + character.VisitCount );
		// Levels 0-4 are shown as 1-5.
		UtilityLib.ChangeText( pageTrans.FindChild( "interest" ),
			_Text( "SENPAILIST7" ) + ": " + ( character.InterestLevel + 1 ) );
	}

	/// <summary>
	/// The characters met (visited at least once), in character order.
	/// </summary>
	private void _ShowList( Transform listTrans )
	{
		int count = 0;
		foreach( Character character in CharacterManager.Instance.CharacterList )
		{
			if( character == null || character.VisitCount == 0 )
			{
				continue;
			}

			Transform entryTrans = listTrans.FindChild( count.ToString() );
			UtilityLib.ChangeText( entryTrans.FindChild( "name" ), character.CharacterName );
			int charIndex = character.CharacterIndex;
			UILib.AddDefaultButton( entryTrans, () => _OpenScene<SenpaiScene>( charIndex ) );
			++count;
		}
	}
}
