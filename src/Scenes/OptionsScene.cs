/*
 * Fills the options screen's title and FAQ button labels from localized keys and makes the button
 * open the nested FAQScene as a child scene, which writes one localized answer into each numbered
 * slot of its list.
 */
using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The options screen: its FAQ button opens the questions and answers over it.
/// </summary>
public class OptionsScene : ChildScene
{
	protected override PrefabID RootPrefab
	{
		get { return PrefabID.OptionsRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		UtilityLib.ChangeText( middleTrans.FindChild( "title" ), _Text( "MENU7" ) );
		Transform faqTrans = middleTrans.FindChild( "faq button" );
		UtilityLib.ChangeText( faqTrans.FindChild( "text" ), _Text( "OPTIONS5" ) );
		// The lambda defers the call, so FAQScene is only built when the button is pressed.
		UILib.AddDefaultButton( faqTrans, () => _OpenScene<FAQScene>() );
	}

	/// <summary>
	/// The questions and answers (LocalizationText's FAQ texts).
	/// </summary>
	public class FAQScene : ChildScene
	{
		/// <summary>
		/// Key i goes into child "list/i", so the FAQ prefab's list needs children named 0 to 5 in
		/// this order.
		/// </summary>
		private static readonly string[] FAQ_KEYS = { "FAQ8", "FAQ8-1", "FAQ8-2", "FAQ8-3", "FAQ8-4", "FAQ8-5" };

		protected override PrefabID RootPrefab
		{
			get { return PrefabID.FAQRoot; }
		}

		protected override void _InitializeScene( params object[] param )
		{
			base._InitializeScene( param );

			Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
			UtilityLib.ChangeText( middleTrans.FindChild( "title" ), _Text( "OPTIONS16" ) );
			for( int i = 0; i < FAQ_KEYS.Length; ++i )
			{
				UtilityLib.ChangeText( middleTrans.FindChild( "list/" + i ), _Text( FAQ_KEYS[i] ) );
			}
		}
	}
}
