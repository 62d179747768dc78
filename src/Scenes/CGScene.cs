using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The CGs unlocked, one entry each in character order ("MIDDLE_CENTER/list/0", ...: the senpai's
/// name and the CG's number); a tap shows the CG again with CGEventScene. Number 2 is CG 2, or the
/// second-visit CG, as CGEventScene shows it.
/// </summary>
public class CGScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.CGRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform listTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/list" );
		int count = 0;
		foreach( Character character in CharacterManager.Instance.CharacterList )
		{
			if( character == null )
			{
				continue;
			}

			if( character.IsCGUnlocked( 0 ) )
			{
				_AddEntry( listTrans.FindChild( ( count++ ).ToString() ), character, 1 );
			}
			if( character.IsCGUnlocked( 1 ) || character.IsSecondCGUnlocked( 0 ) )
			{
				_AddEntry( listTrans.FindChild( ( count++ ).ToString() ), character, 2 );
			}
		}
	}

	private void _AddEntry( Transform entryTrans, Character character, int cgNumber )
	{
		UtilityLib.ChangeText( entryTrans.FindChild( "name" ), character.CharacterName );
		UtilityLib.ChangeText( entryTrans.FindChild( "number" ), cgNumber.ToString() );
		int charIndex = character.CharacterIndex;
		UILib.AddDefaultButton( entryTrans, () => _OpenScene<CGEventScene>( charIndex, 2, cgNumber ) );
	}
}
