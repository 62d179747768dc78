/// <summary>
/// Says the day's gift was taken.
/// </summary>
public class DailyMenuScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.DailyMenuRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		// Must run first: it builds m_rootObj from DailyMenuRoot, which the FindChild calls below
		// read.
		base._InitializeScene( param );

		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/title" ),
			_Text( "DAILY1" ) + _Text( "DAILY2" ) );
		// DAILY8 is the same text DailyScene shows once it has given the gift.
		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/text" ), _Text( "DAILY8" ) );
	}
}
