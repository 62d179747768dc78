/*
 * Lists each pending sale as a "+amount" row, sums the rows into the total shown, and on Collect
 * pays that total into the coins, clears the cafe's sales list and saves. The total is summed
 * once, while the screen is set up, and the collect handler pays that stored sum.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIRORA.UI;

/// <summary>
/// The sales the visitors left (Cafe.SalesListArea, coins per visit): "Collect All" adds them to
/// the coins, empties the list, saves and closes.
/// </summary>
public class SalesScene : ChildScene
{
	/// <summary>
	/// Summed during _InitializeScene and paid as is by _OnCollectButtonPress.
	/// </summary>
	private int m_total;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.SalesRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		List<int> sales = GameManager.Instance.GetCafe.SalesListArea;
		for( int i = 0; i < sales.Count; ++i )
		{
			UtilityLib.ChangeText( middleTrans.FindChild( "list/" + i + "/text" ), "+" + sales[i] );
			// For sales [5, 12, 3] the rows read "+5", "+12", "+3" and the total line reads "20 "
			// plus the COINS text.
			m_total += sales[i];
		}

		UtilityLib.ChangeText( middleTrans.FindChild( "title" ), _Text( "ETC1" ) );
		UtilityLib.ChangeText( middleTrans.FindChild( "total" ), m_total + " " + _Text( "COINS" ) );

		Transform collectTrans = middleTrans.FindChild( "collect button" );
		UtilityLib.ChangeText( collectTrans.FindChild( "text" ), _Text( "ETC2" ) );
		UILib.AddDefaultButton( collectTrans, _OnCollectButtonPress );
	}

	private void _OnCollectButtonPress()
	{
		GameManager.Instance.GetCafe.SalesListArea.Clear();
		DataManager.Instance.IncreaseCoins( m_total );
		// Saves only after the coins are increased, so the saved coins include the payment.
		DataManager.Instance.SaveToDevice();

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		_ExitScene();
	}
}
