using UnityEngine;
using PRIRORA.UI;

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
		base._InitializeScene( param );

		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/title" ),
			LocalizationText.s_main["DAILY1"][1] + LocalizationText.s_main["DAILY2"][1] );
		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/text" ),
			LocalizationText.s_main["DAILY8"][1] );
	}
}
