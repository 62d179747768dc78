/*
 * Builds and runs one reusable popup from a shared prefab. The first three init arguments choose
 * the layout (a SetupType), the title and the body text, and a fourth can carry a callback for the
 * Twitter and Facebook prompts. _InitializeScene finds the prefab's children by path, hides what
 * the chosen type does not use, sets the captions and wires the ok, cancel, input and Facebook
 * buttons to the handlers below. The name-change and redeem-code types are small step machines on
 * m_stateIndex: _OnOkButtonPress moves them forward and _OnPrevButtonPress moves them back. While
 * a touch keyboard is open, _UpdateScene copies its text into the input mesh each frame. Except
 * when quitting the application, the popup closes through _OnExitScene, which saves data and
 * leaves the scene.
 */
using UnityEngine;
using System;
using PRIRORA.Ads;
using PRIRORA.Security;
using PRIRORA.UI;

/// <summary>
/// Opened with SceneManager.SetCurrentSceneChild&lt;GenericScene&gt;(type, title, text), as
/// _OnNextButtonPress does to chain a second popup.
/// </summary>
public class GenericScene : Scene
{
	/// <summary>
	/// Chooses which controls are visible and what ok, cancel and the device back button do.
	/// GENERIC_ONE, CLOSET_POPUP and the three referral values share one layout branch in
	/// _InitializeScene.
	/// </summary>
	public enum SetupType
	{
		TWITTER_LOGIN,
		FACEBOOK_LOGIN,
		NAME_CHANGE,
		GENERIC_ONE,
		QUIT_APPLICATION,
		REDEEM_CODE,
		CLOSET_POPUP,
		REFERRAL_POPUP,
		REFERRAL_POPUP_ONE,
		REFERRAL_POPUP_TWO,
		GENERIC_TWO,
		GENERIC_WITHCHECKBOX,
	}

	// delegate for facebook result
	public delegate void ResultDeleg( string result );
	
	// game object references
	private GameObject m_rootObj;					// root of generic scene
	
	// member delegates
	private ResultDeleg m_resultDeleg;					// delegate used to return values

	// member components
	private TextMesh m_inputMesh;					// text mesh for input
	
	// member variables
	private SetupType m_currType = SetupType.GENERIC_ONE;			// the current setup type
	/// <summary>
	/// Captured when the name wizard leaves step 0. It is put back into the input when stepping
	/// back from step 1, and it is saved at step 2.
	/// </summary>
	private string m_playerName = string.Empty;		// the player name
	/// <summary>
	/// Captured when the wizard leaves step 1, and put back into the input when stepping back from
	/// step 2.
	/// </summary>
	private string m_cafeName = string.Empty;		// the cafe name
	/// <summary>
	/// Starts at 0 for every popup. Redeem uses 0 while the code is being entered and 1 once
	/// results are shown, after which ok exits.
	/// </summary>
	private int m_stateIndex;					// index of the current step (name wizard / redeem result)
	/// <summary>
	/// Every body-text change writes the same string to this and to m_labelTextTMP, so whichever
	/// renderer the prefab uses shows the current step.
	/// </summary>
	private UIText m_labelText;						// the bg label text
	private TMPro.TextMeshPro m_labelTextTMP;		// the bg label text in textmeshpro
	/// <summary>
	/// Icon1 is shown during the cafe-name step and icon2 on the summary step. Both are hidden at
	/// step 0.
	/// </summary>
	private GameObject m_nameIconOneObj;			// icon during name change
	private GameObject m_nameIconTwoObj;			// icon during name change
	/// <summary>
	/// Set only for types that wire an ok handler. It stays null for FACEBOOK_LOGIN, which uses the
	/// fb button instead, so the shared hover block at the end of init skips it.
	/// </summary>
	private UIButton m_okButton;					// ok button ref
	/// <summary>
	/// Assigned for NAME_CHANGE and REDEEM_CODE. The name wizard shows it at step 1 and hides it
	/// again on returning to step 0.
	/// </summary>
	private UIButton m_cancelButton;				// cancel button ref
	/// <summary>
	/// Coin and gem panel. It is hidden at init and enabled only for REDEEM_CODE, so the totals can
	/// be refreshed after a redeem.
	/// </summary>
	private GameObject m_lowerLeftObj;				// lower left object

	private TMPro.TextMeshPro m_coinTextMesh;
	private TMPro.TextMeshPro m_gemTextMesh;
	/// <summary>
	/// -1 is below any clamped count, which is always at least 0, so the first _UpdateCounts call
	/// always sees a change and writes the text.
	/// </summary>
	private int m_oldCoins = -1;
	private int m_oldGems = -1;

	/// <summary>
	/// Only set for CLOSET_POPUP, where it is animated toward a larger scale.
	/// </summary>
	private GameObject m_starRoot;					// star root

	/// <summary>
	/// Written to DatabaseManager under WILL_HIDE_POPUP when ok is pressed.
	/// </summary>
	private bool m_willHidePopup;						// whether the "hide this popup" check mark is ticked

	// mobile keyboard
	private TouchScreenKeyboard m_keyBoard;
	
