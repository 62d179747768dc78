using UnityEngine;

/// <summary>
/// The notes unlocked (interest level above 1, as the collection counts them; the characters
/// without a note have none), one entry each in character order ("MIDDLE_CENTER/list/0", ...:
/// the senpai's name and his note, s_charInfo's CHARACTERNOTE).
/// </summary>
public class NotesScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.NotesRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform listTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/list" );
		int count = 0;
		foreach( Character character in CharacterManager.Instance.CharacterList )
		{
			string note = character == null ? string.Empty : GameDatabase.GetCharInfo( character.CharacterIndex, 7, "CHARACTERNOTE" );
			if( note.Length == 0 || character.InterestLevel <= 1 )
			{
				continue;
			}

			Transform entryTrans = listTrans.FindChild( ( count++ ).ToString() );
			UtilityLib.ChangeText( entryTrans.FindChild( "name" ), character.CharacterName );
			UtilityLib.ChangeText( entryTrans.FindChild( "text" ), note );
		}
	}
}
