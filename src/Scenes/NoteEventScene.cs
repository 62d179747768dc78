using UnityEngine;
using PRIRORA.UI;
using SVGImporter;

/// <summary>
/// Shows a character's note (its sprite and the s_charInfo CHARACTERNOTE text): (int charIndex,
/// bool isNew). A new note seen clears the flag, and the next new CG or note of the start follows.
/// </summary>
public class NoteEventScene : ChildScene
{
	private int m_charIndex;
	private bool m_isNew;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.NoteEventRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		m_charIndex = _IntParam( param, 0, 0 );
		m_isNew = param.Length > 1 && ( bool )param[1];

		Character character = CharacterManager.Instance.GetCharacterFromIndex( m_charIndex );
		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		// The note sprites follow Nerd_Senpai_NOTE in character order.
		middleTrans.FindChild( "note" ).GetComponent<SVGRenderer>().vectorGraphics =
			ResourceLoader.GetResource( ( SVGAssetID )( ( int )SVGAssetID.Nerd_Senpai_NOTE + m_charIndex ) );
		UtilityLib.ChangeText( middleTrans.FindChild( "name" ), character.CharacterName );
		UtilityLib.ChangeText( middleTrans.FindChild( "text" ), GameDatabase.GetCharInfo( m_charIndex, 7, "CHARACTERNOTE" ) );

		Transform okTrans = middleTrans.FindChild( "ok button" );
		UtilityLib.ChangeText( okTrans.FindChild( "text" ), _Text( "OK" ) );
		UILib.AddDefaultButton( okTrans, OnDeviceBackButtonPress );
	}

	public override void OnDeviceBackButtonPress()
	{
		if( !m_isNew )
		{
			base.OnDeviceBackButtonPress();
			return;
		}

		Character character = CharacterManager.Instance.GetCharacterFromIndex( m_charIndex );
		character.IsNoteNew = false;
		GameParam.s_newNoteList.Remove( character );
		DataManager.Instance.SaveToDevice();
		CGEventScene.ExitToNextNewEvent();
	}
}