	protected override void _InitializeScene( params object[] param )
	{
		// check params
		if ( param == null || param.Length < 1 )
		{
			return;
		}
		
		// get obj
		m_rootObj = ResourceLoader.GetResource( PrefabID.GenericRoot, true );
		if ( m_rootObj == null )
		{
			return;
		}
		
		// transforming
		Transform bgTrans = m_rootObj.transform.FindChild( "bg" );
		// Stretches the background to the screen's pixel width and height in world scale, so it
		// covers the screen at any resolution.
		UtilityLib.SetLossyScale( bgTrans, new Vector3( Screen.width, Screen.height, 1.0f ) );
		
		UILib.AutoPositionOnScreen( m_rootObj );
		
		// Hidden for every type and re-enabled only in the GENERIC_WITHCHECKBOX branch.
		Transform checkBoxRootTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/checkBoxRoot" );
		UtilityLib.SafeSetActive( checkBoxRootTrans, false );

		Transform cancelBtn = m_rootObj.transform.FindChild( "MIDDLE_CENTER/cancel button" );
		Transform okBtn = m_rootObj.transform.FindChild( "MIDDLE_CENTER/ok button" );
		Transform inputRoot = m_rootObj.transform.FindChild( "MIDDLE_CENTER/input root" );
		
		Transform fbButtonTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/fb button" );
		
		Transform lowerLeftTrans = m_rootObj.transform.FindChild( "LOWER_LEFT" );
		if ( lowerLeftTrans != null ) 
		{
			m_lowerLeftObj = lowerLeftTrans.gameObject;
			// Each counter's sibling "sparkle root" gets sparkle animations. The whole panel is
			// then hidden until a type enables it.
			Transform coinTextTrans = lowerLeftTrans.FindChild( "coin/text" );
			if ( coinTextTrans != null ) 
			{
				m_coinTextMesh = coinTextTrans.GetComponent<TMPro.TextMeshPro>();
				AnimationLib.AddSparkleAnimations ( coinTextTrans.parent.FindChild( "sparkle root" ).gameObject, 1.0f, 3.0f );	
			}
			Transform gemTextTrans = lowerLeftTrans.FindChild( "gem/text" );
			if ( gemTextTrans != null ) 
			{
				m_gemTextMesh = gemTextTrans.GetComponent<TMPro.TextMeshPro>();
				AnimationLib.AddSparkleAnimations ( gemTextTrans.parent.FindChild( "sparkle root" ).gameObject, 1.0f, 3.0f );	
			}
			m_lowerLeftObj.SetActive( false );
		}
		
		// Both name icons start hidden, and only the name wizard toggles them.
		Transform nameIconOne = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/icon1" );
		Transform nameIconTwo = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/icon2" );	
		m_nameIconOneObj = nameIconOne.gameObject;
		m_nameIconTwoObj = nameIconTwo.gameObject;
		m_nameIconOneObj.SetActive( false );
		m_nameIconTwoObj.SetActive( false );
		// update rest based on type
		m_currType = (SetupType)param[ 0 ];
		string titleString = (string)param[ 1 ];
		string bgText = (string)param[ 2 ];
		if ( param.Length > 3 ) 
		{
			switch ( m_currType )
			{
			case SetupType.TWITTER_LOGIN:
			case SetupType.FACEBOOK_LOGIN:
				m_resultDeleg = (ResultDeleg)param[ 3 ];
				break;
			}
		}
		// The body text goes to both the UIText label and the TextMeshPro label, if the latter
		// exists.
		Transform bgTextTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/text" );
		Transform bgTextTMPTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/textTMP" );
		m_labelText = new UIText( bgTextTrans, UIText.AnimType.NONE );
		m_labelText.SetText( bgText );
		if ( bgTextTMPTrans != null )
		{
			m_labelTextTMP = bgTextTMPTrans.GetComponent<TMPro.TextMeshPro>();
		}
		if ( m_labelTextTMP != null )
		{
			m_labelTextTMP.text = bgText;
		}

		Transform popupTitleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/titleTMP" );
		UtilityLib.ChangeText( popupTitleTrans, titleString );
		
		switch ( m_currType )
		{
		case SetupType.NAME_CHANGE:
			// NAME_CHANGE starts at state 0 (player name); m_stateIndex moves 0, 1, 2 through
			// player name, cafe name and summary.
			GameParam.WillShowName = false;						// do not show name in lower left
			GameParam.WillCloseMenu = true;						// when out close menu

			fbButtonTrans.gameObject.SetActive( false );
			GameParam.WillReset = false;							// do not reset
			// config the cancel button
			if ( cancelBtn != null )
			{
				// Cancel plays the cancel sound and steps the wizard back one stage. It is hidden
				// at step 0 because there is nothing to return to.
				m_cancelButton = UILib.AddDefaultButton( cancelBtn, delegate() {
					if ( SoundManager.Instance != null )
					{
						SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
					}
					_OnPrevButtonPress();
				} );
				m_cancelButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );


				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				m_cancelButton.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				m_cancelButton.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};

				UtilityLib.ChangeText( cancelBtn.GetChild( 0 ), "返回" );
				UtilityLib.ChangeText( cancelBtn.GetChild( 0 ).GetChild( 0 ), "返回" );
				cancelBtn.gameObject.SetActive( false );
			}
			// config the input
			m_inputMesh = inputRoot.FindChild( "text" ).GetComponent<TextMesh>();
			m_inputMesh.text = "Barista";
			if ( DataManager.Instance != null )
			{
				m_inputMesh.text = DataManager.Instance.Get( DataManager.DataID.PlayerName ).ToString().Replace( '\n', ' ' );
			}
			// config the ok button

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "下一步" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "下一步" );

			// The ok button is centred while cancel is hidden. It moves right when the wizard
			// reaches step 1.
			Vector3 nameOkPos = okBtn.localPosition;
			nameOkPos.x = 0.0f;
			okBtn.localPosition = nameOkPos;
			

			m_okButton = UILib.AddDefaultButton( okBtn, delegate() {
				if ( SoundManager.Instance != null )
				{
					SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
				}
				_OnOkButtonPress();
			} );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );

			Transform nameOkTextTrans = okBtn.FindChild ("text");
			Renderer nameOkTextMesh = nameOkTextTrans.gameObject.GetComponent<MeshRenderer> ();

			// Changing Text Pos
			m_okButton.HoverOffDeleg = delegate ()
			{
				nameOkTextTrans.localPosition = new Vector3 (0f, 5f, 0f);
				nameOkTextMesh.enabled = true;
			};
		
			// Changing Text Pos		
			m_okButton.HoverOverDeleg = delegate()
			{
				nameOkTextTrans.localPosition = new Vector3(0f, -3.48f, 0f);
				nameOkTextMesh.enabled = false;
			};

			// For types with an input field, the body text is raised 13 units above the input.
			bgTextTrans.localPosition = Vector3.up * 13f;
			Transform nameInputHit = inputRoot.FindChild( "input" );
			if ( nameInputHit != null ) 
			{
				// Tapping the input area opens the touch keyboard, and _ShowKeyboard picks the
				// keyboard layout by type.
				UILib.AddDefaultButton( nameInputHit, delegate() {
					_ShowKeyboard( string.Empty );
				} );
			}
			break;
		// The coin and gem panel is shown with its counts written directly (isFirst is true), so
		// no count-up animation plays when the popup opens.
		case SetupType.REDEEM_CODE:
			fbButtonTrans.gameObject.SetActive( false );
			GameParam.WillReset = false;							// do not reset
			m_lowerLeftObj.SetActive( true );
			_UpdateCounts( true );
			// config the cancel button
			if ( cancelBtn != null )
			{
				m_cancelButton = UILib.AddDefaultButton( cancelBtn, _OnPrevButtonPress );
				m_cancelButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );


				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				m_cancelButton.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				m_cancelButton.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};

				UtilityLib.ChangeText( cancelBtn.GetChild( 0 ), "返回" );
				UtilityLib.ChangeText( cancelBtn.GetChild( 0 ).GetChild( 0 ), "返回" );
				cancelBtn.gameObject.SetActive( false );
			}
			// prepare ui
			inputRoot.localPosition += Vector3.down * 18.0f;
			m_inputMesh = inputRoot.FindChild( "text" ).GetComponent<TextMesh>();
			m_inputMesh.text = "Input Code Here";
			// config the ok button

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "下一步" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "下一步" );


			Vector3 redeemOkPos = okBtn.localPosition;
			redeemOkPos.x = 0.0f;
			okBtn.localPosition = redeemOkPos;
			m_okButton = UILib.AddDefaultButton( okBtn, _OnOkButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );

			Transform redeemOkTextTrans = okBtn.FindChild ("text");
			Renderer redeemOkTextMesh = redeemOkTextTrans.gameObject.GetComponent<MeshRenderer> ();

			// Changing Text Pos
			m_okButton.HoverOffDeleg = delegate ()
			{
				redeemOkTextTrans.localPosition = new Vector3 (0f, 5f, 0f);
				redeemOkTextMesh.enabled = true;
			};

			// Changing Text Pos
			m_okButton.HoverOverDeleg = delegate()
			{
				redeemOkTextTrans.localPosition = new Vector3(0f, -3.48f, 0f);
				redeemOkTextMesh.enabled = false;
			};

			bgTextTrans.localPosition = Vector3.up * 13f;
			Transform redeemInputHit = inputRoot.FindChild( "input" );
			if ( redeemInputHit != null ) 
			{
				UILib.AddDefaultButton( redeemInputHit, delegate() {
					_ShowKeyboard( string.Empty );
				} );
			}
			break;
		// In the Twitter prompt, cancel closes through _OnPrevButtonPress, and ok closes and
		// passes the typed text to the callback.
		case SetupType.TWITTER_LOGIN:
			fbButtonTrans.gameObject.SetActive( false );
			GameParam.WillReset = false;							// do not reset
			// config the cancel button

			if ( cancelBtn != null )
			{
				UIButton btn = UILib.AddDefaultButton( cancelBtn, _OnPrevButtonPress );
				btn.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );

				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				btn.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				btn.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};
			}
			// config the input
			m_inputMesh = inputRoot.FindChild( "text" ).GetComponent<TextMesh>();
			m_inputMesh.text = "請輸入";

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			// config the ok button
			m_okButton = UILib.AddDefaultButton( okBtn, _OnOkButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );


			Transform twitterOkTextTrans = okBtn.FindChild ("text");
			Renderer twitterOkTextMesh = twitterOkTextTrans.gameObject.GetComponent<MeshRenderer> ();

			// Changing Text Pos
			m_okButton.HoverOffDeleg = delegate ()
			{
				twitterOkTextTrans.localPosition = new Vector3 (0f, 5f, 0f);
				twitterOkTextMesh.enabled = true;
			};

			// Changing Text Pos
			m_okButton.HoverOverDeleg = delegate()
			{
				twitterOkTextTrans.localPosition = new Vector3(0f, -3.48f, 0f);
				twitterOkTextMesh.enabled = false;
			};

			bgTextTrans.localPosition = Vector3.up * 13f;
			Transform twitterInputHit = inputRoot.FindChild( "input" );
			if ( twitterInputHit != null ) 
			{
				UILib.AddDefaultButton( twitterInputHit, delegate() {
					_ShowKeyboard( string.Empty );
				} );
			}
			break;
		// Cancel only closes the popup, while ok saves and quits the application.
		case SetupType.QUIT_APPLICATION:
			GameParam.WillCloseMenu = true;						// when out close menu
			// config the cancel button
			if ( cancelBtn != null )
			{
				UIButton btn = UILib.AddDefaultButton( cancelBtn, delegate() {
					if ( SoundManager.Instance != null )
					{
						SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
					}
					_OnExitScene();
				} );
				btn.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );

				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				btn.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				btn.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};
			}
			inputRoot.gameObject.SetActive( false );
			fbButtonTrans.gameObject.SetActive( false );

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			// config the ok button
			m_okButton = UILib.AddDefaultButton( okBtn, _OnOkButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );
			// During the SUSPEND_GAME_TEXT tutorial state the ok button is hidden, leaving cancel
			// as the only choice.
			if ( GameParam.CurrentTutorialState == GameParam.TutorialState.SUSPEND_GAME_TEXT )
			{
				okBtn.gameObject.SetActive( false );
			}
			break;
		// These information popups show only the ok button, placed at y -337.8. Each variant
		// enables its own info child and sets its own caption.
		case SetupType.GENERIC_ONE:
		case SetupType.CLOSET_POPUP:
		case SetupType.REFERRAL_POPUP:
		case SetupType.REFERRAL_POPUP_ONE:
		case SetupType.REFERRAL_POPUP_TWO:
			// config the cancel button
			if ( cancelBtn != null )
			{
				UIButton btn = UILib.AddDefaultButton( cancelBtn, _OnExitScene );
				btn.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );

				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				btn.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				btn.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};

			}
			cancelBtn.gameObject.SetActive( false );
			inputRoot.gameObject.SetActive( false );
			fbButtonTrans.gameObject.SetActive( false );
			okBtn.localPosition = Vector3.down * 337.8f;

			if ( m_currType == SetupType.CLOSET_POPUP ) 
			{
				m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/closet tutorial" ).gameObject.SetActive( true );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ), "馬上使用！" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "馬上使用！" );
				m_starRoot = m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/closet tutorial/star root" ).gameObject;
				// Animates the closet tutorial's star root toward 2.5 times its scale.
				AnimationLib.LerpLocalScaleGameObject( m_starRoot, Vector3.one * 2.5f, 0.5f );
			}
			else if ( m_currType == SetupType.REFERRAL_POPUP )
			{
				m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/referral info" ).gameObject.SetActive( true );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			}
			else if ( m_currType == SetupType.REFERRAL_POPUP_ONE )
			{
				m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/referral info" ).gameObject.SetActive( true );
				UtilityLib.ChangeText( m_rootObj.transform.FindChild("MIDDLE_CENTER/popup/referral info/0"), "發送朋友的編號給我們後，我們將發回附著好友獎勵代碼的確認郵件。" );
				UtilityLib.ChangeText( m_rootObj.transform.FindChild("MIDDLE_CENTER/popup/referral info/1"), "你與好友都能收到好友獎勵以獲得寶石！" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ), "下一步" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "下一步" );
			}
			else if ( m_currType == SetupType.REFERRAL_POPUP_TWO )
			{
				m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/referral info 2" ).gameObject.SetActive( true );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			}
			else
			{
				UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
				UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			}

			m_okButton = UILib.AddDefaultButton( okBtn, _OnOkButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );
			if ( GameParam.CurrentTutorialState == GameParam.TutorialState.SUSPEND_GAME_TEXT )
			{
				okBtn.gameObject.SetActive( false );
			}
			// The starter-pack frame is instantiated under the root and placed with world position
			// (not local) at y 32. The ok button is then pushed down to -478.
			if ( GameParam.WillGiveStarterPack )
			{
				GameObject frame = Resources.Load<GameObject>( "Prefabs/coffee frame" );
				if ( frame != null ) 
				{
					frame = Instantiate( frame ) as GameObject;
					frame.transform.parent = m_rootObj.transform;
					frame.transform.localScale = Vector3.one;
					frame.transform.position = Vector3.up * 32.0f;
				}
				okBtn.localPosition = Vector3.down * 478.0f;
			}
			break;
		// Shows only the checkbox and the ok button. Tapping the box toggles the mark and copies
		// its new state into m_willHidePopup.
		case SetupType.GENERIC_WITHCHECKBOX:
			UtilityLib.SafeSetActive( checkBoxRootTrans, true );
			UtilityLib.SafeSetActive( cancelBtn, false );
			UtilityLib.SafeSetActive( inputRoot, false );
			UtilityLib.SafeSetActive( fbButtonTrans, false );
			if ( checkBoxRootTrans != null ) 
			{
				Transform checkMark = checkBoxRootTrans.FindChild( "checkMark" );
				Transform checkBox = checkBoxRootTrans.FindChild( "checkBox" );
				Transform checkBottomText = checkBoxRootTrans.FindChild( "checkBoxText" );
				UIButton btn = UILib.AddDefaultButton( checkBox, delegate() {
					if ( checkMark != null )
					{
						UtilityLib.SafeSetActive( checkMark, !checkMark.gameObject.activeSelf );
						m_willHidePopup = checkMark.gameObject.activeSelf;
					}
				} );
				if ( btn != null )
				{
					btn.SetAnimation( UIButton.HoverAnimTypes.NONE, null, null );
				}
			}
			if ( okBtn != null )
			{
				okBtn.localPosition = Vector3.down * 390.0f;
			}

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "好" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "好" );
			m_okButton = UILib.AddDefaultButton( okBtn, _OnOkButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );
			break;
		// The input and ok button are hidden. Cancel uses the long red sprite and simply closes.
		// The fb button routes to _OnOkButtonPress, which closes and calls the callback with an
		// empty string.
		case SetupType.FACEBOOK_LOGIN:
			inputRoot.gameObject.SetActive( false );
			okBtn.gameObject.SetActive( false );
			GameParam.WillReset = false;
			if ( cancelBtn != null )
			{
				SVGImporter.SVGRenderer cancelBtnRenderer = cancelBtn.GetComponent<SVGImporter.SVGRenderer>();
				cancelBtnRenderer.vectorGraphics = ResourceLoader.GetResource( SVGAssetID.RedLongButton );
				UIButton btn = UILib.AddDefaultButton( cancelBtn, _OnExitScene );
				btn.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedLongButtonPress ) );

				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				btn.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				btn.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};
			}

			if ( fbButtonTrans != null )
			{
				UIButton fbButton = UILib.AddDefaultButton( fbButtonTrans, _OnOkButtonPress );
				fbButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.FBLongButtonPress ) );

				Transform textTrans = fbButtonTrans.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				fbButton.HoverOffDeleg = delegate ()
				{
					// The Facebook caption sits at x 27.3 rather than 0, but otherwise follows the
					// same hover pattern.
					textTrans.localPosition = new Vector3 (27.3f, 7.6f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				fbButton.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(27.3f, -0.88f, 0f);
					textMesh.enabled = false;
				};
			}
			break;
		// Same layout as GENERIC_ONE, but ok goes to _OnNextButtonPress, which closes this popup
		// and opens a GENERIC_ONE popup.
		case SetupType.GENERIC_TWO:
			// config the cancel button
			if ( cancelBtn != null )
			{
				UIButton btn = UILib.AddDefaultButton( cancelBtn, _OnExitScene );
				btn.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );

				Transform textTrans = cancelBtn.FindChild ("text");
				Renderer textMesh = textTrans.gameObject.GetComponent<MeshRenderer> ();

				// Changing Text Pos
				btn.HoverOffDeleg = delegate ()
				{
					textTrans.localPosition = new Vector3 (0f, 5f, 0f);
					textMesh.enabled = true;
				};

				// Changing Text Pos
				btn.HoverOverDeleg = delegate()
				{
					textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
					textMesh.enabled = false;
				};
			}
			cancelBtn.gameObject.SetActive( false );
			inputRoot.gameObject.SetActive( false );
			fbButtonTrans.gameObject.SetActive( false );
			okBtn.localPosition = Vector3.down * 337.8f;

			UtilityLib.ChangeText( okBtn.GetChild( 0 ), "下一步" );
			UtilityLib.ChangeText( okBtn.GetChild( 0 ).GetChild( 0 ), "下一步" );

			
			m_okButton = UILib.AddDefaultButton( okBtn, _OnNextButtonPress );
			m_okButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );
			
			if ( GameParam.CurrentTutorialState == GameParam.TutorialState.SUSPEND_GAME_TEXT )
			{
				okBtn.gameObject.SetActive( false );
			}
			if ( GameParam.WillGiveStarterPack )
			{
				GameObject frame = Resources.Load<GameObject>( "Prefabs/coffee frame" );
				if ( frame != null ) 
				{
					frame = Instantiate( frame ) as GameObject;
					frame.transform.parent = m_rootObj.transform;
					frame.transform.localScale = Vector3.one;
					frame.transform.position = Vector3.up * 32.0f;
				}
				okBtn.localPosition = Vector3.down * 478.0f;
			}
			break;
		// Any other value leaves every prefab child in its default state and wires no ok handler.
		default:
			break;
		}


		// These handlers replace any hover handlers set on m_okButton in the switch above, so
		// caption positions for the ok button are decided here.
		Transform okTextTrans = okBtn.FindChild ("text");
		Renderer okTextMesh = okTextTrans.gameObject.GetComponent<MeshRenderer> ();
		if (m_okButton != null) {
			// Changing Text Pos
			m_okButton.HoverOffDeleg = delegate () {
				okTextTrans.localPosition = new Vector3 (0f, 5f, 0f);
				okTextMesh.enabled = true;
			};
		
			// Changing Text Pos		
			m_okButton.HoverOverDeleg = delegate () {
				okTextTrans.localPosition = new Vector3 (0f, -3.48f, 0f);
				okTextMesh.enabled = false;
			};
		}
	}

	/// <summary>
	/// Reports false until the prefab root is loaded. Once it is loaded, it starts a black fade-out
	/// if no transition was recorded as the previous one.
	/// </summary>
	protected override bool _HasInitializeScene()
	{
		if ( UtilityLib.CheckIfOneIsNull( m_rootObj ) )
		{
			return false;
		}
		if ( TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.NONE )
		{
			TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT );
		}
		return true;
	}
	
	protected override void _UpdateScene( float dt )
	{
		// Called every frame, so any loading screen still up is closed as soon as the popup
		// updates.
		TransitionAnimationManager.CloseLoadingScreen();
		if ( m_keyBoard != null )
		{
			if ( m_inputMesh != null ) 
			{
				// Names are capped at 12 characters and codes at 8. For example, a 13-character
				// entry "ABCDEFGHIJKLM" becomes "ABCDEFGHIJKL". Newlines are replaced only when
				// truncation happens.
				if ( m_currType == SetupType.NAME_CHANGE )
				{
					if ( m_keyBoard.text.Length > 12 )
					{
						m_keyBoard.text = m_keyBoard.text.Substring( 0, 12 ).Replace( '\n', ' ' );
					}
				}
				else if ( m_currType == SetupType.REDEEM_CODE )
				{
					if ( m_keyBoard.text.Length > 8 )
					{
						m_keyBoard.text = m_keyBoard.text.Substring( 0, 8 ).Replace( '\n', ' ' );
					}
				}
				// The Twitter prompt has no length cap, so its text is copied as typed.
				m_inputMesh.text = m_keyBoard.text;
			}
			// Once the keyboard is dismissed, the close hook runs and the reference is cleared, so
			// the next tap opens a fresh keyboard.
			if ( m_keyBoard.active == false )
			{
				_OnKeyboardClose();
				m_keyBoard = null;
			}
		}
	}
	
	// device back button
	public override void OnDeviceBackButtonPress()
	{
		// Back acts like cancel for the name wizard and the Twitter prompt, and closes the quit
		// prompt. Every other type ignores it.
		if ( m_currType == SetupType.NAME_CHANGE || m_currType == SetupType.TWITTER_LOGIN )
		{
			_OnPrevButtonPress();
		}
		else if ( m_currType == SetupType.QUIT_APPLICATION )
		{
			_OnExitScene();
		}
	}
	
	// button events
	void _OnPrevButtonPress()
	{
		// do different things based on scene type
		switch ( m_currType )
		{
		// Step 0 has no case, because cancel is hidden then.
		case SetupType.NAME_CHANGE:
			switch ( m_stateIndex )
			{
			// Restores the saved player name, hides cancel and moves ok back to the centre.
			case 1:	// revert back to name input state
				m_nameIconOneObj.SetActive( false );
				m_inputMesh.text = m_playerName;
				UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/titleTMP" ), "角色名稱" );
				m_labelTextTMP.text = "請輸入你的名字:";
				m_labelText.SetText( "請輸入你的名字:" );
				m_stateIndex = 0;
				m_cancelButton.transform.gameObject.SetActive( false );
				m_okButton.transform.localPosition = new Vector3( 0.0f, -337.8f, 0.0f );
				break;
			// Restores the cafe name, shows the input again (it is hidden on the summary step) and
			// resets the ok caption.
			case 2:	// revert back to cafe name input state
				m_nameIconOneObj.SetActive( true );
				m_nameIconTwoObj.SetActive( false );
				m_inputMesh.text = m_cafeName;
				UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/titleTMP" ), "咖啡廳名稱" );
				m_labelTextTMP.text = "請輸入你咖啡廳的名字:";
				m_labelText.SetText( "請輸入你咖啡廳的名字:" );
				m_stateIndex = 1;
				m_inputMesh.transform.parent.gameObject.SetActive( true );
				UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ), "下一步" );
				UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ).GetChild( 0 ), "下一步" );
				break;
			}
			break;
		// Closing here does not call the callback.
		case SetupType.TWITTER_LOGIN:
			_OnExitScene();
			break;
		}
	}
	/// <summary>
	/// Requests the exit of this popup first, plays the confirm sound, and then opens a GENERIC_ONE
	/// child with a fixed title and text.
	/// </summary>
	void _OnNextButtonPress()
	{
		_OnExitScene();
		if ( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		SceneManager.Instance.SetCurrentSceneChild<GenericScene>( SetupType.GENERIC_ONE, "先輩互動", "到達超級愛情模式，當你達到8級！" +
			"為了保持超愛模式狀態，每天跟先輩至少一次！");
	}

	void _OnOkButtonPress()
	{
		switch ( m_currType )
		{
		// Data is saved before Application.Quit.
		case SetupType.QUIT_APPLICATION:
			if ( SoundManager.Instance != null )
			{
				SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
			}
			// save and quit
			if ( DataManager.Instance != null )
			{
				DataManager.Instance.SaveToDevice();
			}
			Application.Quit();
			break;
		case SetupType.REDEEM_CODE:
			{
				// Step 0 submits the code. Any later press closes the popup.
				switch ( m_stateIndex )
				{
				case 0:	// checking if code is okay and give results
					if ( DataManager.Instance != null )
					{
						string resultMsg = "\nRedeem code success! ";
						// A result of 0 or more counts as success and a negative result as
						// failure. Codes 0 to 7 map to gem rewards, so for example code 2 gives
						// 250. Any other code, including every failure, leaves rewardGems at 0.
						int resultCode = DataManager.Instance.ReedemCode( m_inputMesh.text );
						int rewardGems = 0;
						bool success = resultCode >= 0;
						switch ( resultCode )
						{
						case 0:
							rewardGems = 35;
							break;
							
						case 1:
						{
							rewardGems = 50;
							break;
						}
						case 2:
						{
							rewardGems = 250;
							break;
						}
						case 3:
						{
							rewardGems = 50;
							break;
						}
						case 4:
						{
							rewardGems = 250;
							break;
						}
						case 5:
						{
							rewardGems = 50;
							break;
						}
						case 6:
						{
							rewardGems = 300;
							break;
						}
						case 7:
						{
							rewardGems = 500;
							break;
						}
						}


						// Codes 4 to 7 also turn ads off: the banner is hidden, the flag is
						// cleared and the setting is persisted.
						if (resultCode > 3)
						{
							if(AdManager.Instance != null)
								AdManager.Instance.HideBanner();
							GameParam.IsAdsOn = false;
							if ( DatabaseManager.Instance != null )
							{
								DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.IS_ADS_ON, false );
							}
						}
						resultMsg += "You received " + rewardGems.ToString() + " gems.";
						// On failure, rewardGems is still 0, so this call adds nothing.
						DataManager.Instance.IncreaseGems( rewardGems );
						if ( success )	// success
						{
							// Refreshes this popup's counters, animated because isFirst is false,
							// and also refreshes GameScene's counters.
							_UpdateCounts();
							GameScene.Instance._UpdateCounts( true );
							m_labelTextTMP.text = resultMsg;
							m_labelText.SetText( resultMsg );
						}
						else			// failure
						{
							// The error is shown as the absolute value, so a result of -3 displays
							// "3".
							m_labelTextTMP.text = "\nRedeem code failed. Error code - " + Mathf.Abs( resultCode ).ToString();
							m_labelText.SetText( "\nRedeem code failed. Error code - " + Mathf.Abs( resultCode ).ToString() );
						}
						// Hides the input and changes the ok caption. Setting m_stateIndex to 1
						// makes the next press close the popup.
						m_inputMesh.transform.parent.gameObject.SetActive( false );
						UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ), "好" );
						UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ).GetChild( 0 ), "好" );
					}
					m_stateIndex = 1;
					break;
				default:	// results shown, leave the scene
					_OnExitScene();
					break;
				}
			}
			break;
		// The exit is requested before the callback runs. When a fade is used, the actual exit
		// happens later in the fade's completion delegate.
		case SetupType.TWITTER_LOGIN:
				{
					_OnExitScene();
					if ( m_resultDeleg != null && m_inputMesh != null )
					{
						m_resultDeleg( m_inputMesh.text );
					}
				}
				break;
		// Passes an empty string, since this prompt has no input.
		case SetupType.FACEBOOK_LOGIN:
		{
			_OnExitScene();
			if ( m_resultDeleg != null )
			{
				m_resultDeleg( string.Empty );
			}
			break;
		}
		case SetupType.NAME_CHANGE:
			switch ( m_stateIndex )
			{
			// Stores the typed player name and prefills the stored cafe name. It then shows cancel
			// and moves ok to x 187.7 so both buttons fit side by side.
			case 0:	// go to next state
				m_nameIconOneObj.SetActive( true );
				m_playerName = m_inputMesh.text;
				m_inputMesh.text = "啡";
				if ( DataManager.Instance != null )
				{
					m_inputMesh.text = DataManager.Instance.Get( DataManager.DataID.CafeName ).ToString() ;
				}
				UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/titleTMP" ), "咖啡廳名稱" );
				m_labelTextTMP.text = "請輸入你咖啡廳的名字:";
				m_labelText.SetText( "請輸入你咖啡廳的名字:" );
				m_stateIndex = 1;
				m_cancelButton.transform.gameObject.SetActive( true );
				m_okButton.transform.localPosition = new Vector3( 187.7f, -337.8f, 0.0f );
				break;
			// Stores the cafe name, hides the input and shows a summary of both names with the
			// finish caption.
			case 1:	// go to next state
				m_nameIconOneObj.SetActive( false );
				m_nameIconTwoObj.SetActive( true );
				m_cafeName = m_inputMesh.text;
				UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/popup/titleTMP" ), "個人檔案概要" );
				m_labelTextTMP.text = "\n\n角色名稱:\n" + m_playerName + "\n\n咖啡廳名稱:\n" + m_cafeName + " 咖啡廳";
				m_labelText.SetText( "\n\n角色名稱:\n" + m_playerName + "\n\n咖啡廳名稱:\n" + m_cafeName + " 咖啡廳");
				m_stateIndex = 2;
				m_inputMesh.transform.parent.gameObject.SetActive( false );
				UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ), "完成" );
				UtilityLib.ChangeText( m_okButton.transform.GetChild( 0 ).GetChild( 0 ), "完成" );
				break;
			// Both names are written to DataManager only at this step. Earlier steps keep them
			// only in fields.
			case 2:	// save name to data and exit scene
				if ( DataManager.Instance != null )
				{
					DataManager.Instance.Save ( DataManager.DataID.PlayerName, m_playerName );
					DataManager.Instance.Save ( DataManager.DataID.CafeName, m_cafeName );
				}
				_OnExitScene();
				break;
			}
			break;
		// Persists the checkbox state before closing.
		case SetupType.GENERIC_WITHCHECKBOX:
				DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.WILL_HIDE_POPUP, m_willHidePopup ); 
				if ( SoundManager.Instance != null )
				{
					SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
				}
				_OnExitScene();
			break;
		// Information, closet and referral popups only play the confirm sound and close.
		default:
			if ( SoundManager.Instance != null )
			{
				SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
			}
			_OnExitScene();
			break;
		}
	}
	/// <summary>
	/// Called by _UpdateScene when the keyboard closes. It does nothing.
	/// </summary>
	void _OnKeyboardClose()
	{
	}
	void _ShowKeyboard( string text )
	{
		// TouchScreenKeyboard.Open is called with autocorrection, multiline and secure entry all
		// off. Types not listed open no keyboard.
		switch ( m_currType )
		{
		case SetupType.TWITTER_LOGIN:
			// Opened with the alert flag set; the Twitter prompt uses a number pad and the name
			// and code prompts a name/phone pad.
			m_keyBoard = TouchScreenKeyboard.Open( text, TouchScreenKeyboardType.NumberPad, false, false, false, true );
			break;
		case SetupType.NAME_CHANGE:
		case SetupType.REDEEM_CODE:
			m_keyBoard = TouchScreenKeyboard.Open( text, TouchScreenKeyboardType.NamePhonePad, false, false, false, true );
			break;
		}
	}
	
	void _OnExitScene()
	{
		if ( DataManager.Instance != null )
		{
			DataManager.Instance.SaveToDevice();
		}
		// Sets WillReset back to true after NAME_CHANGE, REDEEM_CODE, TWITTER_LOGIN and
		// FACEBOOK_LOGIN set it to false at init.
		GameParam.WillReset = true;
		if ( SceneManager.Instance != null )
		{
			UIManager.IsActive = false;
			// When the parent scene is a GameScene and this is not the quit prompt, the exit waits
			// for a black fade-in to finish. Otherwise the scene exits immediately.
			if ( SceneManager.Instance.CurrentScene.Parent as GameScene != null && 
			     m_currType != SetupType.QUIT_APPLICATION )
			{
				TransitionAnimationManager.StartTransition ( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, 
				                                            delegate()
				                                            {
					SceneManager.Instance.ExitCurrentScene();
				} );
			}
			else
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		}
	}

	/// <summary>
	/// Clamps each count to between 0 and its maximum. The first call writes the text directly, and
	/// later calls run a one-second count animation from the old value, for example 100 to 135. An
	/// unchanged value does nothing.
	/// </summary>
	public void _UpdateCounts( bool isFirst = false )
	{
		if ( m_coinTextMesh != null )
		{
			
			// The stored value is a SecureInt, which is converted to int before clamping.
			int newVal = Mathf.Clamp( (int)(SecureInt)DataManager.Instance.Get( DataManager.DataID.Coins ), 0, GameParam.MAX_COINS );

			if ( newVal != m_oldCoins  && isFirst == false ) 
			{
				AnimationLib.CountAnimation( m_coinTextMesh, m_oldCoins, newVal, 1.0f );
			}
			else if ( newVal != m_oldCoins ) 
			{
				m_coinTextMesh.text = newVal.ToString();
			}
			m_oldCoins = newVal;
		}
		if ( m_gemTextMesh != null )
		{			
			int newVal = Mathf.Clamp( (int)(SecureInt)DataManager.Instance.Get( DataManager.DataID.Gems ), 0, GameParam.MAX_GEMS );
			if ( newVal != m_oldGems  && isFirst == false ) 
			{
				AnimationLib.CountAnimation( m_gemTextMesh, m_oldGems, newVal, 1.0f );
			}
			else if ( newVal != m_oldGems ) 
			{
				m_gemTextMesh.text = newVal.ToString();
			}
			m_oldGems = newVal;
		}
	}
}
