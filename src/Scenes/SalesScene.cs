using UnityEngine;
using System.Collections.Generic;
using PRIRORA.UI;

/// <summary>
/// The sales the visitors left (Cafe.SalesListArea, coins per visit): "Collect All" adds them to
/// the coins, empties the list, saves and closes.
/// </summary>
public class SalesScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.SalesRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		List<int> sales = GameManager.Instance.GetCafe.SalesListArea;
		int total = 0;
		for( int i = 0; i < sales.Count; ++i )
		{
			UtilityLib.ChangeText( middleTrans.FindChild( "list/" + i + "/text" ), "+" + sales[i] );
			total += sales[i];
		}

		UtilityLib.ChangeText( middleTrans.FindChild( "title" ), LocalizationText.s_main["ETC1"][1] );
		UtilityLib.ChangeText( middleTrans.FindChild( "total" ), total + " " + LocalizationText.s_main["COINS"][1] );

		Transform collectTrans = middleTrans.FindChild( "collect button" );
		UtilityLib.ChangeText( collectTrans.FindChild( "text" ), LocalizationText.s_main["ETC2"][1] );
		UILib.AddDefaultButton( collectTrans, _OnCollectButtonPress );
	}

	private void _OnCollectButtonPress()
	{
		List<int> sales = GameManager.Instance.GetCafe.SalesListArea;
		int total = 0;
		foreach( int coins in sales )
		{
			total += coins;
		}
		sales.Clear();
		DataManager.Instance.IncreaseCoins( total );
		DataManager.Instance.SaveToDevice();

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		_ExitScene();
	}
}
