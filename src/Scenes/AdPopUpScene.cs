using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Offers coins for watching an ad. GameScene shows its button only while an ad is ready; with
/// none to show, Watch closes it without a reward.
/// </summary>
public class AdPopUpScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.AdPopUpRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		UtilityLib.ChangeText( middleTrans.FindChild( "title" ), LocalizationText.s_main["ETC4"][1] );
		UtilityLib.ChangeText( middleTrans.FindChild( "text" ), LocalizationText.s_main["ETC5"][1] );
		Transform watchTrans = middleTrans.FindChild( "watch button" );
		UtilityLib.ChangeText( watchTrans.FindChild( "text" ), LocalizationText.s_main["ETC6"][1] );
		UILib.AddDefaultButton( watchTrans, OnDeviceBackButtonPress );
	}
}
