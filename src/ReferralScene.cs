/*
 * Builds and runs a four-page redeem screen: page 0 is a menu, page 1 takes friend referral codes
 * and shows a progress bar, page 2 shows the player's ID and sends friend IDs by email, and page 3
 * takes promo codes. _InitializeScene loads the prefab, looks up children by path and wires the
 * buttons, then _ChangePage switches which page groups are visible, and _UpdateScene copies
 * on-screen keyboard text into the input that belongs to the current page. Player IDs, referral
 * codes and unlock codes are all checked on the device by comparing lowercase CRC32 hex digests
 * built by _HashString. Redeemed referral codes are kept as one stored string of 8-character
 * blocks, whose block count drives both the gem rewards and the bar. A nested child scene reuses
 * the bulk popup object to collect up to five friend IDs for one email.
 */
using DamienG.Security.Cryptography;
using PRIRORA.Ads;
using PRIRORA.Security;
using PRIRORA.UI;
using SVGImporter;
using System;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// m_currPageIndex (0 to 3) is the shared state that decides which input the keyboard writes to,
/// what the info and back buttons do, and which objects are visible.
/// </summary>
public class ReferralScene : Scene {
	//from a-z,A-Z, 0-9 but no o and no O
	const string BASE_STRING = "0123456789abcdefghijklmnpqrstuvwxyzABCDEFGHIJKLMNPQRSTUVWXYZ";
	/// <summary>
	/// PASSWORD_ONE, PASSWORD_TWO and PASSSWORD_THREE are appended to hash inputs. Changing any of
	/// them changes every generated player ID and referral code, so IDs and codes made earlier
	/// would stop validating.
	/// </summary>
	const string PASSWORD_ONE = "SolraRio#8O5";
	const string PASSWORD_TWO = "8O5#SolraRio";
	const string PASSSWORD_THREE = "sL8O5";
	/// <summary>
	/// _UpdateBar multiplies the clamped fill fraction by this value to get the fill's x scale. For
	/// example, a fraction of 0.5 gives -310.5.
	/// </summary>
	const float MAX_FILL_SCALE = -621f;
	
	GameObject m_rootObj = null;
	/// <summary>
	/// Indexed by page number. Child "0" to "3" of UPPER_CENTER and MIDDLE_CENTER hold the header
	/// and body of each page.
	/// </summary>
	GameObject[] m_upperObjects = null;
	GameObject[] m_middleObjects = null;
	/// <summary>
	/// The three milestone markers on the referral bar, children "0", "1" and "2". Each has a
	/// "check" child stored at the same index in m_barCheckObjects.
	/// </summary>
	SVGRenderer[] m_barObjects = null;
	GameObject[] m_barCheckObjects = null;
	GameObject m_playerIDObj = null;
	GameObject m_barObj = null;
	Transform m_barFillTrans = null;
	GameObject m_lowerLeftObj = null;
	TextMesh m_coinTextMesh = null;
	TextMeshPro m_gemTextMesh = null;
	GameObject m_sendPopupObj = null;
	
	/// <summary>
	/// The -1 sentinels can never equal a clamped count, which is always 0 or more, so the first
	/// _UpdateCounts call always writes the text.
	/// </summary>
	int m_oldCoins = -1;
	int m_oldGems = -1;
	
	int m_currPageIndex = 0;
	
	/// <summary>
	/// Set when the first referral info popup opens. _UnpauseScene opens the second popup when this
	/// scene resumes and then clears the flag.
	/// </summary>
	bool m_callPopup = false;
	
	/// <summary>
	/// Not null only while a keyboard is open. _UpdateScene polls it every frame and drops it once
	/// it is no longer active.
	/// </summary>
	TouchScreenKeyboard m_keyBoard = null;
	TextMesh m_promoInputMesh = null;
	TextMesh m_referralInputMesh = null;
	TextMesh m_sendInputMesh = null;
	/// <summary>
	/// White marks a milestone not yet reached and yellow marks one reached. _UpdateBar swaps these
	/// into the marker renderers.
	/// </summary>
	SVGAsset m_whitePopup = null;
	SVGAsset m_yellowPopup = null;
	TextMesh m_rewardMesh = null;
	GameObject m_sendCheckObj = null;
	
	/// <summary>
	/// If the prefab fails to load or instantiate, the method returns with m_rootObj still null, so
	/// _HasInitializeScene reports false. Most lookups below use FindChild(...).gameObject or
	/// GetComponent with no null check, so the prefab must contain every named child.
	/// </summary>
	protected override void _InitializeScene(params object[] param) {
		//initialize the scene and tag all the game objects you will need
		
		m_rootObj = Resources.Load<GameObject>("Prefabs/Redeem Root");
		if(m_rootObj == null) {
			return;
		}else {
			m_rootObj = Instantiate(m_rootObj) as GameObject;
			if(m_rootObj == null) {
				return;
			}
		}
		// Scales the root by the app-wide aspect factor and parents it under the scene root before
		// it is positioned on screen.
		m_rootObj.transform.localScale = Main.Instance.AspectScale;
		m_rootObj.transform.parent = Root.transform;
		
		m_whitePopup = Resources.Load<SVGAsset>("Source/UI/Redeem Code/Friend ID Code/popup_white");
		m_yellowPopup = Resources.Load<SVGAsset>("Source/UI/Redeem Code/Friend ID Code/popup_yellow");
		
		UILib.AutoPositionOnScreen(m_rootObj);
		
		// Stretches the background so that its world scale matches the screen size in pixels.
		UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("bg"), new Vector3(Screen.width, Screen.height, 1));
		
		Transform lowerLeftTrans = m_rootObj.transform.FindChild("LOWER_LEFT");
		Transform middleCenterTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER");
		Transform upperCenterTrans = m_rootObj.transform.FindChild("UPPER_CENTER");
		Transform backButtonTrans = m_rootObj.transform.FindChild("UPPER_LEFT/back button");
		
		if(backButtonTrans != null) {
			UIButton tempButton = UILib.AddDefaultButton(backButtonTrans, OnDeviceBackButtonPress);
			tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BackButtonPress));
		}
		
		if(lowerLeftTrans != null) {
			m_lowerLeftObj = lowerLeftTrans.gameObject;
			Transform coinsTextTrans = lowerLeftTrans.FindChild("coin/text");
			
			if(coinsTextTrans != null) {
				m_coinTextMesh = coinsTextTrans.GetComponent<TextMesh>();
				AnimationLib.AddSparkleAnimations(coinsTextTrans.parent.FindChild("sparkle root").gameObject, 1f, 3f);
			}
			
			Transform gemsTextTrans = lowerLeftTrans.FindChild("gem/text");
			if(gemsTextTrans != null) {
				m_gemTextMesh = gemsTextTrans.GetComponent<TextMeshPro>();
				AnimationLib.AddSparkleAnimations(gemsTextTrans.parent.FindChild("sparkle root").gameObject, 1f, 3f);
			}
			
			// With isFirst set, the counts are written straight to the text instead of animated.
			// The group is then hidden because only pages 1 and 3 show it.
			_UpdateCounts(true);
			
			m_lowerLeftObj.SetActive(false);
		}
		
		m_upperObjects = new GameObject[4];
		if(upperCenterTrans != null) {
			for (int upperIndx = 0; upperIndx < 4; ++upperIndx) {
				m_upperObjects[upperIndx] = upperCenterTrans.FindChild(upperIndx.ToString()).gameObject;
				// Only the headers of pages 1 and 2 have info buttons. _OnInfoButtonPress chooses
				// the popup by the current page.
				if(upperIndx == 2 || upperIndx == 1) {
					Transform infoButtonTrans = m_upperObjects[upperIndx].transform.FindChild("info button");
					if(infoButtonTrans != null) {
						UILib.AddDefaultButton(infoButtonTrans, _OnInfoButtonPress);
					}
				}
			}
		}
		
		m_middleObjects = new GameObject[4];
		if(middleCenterTrans != null) {
			for (int middleIndx = 0; middleIndx < 4; ++middleIndx) {
				m_middleObjects[middleIndx] = middleCenterTrans.FindChild(middleIndx.ToString()).gameObject;
				
				
				// Page 0 holds the three menu buttons: promo leads to page 3, redeem to page 1 and
				// refer to page 2.
				if(middleIndx == 0) {
					//promo code button
					Transform promoCodeButtonTrans = m_middleObjects[middleIndx].transform.FindChild("promo button");
					if(promoCodeButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(promoCodeButtonTrans, delegate() {
							if(SoundManager.Instance != null) {
								SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
							}
							_ChangePage(3);
						});
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.MenuLongButtonPress));
						
						Transform promoTextTrans = tempButton.transform.FindChild("text");
						TextMeshPro tMesh = promoTextTrans.GetComponent<TextMeshPro>();
						// Each button captures its own label mesh, so hovering recolours only that
						// label.
						tempButton.HoverOffDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR;
						};
						tempButton.HoverOverDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR2;
						};
					}
					
					//redeem reward button
					Transform redeemButtonTrans = m_middleObjects[middleIndx].transform.FindChild("redeem button");
					if(redeemButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(redeemButtonTrans, delegate () {
							if(SoundManager.Instance != null) {
								SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
							}
							
							_ChangePage(1);
						});
							
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.MenuLongButtonPress));
						
						Transform redeemTextTrans = tempButton.transform.FindChild("text");
						TextMeshPro tMesh = redeemTextTrans.GetComponent<TextMeshPro>();
						tempButton.HoverOffDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR;
						};
						tempButton.HoverOverDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR2;
						};
					}
					
					Transform referButtonTrans = m_middleObjects[middleIndx].transform.FindChild("refer button");
					if(referButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(referButtonTrans, delegate () {
							if(SoundManager.Instance != null) {
								SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
							}
							_ChangePage(2);
						});
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.MenuLongButtonPress));
						
						Transform referTextTrans = tempButton.transform.FindChild("text");
						TextMeshPro tMesh = referTextTrans.GetComponent<TextMeshPro>();
						tempButton.HoverOffDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR;
						};
						tempButton.HoverOverDeleg = delegate() {
							tMesh.color = GameParam.TEXT_COLOR2;
						};
					}
					
				}else if(middleIndx == 1) {
					Transform okButtonTrans = m_middleObjects[middleIndx].transform.FindChild("ok button");
					if(okButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(okButtonTrans, _OnRedeemReferCodeButtonPress);
							
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueLongButtonPress));
						
						Transform textTrans = okButtonTrans.FindChild("text");
						MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
						// Hovering shifts the label down and hides its renderer, and hover-off
						// puts it back at its resting position. The same pair of offsets is used
						// on every long button in this file.
						tempButton.HoverOffDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, 6.91f, 0f);
							textMesh.enabled = true;
						};
						tempButton.HoverOverDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, -1.57f, 0f);
							textMesh.enabled = false;
						};
					}
					
					Transform inputSpaceTrans = m_middleObjects[middleIndx].transform.FindChild("input");
					if(inputSpaceTrans != null) {
						UILib.AddDefaultButton(inputSpaceTrans, _OnInputSpacePress);
						
						m_referralInputMesh = inputSpaceTrans.FindChild("text").GetComponent<TextMesh>();
					}
				}else if(middleIndx == 2) {
					// The bulk popup starts hidden. It is later passed to ReferralPopupScene,
					// which shows it and hides it again on back.
					m_sendPopupObj = m_middleObjects[middleIndx].transform.FindChild("Bulk Popup").gameObject;
					m_sendPopupObj.SetActive(false);
					
					Transform inputSpaceTrans = m_middleObjects[middleIndx].transform.FindChild("input");
					if(inputSpaceTrans != null) {
						UILib.AddDefaultButton(inputSpaceTrans, _OnInputSpacePress);
						
						m_sendInputMesh = inputSpaceTrans.FindChild("text").GetComponent<TextMesh>();
						// This check mark is shown only after the keyboard closes on page 2 and
						// the typed ID passes IsValidPlayerID.
						m_sendCheckObj = inputSpaceTrans.FindChild("check").gameObject;
						m_sendCheckObj.SetActive(false);
					}
					
					//refer popup list
					Transform addMoreButtonTrans = m_middleObjects[middleIndx].transform.FindChild("add more button");
					if(addMoreButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(addMoreButtonTrans, _OnSendManyPlayerIDButtonPress);
						
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueLongButtonPress));
						
						Transform textTrans = addMoreButtonTrans.FindChild("text");
						Transform plusTrans = addMoreButtonTrans.FindChild("add more button");
						MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
						tempButton.HoverOffDeleg = delegate() {
							textTrans.localPosition = new Vector3(28.4f, 6.91f, 0f);
							// The plus icon moves down together with the label while hovered.
							plusTrans.localPosition = new Vector3(-97.94f, 9.73f, 0f);
							textMesh.enabled = true;
						};
						tempButton.HoverOverDeleg = delegate() {
							textTrans.localPosition = new Vector3(28.4f, -1.57f, 0f);
							plusTrans.localPosition = new Vector3(-97.94f, 1.25f, 0f);
							textMesh.enabled = false;
						};
					}
					
					Transform okButtonTrans = m_middleObjects[middleIndx].transform.FindChild("ok button");
					if(okButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(okButtonTrans, _OnSendPlayerIDButtonPress);
						
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedLongButtonPress));
						
						Transform textTrans = okButtonTrans.FindChild("text");
						MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
						tempButton.HoverOffDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, 6.91f, 0f);
							textMesh.enabled = true;
						};
						tempButton.HoverOverDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, -1.57f, 0f);
							textMesh.enabled = false;
						};
					}
					
				}else if(middleIndx == 3) {
					Transform okButtonTrans = m_middleObjects[middleIndx].transform.FindChild("ok button");
					if(okButtonTrans != null) {
						UIButton tempButton = UILib.AddDefaultButton(okButtonTrans, _OnRedeemPromoCodeButtonPress);
						
						tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueLongButtonPress));
						
						Transform textTrans = okButtonTrans.FindChild("text");
						MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
						tempButton.HoverOffDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, 6.91f, 0f);
							textMesh.enabled = true;
						};
						tempButton.HoverOverDeleg = delegate() {
							textTrans.localPosition = new Vector3(2.16f, -1.57f, 0f);
							textMesh.enabled = false;
						};
					}
					
					Transform inputSpaceTrans = m_middleObjects[middleIndx].transform.FindChild("input");
					if(inputSpaceTrans != null) {
						UILib.AddDefaultButton(inputSpaceTrans, _OnInputSpacePress);
						
						m_promoInputMesh = inputSpaceTrans.FindChild("text").GetComponent<TextMesh>();
					}
				}
			}
			
			// The bar is set up once here from the stored codes. _OnRedeemReferCodeButtonPress
			// refreshes it after each new code.
			Transform barTrans = middleCenterTrans.FindChild("bar");
			if(barTrans != null) {
				m_barObj = barTrans.gameObject;
				m_rewardMesh = barTrans.FindChild("text").GetComponent<TextMesh>();
				m_barObjects = new SVGRenderer[3];
				m_barCheckObjects = new GameObject[3];
				for(int i = 0; i < 3; ++i) {
					m_barObjects[i] = barTrans.FindChild(i.ToString()).GetComponent<SVGRenderer>();
					m_barCheckObjects[i] = m_barObjects[i].transform.FindChild("check").gameObject;
				}
				m_barFillTrans = barTrans.FindChild("fill");
				_UpdateBar();
			}
			
			Transform idFrameTrans = middleCenterTrans.FindChild("id frame");
			if(idFrameTrans != null) {
				m_playerIDObj = idFrameTrans.gameObject;
				Transform copyButtonTrans = idFrameTrans.transform.FindChild("copy button");
				if(copyButtonTrans != null) {
					UIButton tempButton = UILib.AddDefaultButton(copyButtonTrans, _OnCopyIdPress);
					tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));
					Transform textTrans = copyButtonTrans.FindChild("text");
					MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
					tempButton.HoverOffDeleg = delegate() {
						textTrans.localPosition = new Vector3(2.16f, 6.91f, 0f);
						textMesh.enabled = true;
					};
					tempButton.HoverOverDeleg = delegate() {
						textTrans.localPosition = new Vector3(2.16f, -1.57f, 0f);
						textMesh.enabled = false;
					};
					
				}
				// If the stored ID fails validation, a new one is requested. If CreateNewPlayerID
				// returns the same string as the failing one, a support email holding that ID and
				// the device identifier is opened. Otherwise the new ID is shown instead.
				string playerID = DataManager.Instance.GetPlayerID();
				if(!IsValidPlayerID(playerID)) {
					string newPlayerID = DataManager.Instance.CreateNewPlayerID();
					if(playerID == newPlayerID) {//if newly instantiated, show fix
						string strURI = _EscapeStringURL("support@studio.example");//When Escaping URL
		    			string strSubject = _EscapeStringURL("Report Player ID invalid");//When Escaping URL
		    			string strBody = "My Player ID: <" + newPlayerID + ">" + "\n" +
							"Device Unique Identifier: " + SystemInfo.deviceUniqueIdentifier;
						strBody += "\n\nPlease do not alter the contents of this email.";
		    			Application.OpenURL("mailto:" + strURI + "?subject=" + strSubject + "&body=" + _EscapeStringURL(strBody));
					}else {
						playerID = newPlayerID;
					}
				}
				UtilityLib.ChangeText(idFrameTrans.FindChild("playerid"), playerID);
			}
		}
		
		// This runs after every lookup because _ChangePage dereferences the input meshes, the
		// counters, the ID frame and the bar without null checks.
		_ChangePage(0);
		
		// The fade-out runs only when this scene was entered through a black fade-in, so no other
		// transition is undone.
		if(TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN) {
			TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT, null);
		}
	}
	
	protected override bool _HasInitializeScene() {
		//return true if the scene has been initialized
		if(m_rootObj == null) {
			return false;
		}
		
		return true;
	}
	
	private static TransitionAnimationManager.OnFinishTransitionAnim os = null;
	/// <summary>
	/// Keyboard text is capped at 8 characters on the referral and promo pages and at 6 on the
	/// friend-ID page. Newlines are replaced only when the text gets truncated. For example,
	/// "ABCDEFGHIJ" on page 3 becomes "ABCDEFGH".
	/// </summary>
	protected override void _UpdateScene(float dt) {
		//code that needs to be called every frame goes here
		if(m_keyBoard != null) {
			if(m_currPageIndex == 1) {
				if(m_referralInputMesh != null) {
					if(m_keyBoard.text.Length > 8) {
						m_keyBoard.text = m_keyBoard.text.Substring(0, 8).Replace('\n', ' ');
					}
					m_referralInputMesh.text = m_keyBoard.text;
				}
			}else if(m_currPageIndex == 2) {
				if(m_sendInputMesh != null) {
					if(m_keyBoard.text.Length > 6) {
						m_keyBoard.text = m_keyBoard.text.Substring(0, 6).Replace('\n', ' ');
					}
					m_sendInputMesh.text = m_keyBoard.text;
				}
			}else if (m_currPageIndex == 3) {
				if(m_promoInputMesh != null) {
					if(m_keyBoard.text.Length > 8) {
						m_keyBoard.text = m_keyBoard.text.Substring(0, 8).Replace('\n', ' ');
					}
					m_promoInputMesh.text = m_keyBoard.text;
				}
			}
			// When the keyboard closes on page 2, the friend ID switches from the small
			// placeholder font to the large font, and the check mark reflects whether the ID is
			// valid.
			if(!m_keyBoard.active) {
				m_keyBoard = null;
				if(m_currPageIndex == 2) {
					m_sendInputMesh.fontSize = 70;
					UtilityLib.SafeSetActive(m_sendCheckObj, IsValidPlayerID(m_sendInputMesh.text));
				}
			}
		}
	}
	
	/// <summary>
	/// Each time the scene resumes, WillReset is cleared and any pending second referral popup is
	/// shown.
	/// </summary>
	protected override void _UnpauseScene() {
		GameParam.WillReset = false;
		if(m_callPopup && SceneManager.Instance != null) {
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.REFERRAL_POPUP_TWO, "朋友推薦碼", string.Empty);
			m_callPopup = false;
		}
	}
	
	protected override void _DisposeScene() {
		//code that you want called when you are leaving the scene
		GameParam.WillReset = true;
	}
	
	/// <summary>
	/// On page 0 the scene is left after a black fade, with UI input turned off so nothing is
	/// pressed during the transition. Any other page returns to page 0. The cancel sound plays in
	/// both cases.
	/// </summary>
	public override void OnDeviceBackButtonPress() {
		//back button on android or escape key of desktop exists scene
		
		if(m_currPageIndex == 0) {
			UIManager.IsActive = false;
			TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate (){
				if(SceneManager.Instance != null) {
					SceneManager.Instance.ExitCurrentScene();
				}
			});
		}else {
			_ChangePage(0);
		}
		if(SoundManager.Instance != null) {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Cancel);
		}
	}
	
	
	//BUTTON DELEGATES
	private void _OnCopyIdPress() {
		// A temporary TextEditor holding the player ID is selected and copied, which puts the ID
		// on the system clipboard.
		TextEditor te = new TextEditor();
		te.content = new GUIContent(DataManager.Instance.GetPlayerID());
		te.SelectAll();
		te.Copy();
	}
	
	private void _OnInfoButtonPress() {
		if(SoundManager.Instance != null) {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
		}
		if(m_currPageIndex == 1) {
			if(SceneManager.Instance != null) {
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.REFERRAL_POPUP_ONE, "朋友推薦碼", string.Empty);
				m_callPopup = true;//this is through for the call back
			}
		}else if(m_currPageIndex == 2) {
			if(SceneManager.Instance != null) {
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.REFERRAL_POPUP, "關於朋友引薦", string.Empty);
			}
		}
	}
	
	private void _OnInputSpacePress() {
		GameParam.WillReset = false;
		// Opens an empty NamePhonePad keyboard with autocorrection, multiline and secure input off
		// and the alert style on. _UpdateScene routes its text by the current page.
		m_keyBoard = TouchScreenKeyboard.Open(string.Empty , TouchScreenKeyboardType.NamePhonePad, false, false, false, true);
	}
	
	/// <summary>
	/// Checks run in a fixed order: the debug backup code first, then the birthday unlock codes,
	/// and only then DataManager's promo codes, which grant gems.
	/// </summary>
	private void _OnRedeemPromoCodeButtonPress() {
		if(m_promoInputMesh == null) {
			return;
		}
		if(DataManager.Instance != null) {
			string name = (string)DataManager.Instance.Get(DataManager.DataID.PlayerName);
			// For a player whose name contains "debug", a code matching _LoadSecretData restores
			// the save backup and quits the application.
			if(name.Contains("debug")) {
				if(_LoadSecretData(m_promoInputMesh.text)) {
					DataManager.Instance.LoadSaveDataBackup();
					
					Application.Quit();
					return;
				}
			}
			
			bool success = false;
			string descstr = "成功";
			
			// A match on character index 0 to 25 unlocks that character's birthday CG and returns
			// without granting any gems.
			int bdayUnlockId = _RedeemBdayUnlock(m_promoInputMesh.text);
			if(bdayUnlockId >= 0) {
				const int CHAR_COUNT = 26;
				if(bdayUnlockId < CHAR_COUNT) {
					Character chara = CharacterManager.Instance.CharacterList[bdayUnlockId];
					descstr = "解開" + chara.CharacterName + "的生日當天。";
					DatabaseManager.Instance.SetCanSeeBdayCG(bdayUnlockId, true);
					SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "成功", descstr);
					return;
				}
			}
		
			// Each redeem ID maps to a gem amount. A negative ID fails and leaves gems at 0. ID 0
			// also sets a timestamp. For example, ID 6 grants 300 gems and also takes the ads-off
			// branch below.
			int successId = DataManager.Instance.ReedemCode(m_promoInputMesh.text);
			int gems = 0;
			success = successId >= 0;
			switch(successId) {
			case 0:
				gems = 1;
				DataManager.Instance.SetTimeStamp(true);
				break;
			case 1:
				gems = 50;
				break;
			case 2:
				gems = 250;
				break;
			case 3:
				gems = 50;
				break;
			case 4:
				gems = 250;
				break;
			case 5:
				gems = 50;
				break;
			case 6:
				gems = 300;
				break;
			case 7:
				gems = 500;
				break;
			case 8:
				gems = 1000;
				break;
			case 9:
				gems = 1000;
				break;
			case 10:
				gems = 2000;
				break;
			case 11:
				gems = 2000;
				break;
			case 12:
				gems = 3000;
				break;
			case 13:
				gems = 4000;
				break;
			case 14:
				gems = 5000;
				break;
			case 15:
				gems = 6000;
				break;
			default:
				break;
			}
			// IDs 4 to 7 hide the banner and turn ads off, both for this session and in the stored
			// flag.
			if(successId > 3 && successId < 8) {
				
				if(AdManager.Instance != null) {
					AdManager.Instance.HideBanner();
				}
				GameParam.IsAdsOn = false;
				
				if(DatabaseManager.Instance != null) {
					DatabaseManager.Instance.SetIntegerValue(DatabaseManager.IntBoolID.IS_ADS_ON, false);
					
				}
			}
			
			descstr += "您將收到 " + gems + " 寶石。";
			// This also runs on failure, when gems is 0.
			DataManager.Instance.IncreaseGems(gems);
			if(success) {
				_UpdateCounts();
				GameScene.Instance._UpdateCounts(true);
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "成功!", descstr);
				if(SoundManager.Instance != null) {
					SoundManager.Instance.PlaySFX(SoundManager.SfxID.Buy);
				}
			}else {
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "失敗", "該代碼無法識別。");
				if(SoundManager.Instance != null) {
					SoundManager.Instance.PlaySFX(SoundManager.SfxID.Error);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the CRC32 of a fixed prefix, the player ID and "-1" as 8 lowercase hex characters,
	/// and needs an exact match. An entered code with uppercase letters never matches.
	/// </summary>
	private bool _LoadSecretData(string code) {
		string str = "805ssl" + DataManager.Instance.GetPlayerID() + "-1";
		byte[] buffer = Encoding.UTF8.GetBytes(str);
		Crc32 crc32 = new Crc32();
		byte[] crcHash = crc32.ComputeHash(buffer);
		string hex = BitConverter.ToString(crcHash).Replace("-", string.Empty).ToLower();
		if(hex.Equals(code)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tries suffixes "0" to "25" after the same prefix and player ID as _LoadSecretData, and
	/// returns the first index whose digest equals the code. Returns -1 when none matches. Each
	/// code is therefore tied to both one player and one character.
	/// </summary>
	private int _RedeemBdayUnlock(string code) {
		const int CHAR_COUNT = 26;
		
		int charIndex = -1;
		
		string str = "";
		string hex = "";
		byte[] buffer = new byte[0];
		Crc32 crc32 = new Crc32();
		byte[] crcHash = new byte[0];
		for(int i = 0; i < CHAR_COUNT; ++i) {
			str = "805ssl" + DataManager.Instance.GetPlayerID() + i.ToString();
			buffer = Encoding.UTF8.GetBytes(str);
			crc32 = new Crc32();
			crcHash = crc32.ComputeHash(buffer);
			hex = BitConverter.ToString(crcHash).Replace("-", string.Empty).ToLower();
			if(hex.Equals(code)) {
				charIndex = i;
				break;
			}
		}
		
		return charIndex;
	}
	
	/// <summary>
	/// A code is accepted only when it passes _CheckIfReferral for this player and is not already
	/// among the stored codes.
	/// </summary>
	private void _OnRedeemReferCodeButtonPress() {
		
		if(m_referralInputMesh == null) {
			return;
		}
		if(_CheckIfReferral(m_referralInputMesh.text)) {//if this is a valid password
			string prevCodes = DatabaseManager.Instance.GetStringValue(DatabaseManager.StringID.FRIEND_CODES);
			// Every stored code is exactly 8 characters, so the count of earlier redemptions is
			// the length divided by 8.
			int codeLength = prevCodes.Length / 8;//(timestamp + signature)
			for(int i = 0; i < codeLength; ++i) {
				if(prevCodes.Substring(i*8, 8) == m_referralInputMesh.text) {
					SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "失敗", "代碼已經被使用過。");
					if(SoundManager.Instance != null) {
						SoundManager.Instance.PlaySFX(SoundManager.SfxID.Error);
					}
					return;
				}
			}
			
			string descstr = string.Empty;
			
			int gems = 0;
			
			descstr = "成功";
			// Rewards depend on how many codes were redeemed before this one: the 1st gives 50,
			// the 5th 250, the 10th 500 and the 100th 5000. These match the bar's milestones.
			// Other codes give nothing but are still recorded.
			if(codeLength == 0) {
				gems = 50;
			}else if(codeLength == 4) {
				gems = 250;
			}else if(codeLength == 9) {
				gems = 500;
			}else if(codeLength == 99) {
				gems = 5000;
			}
			if(gems > 0) {
				descstr += "您將收到 " + gems + " 寶石。";
				DataManager.Instance.IncreaseGems(gems);
				_UpdateCounts();
				GameScene.Instance._UpdateCounts(true);
				if(SoundManager.Instance != null) {
					SoundManager.Instance.PlaySFX(SoundManager.SfxID.Buy);
				}
			}
			
			// The code is appended after the duplicate check, then the bar is redrawn from the new
			// count.
			DatabaseManager.Instance.SetStringValue(DatabaseManager.StringID.FRIEND_CODES, prevCodes + m_referralInputMesh.text);
			_UpdateBar();
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "成功!", descstr);
			if(SoundManager.Instance != null) {
				SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
			}
		}else {
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "失敗", "該代碼無法識別。");
			if(SoundManager.Instance != null) {
				SoundManager.Instance.PlaySFX(SoundManager.SfxID.Error);
			}
		}
	}
	
	private void _OnSendPlayerIDButtonPress() {
		// Only a friend ID that passes validation opens a mailto message holding both player IDs.
		// Otherwise an error popup is shown.
		if(IsValidPlayerID(m_sendInputMesh.text)) {
			if(SoundManager.Instance != null) {
				SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
			}
			
			string strURI = _EscapeStringURL("promo@studio.example");//When Escaping URL
			string strSubject = _EscapeStringURL("Referral Code Request");//When Escaping URL
			string strBody = "My Player ID: <" + DataManager.Instance.GetPlayerID() + ">" + 
						"\nMy Friend's Player ID: <" + m_sendInputMesh.text + ">";
			strBody += "\n\nPlease do not alter the contents of this email.";
			Application.OpenURL("mailto:" + strURI + "?subject=" + strSubject + "&body=" + _EscapeStringURL(strBody));
		}else {
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "錯誤", "朋友的玩家ID是無效的。");
			if(SoundManager.Instance != null) {
				SoundManager.Instance.PlaySFX(SoundManager.SfxID.Error);
			}
		}
	}
	
	private void _OnSendManyPlayerIDButtonPress() {
		if(SceneManager.Instance != null) {
			// The popup object and the current text are the two parameters that
			// ReferralPopupScene._InitializeScene requires. The text is used there only if it is a
			// valid ID.
			SceneManager.Instance.SetCurrentSceneChild<ReferralPopupScene>(m_sendPopupObj, m_sendInputMesh.text);
		}
		if(SoundManager.Instance != null) {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
		}
	}
	
	/// <summary>
	/// EscapeURL form-encodes spaces as '+'. A mailto body needs percent encoding, so each '+' is
	/// swapped for %20, and spaces then arrive as spaces.
	/// </summary>
	private string _EscapeStringURL(string s) {
		if(string.IsNullOrEmpty(s)) {
			return string.Empty;
		}
		return WWW.EscapeURL(s).Replace("+","%20");
	}
	
	/// <summary>
	/// Every page change resets all three inputs to their placeholders in the small font and hides
	/// the send check mark. WillReset ends up true only on page 0.
	/// </summary>
	private void _ChangePage(int newPage) { 
		if(m_upperObjects == null || m_middleObjects == null) {
			return;
		}
		
		m_currPageIndex = newPage;
		
		m_sendInputMesh.fontSize = 40;
		m_sendInputMesh.text = "輸入朋友的玩家ID這裡";
		UtilityLib.SafeSetActive(m_sendCheckObj, false);
		m_referralInputMesh.text = "在此輸入代碼";
		m_promoInputMesh.text = "在此輸入代碼";
		GameParam.WillReset = false;
		
		// Exactly one upper group and one middle group are visible: the pair whose index equals
		// the new page.
		for(int i = 0; i < 4; ++i) {
			m_upperObjects[i].SetActive(i == m_currPageIndex);
			m_middleObjects[i].SetActive(i == m_currPageIndex);
		}
		
		m_lowerLeftObj.SetActive(false);
		m_playerIDObj.SetActive(false);
		m_barObj.SetActive(true);
		
		// Page 0 shows the ID frame higher up, page 1 shows the bar and counters, page 2 shows the
		// lower ID frame, and page 3 shows the lower ID frame and counters.
		switch (m_currPageIndex) {
		case 0:
			GameParam.WillReset = true;
			m_playerIDObj.SetActive(true);
			m_barObj.SetActive(false);
			m_playerIDObj.transform.localPosition = new Vector3(0, 283.88f);
			break;
		case 1:
			m_lowerLeftObj.SetActive(true);
			break;
		case 2:
			m_playerIDObj.SetActive(true);
			m_playerIDObj.transform.localPosition = new Vector3(0, 364.36f);
			m_barObj.SetActive(false);
			break;
		case 3:
			m_playerIDObj.SetActive(true);
			m_lowerLeftObj.SetActive(true);
			m_barObj.SetActive(false);
			m_playerIDObj.transform.localPosition = new Vector3(0, 364.36f);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Draws progress from the number of stored codes. Below 10, the bar covers milestones 1, 5 and
	/// 10, and remainder is the distance to the nearest unreached one. For example, 3 codes give a
	/// fill of 0.3, marker 0 yellow, marker 1 white, and min(5-3, 10-3) = 2 to the next reward.
	/// </summary>
	private void _UpdateBar() {
		if(DatabaseManager.Instance == null || m_barFillTrans == null || m_barObjects == null) {
			return;
		}
		
		string prevCodes = DatabaseManager.Instance.GetStringValue(DatabaseManager.StringID.FRIEND_CODES);
		int numInvited = prevCodes.Length / 8;
		
		float fillAmount = 0f;
		int remainder = 100;
		
		for(int i = 0; i < 3; ++i) {
			m_barCheckObjects[i].SetActive(false);
		}

		// With 0 codes, the fill is 0 and remainder is 1.
		if(numInvited < 10) {
			
			fillAmount = numInvited / 10f;
			
			if(numInvited < 1) {
				m_barObjects[0].vectorGraphics = m_whitePopup;
				remainder = 1 - numInvited;
			}else {
				m_barObjects[0].vectorGraphics = m_yellowPopup;
				m_barCheckObjects[0].SetActive(true);
			}
			if(numInvited < 5) {
				m_barObjects[1].vectorGraphics = m_whitePopup;
				if(5 - numInvited < remainder) {
					remainder = 5 - numInvited;
				}
			}else {
				m_barObjects[1].vectorGraphics = m_yellowPopup;
				m_barCheckObjects[1].SetActive(true);
			}
			if(numInvited < 10) {
				if(10 - numInvited < remainder) {
					remainder = 10 - numInvited;
				}
			}
		}else {//100 people
			fillAmount = numInvited / 100f;
			
			m_barObjects[0].vectorGraphics = m_yellowPopup;
			m_barCheckObjects[0].SetActive(true);
			m_barObjects[1].gameObject.SetActive(false);
			
			if(numInvited < 100) {
				m_barObjects[2].vectorGraphics = m_whitePopup;
				remainder = 100 - numInvited;
			}else {
				m_barObjects[2].vectorGraphics = m_yellowPopup;
				m_barCheckObjects[2].SetActive(true);
				remainder = 0;
			}
			UtilityLib.ChangeText(m_barObjects[0].transform.FindChild("text"), "500");
			UtilityLib.ChangeText(m_barObjects[2].transform.FindChild("text"), "5000");
		}
		UtilityLib.ChangeText(m_rewardMesh, remainder.ToString() + " 下一獎勵");
		
		Vector3 fillScale = m_barFillTrans.localScale;
		fillScale.x = Mathf.Clamp(fillAmount, 0f, 1f) * MAX_FILL_SCALE;
		m_barFillTrans.localScale = fillScale;
	}
	
	/// <summary>
	/// Counts are clamped to the game's maximums. Changes after the first call animate from the
	/// last shown value, while the first call writes the text at once. Unchanged values are left
	/// alone.
	/// </summary>
	private void _UpdateCounts(bool isFirst = false) {
		if(m_coinTextMesh != null) {
			// The stored value is unwrapped through SecureInt before being cast to int.
			int newCoins = Mathf.Clamp((int)(SecureInt) DataManager.Instance.Get(DataManager.DataID.Coins), 0, GameParam.MAX_COINS);
			if(newCoins != m_oldCoins && !isFirst) {
				AnimationLib.CountAnimation(m_coinTextMesh, m_oldCoins, newCoins, 1f);
			}else if(newCoins != m_oldCoins) {
				m_coinTextMesh.text = newCoins.ToString();
			}
			
			m_oldCoins = newCoins;
		}
		
		if(m_gemTextMesh != null) {
			int newGems = Mathf.Clamp((int)(SecureInt) DataManager.Instance.Get(DataManager.DataID.Gems), 0, GameParam.MAX_GEMS);
			if(newGems != m_oldGems && !isFirst) {
				AnimationLib.CountAnimation(m_gemTextMesh, m_oldGems, newGems, 1f);
			}else if(newGems != m_oldGems) {
				m_gemTextMesh.text = newGems.ToString();
			}
			
			m_oldGems = newGems;
		}
	}
	
	/// <summary>
	/// A referral code is 4 stamp characters followed by 4 signature characters. The signature must
	/// equal the first 4 hex characters of the CRC of this player's ID, the stamp and PASSWORD_TWO,
	/// so a code only works for the player it was made for.
	/// </summary>
	private bool _CheckIfReferral(string code) {
		if(string.IsNullOrEmpty(code) || code.Length != 8) {//we are storing the time stamp and the signature
			return false;
		}
		
		string timeStamp = code.Substring(0, 4);
		string signature = code.Substring(4);
		
		string correctSignature = _HashString(DataManager.Instance.GetPlayerID() + timeStamp + PASSWORD_TWO);
		
		return correctSignature.Substring(0, 4) == signature;
	}
	
	/// <summary>
	/// The stamp is the first 4 hex characters of the CRC of yourIdentifier and PASSWORD_TWO. The
	/// signature is made from friendIdentifier and the stamp. The resulting 8-character code passes
	/// _CheckIfReferral for a player whose ID equals friendIdentifier.
	/// </summary>
	private static string _GenerateNewFriendCode(string friendIdentifier, string yourIdentifier) {
		
		if(string.IsNullOrEmpty(friendIdentifier)) {
			return string.Empty;
		}
		
		string timeStamp = _HashString(yourIdentifier + PASSWORD_TWO);//generate a number off the identifier
		string signature = _HashString(friendIdentifier + timeStamp.Substring(0, 4) + PASSWORD_TWO);//generate password 
		return timeStamp.Substring(0, 4) + signature.Substring(0, 4);
	}
	
	/// <summary>
	/// Decodes the ID from base 60 and re-encodes it as hex padded to 8 characters. The last 4 hex
	/// characters must then match the signature that PASSSWORD_THREE gives for the first 4. Any
	/// exception is logged and the ID is treated as invalid.
	/// </summary>
	public static bool IsValidPlayerID(string playerID) {
		if(string.IsNullOrEmpty(playerID)) {
			return false;
		}
		try {
			// BASE_STRING has no 'o' or 'O', so both letters are read as zero before decoding.
			playerID = playerID.Replace("O", "0").Replace("o", "0");
			// A character not in BASE_STRING makes the decode return 0, which re-encodes as "0"
			// with no padding. Substring(0, 4) then throws, and the catch returns false.
			long brokenPlayerID = _ArbitraryToDecimalSystem(playerID, 60);
			string brokenUniIden = _DecimalToArbitrarySystem(brokenPlayerID, 16);
			string timeStamp = brokenUniIden.Substring(0, 4);
			string signature = brokenUniIden.Substring(4);
			string correctSignature = _HashString(PASSSWORD_THREE + timeStamp + PASSWORD_TWO);
			
			return (correctSignature.Substring(0, 4) == signature);
		}catch (Exception e) {
			Debug.LogError(e);
		}
		return false;
	}
	
	/// <summary>
	/// Hashes the device identifier with PASSWORD_ONE and turns it into an 8-hex code that passes
	/// the PASSSWORD_THREE check. That code is read as a number up to 4294967295 and written in
	/// base 60. Because 60^5 = 777600000 and 60^6 is larger than that maximum, the result has 5 or
	/// 6 characters after left padding to 5. This is why friend-ID inputs accept 5 or 6 characters.
	/// </summary>
	public static string GetLengthFiveIdentifier(string devUniIden) {
		if(string.IsNullOrEmpty(devUniIden)) {
			return string.Empty;
		}
		string uniIden = _HashString(devUniIden + PASSWORD_ONE);
		uniIden = _GenerateNewFriendCode(PASSSWORD_THREE, uniIden);
		long playerId = _ArbitraryToDecimalSystem(uniIden, 16);
		string secId = _DecimalToArbitrarySystem(playerId, 60);
		int remainder = 5 - secId.Length;
		string extraZeroes = string.Empty;
		if(remainder > 0) {
			for(int i = 0; i < remainder; ++i) {
				extraZeroes += "0";
			}
		}
		return extraZeroes + secId;
	}
	
	/// <summary>
	/// Subtracts limit until the value is no longer above it. For example, 25 with limit 10 goes to
	/// 15 and then to 5. A value equal to limit, or any value at or below it, is returned
	/// unchanged.
	/// </summary>
	static long _LimitDecValue(long longVal, long limit) {
		while(longVal > limit) {
			longVal -= limit;
		}
		return longVal;
	}
	
	/// <summary>
	/// CRC32 yields 4 bytes, which become 8 lowercase hex characters. Callers rely on at least the
	/// first 4. Empty input returns an empty string.
	/// </summary>
	static string _HashString(string toHash) {
		string hex = string.Empty;
		if(string.IsNullOrEmpty(toHash)) {
			return hex;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(toHash);
		Crc32 crc32 = new Crc32();
		byte[] crcHash = crc32.ComputeHash(bytes);
		hex = BitConverter.ToString(crcHash).Replace("-", string.Empty).ToLower();
		return hex;
	}
	
	/// <summary>
	/// Uses repeated division without flooring the quotient. Each (int) cast drops the fraction, so
	/// the digits still come out right. For example, 255 in base 16: 255 % 16 = 15 gives 'f', then
	/// 15.9375 % 16 truncates to 15 for another 'f', then 0.996 stops the loop, giving "ff".
	/// </summary>
	private static string _DecimalToArbitrarySystem(double decimalNumber, double radix) 
	{
		//Check for a valid radix 
		const int RADIX_MIN = 2;
		int RADIX_MAX = BASE_STRING.Length;
		if (radix < RADIX_MIN || radix > RADIX_MAX) 
		{ 
			//this just means we don't want to do anything
			Debug.Log("unsupported radix"); 
			return string.Empty; 
		} 
    	
		//Calculate
		const int QUOTIENT_MAX = 64;
		// Zero returns "0" early, before the base-16 padding below is applied.
		if (decimalNumber == 0) 
			return "0"; 
    
		int index = QUOTIENT_MAX - 1;  
		
		double currentQuotient = decimalNumber;  
		char[] charArray = new char[QUOTIENT_MAX]; 
		while ((int)currentQuotient != 0) 
		{ 
			int remainder = (int)(currentQuotient % radix); 
			
			charArray[index--] = BASE_STRING[remainder]; 
			
			currentQuotient = currentQuotient / radix; 
		} 
		// Digits fill the 64-slot buffer from its end, so the used slots start just after the
		// final index.
		string arbitraryNumber = new string(charArray, index + 1, QUOTIENT_MAX - index - 1); 
		if (decimalNumber < 0) 
		{ 
			arbitraryNumber = "-" + arbitraryNumber; 
		} 
		string prefix = string.Empty;
		const int CODE_LENGTH = 8;
		// Base-16 results are left padded with zeros to 8 characters. For example, "ff" becomes
		// "000000ff", so the callers' 4 plus 4 split always works.
		if((int)radix == 16 && arbitraryNumber.Length < CODE_LENGTH) {
			int remainder = CODE_LENGTH - arbitraryNumber.Length;
			if(remainder > 0) {
				for(int i = 0; i < remainder; ++i) {
					prefix += "0";
				}
			}
		}
	
		return prefix + arbitraryNumber;
	}
	
	/// <summary>
	/// Reads digits from right to left. Each digit's value is its index in BASE_STRING: 0 to 9 for
	/// digits, 10 to 34 for lowercase and 35 to 59 for uppercase, so decoding is case sensitive.
	/// For example, "1a" in base 60 gives 1*60 + 10 = 70. A leading '-' negates the result, and any
	/// unknown character logs and returns 0.
	/// </summary>
	private static long _ArbitraryToDecimalSystem(string number, int radix) 
	{ 
		//Check for a valid radix 
		const int RADIX_MIN = 2;
		int RADIX_MAX = BASE_STRING.Length;
		if (radix < RADIX_MIN || radix > RADIX_MAX) 
		{ 
			Debug.Log("unsupported radix"); 
			return 0; 
		} 
    
		if(string.IsNullOrEmpty(number)) {
			return 0;
		}
		//Calculate
		long decimalValue = 0; 
		
		long digit = 1; 
		for (int i = number.Length - 1; i >= 0; i--) 
		{ 
			char character = number[i]; 
        
			if (i == 0 && character == '-') 
			{ 
				decimalValue = -decimalValue; 
				break; 
			} 
			
			int index = BASE_STRING.IndexOf(character); 
			if (index == -1) 
			{ 
				Debug.Log("char not in system"); 
				return 0;
			} 
			
			decimalValue += index * digit; 
			digit *= radix; 
		} 
		return decimalValue; 
	} 
	
	/// <summary>
	/// Child scene for sending several friend IDs in one email. It has no prefab of its own and
	/// drives the bulk popup object that belongs to the parent scene.
	/// </summary>
	private class ReferralPopupScene : Scene {
		#region private vars
		GameObject m_rootObj = null;
		TextMesh[] m_meshArray = null;
		
		GameObject[] m_checkArray = null;
		
		TouchScreenKeyboard m_keyBoard = null;
		
		int m_meshIndex = -1;
		
		private const string DEFAULT_INPUT = "輸入朋友的玩家ID這裡";
		#endregion
		
		/// <summary>
		/// Needs exactly two parameters, the popup root and the parent's current input text. Any
		/// other count returns with m_rootObj null, so _HasInitializeScene reports false.
		/// </summary>
		protected override void _InitializeScene(params object[] param) {
			//param[0] root
			//param[1] input string
			
			if(param.Length != 2) {
				return;
			}
			m_rootObj = (GameObject) param[0];
			
			string input = (string) param[1];
			
			m_rootObj.SetActive(true);
			
			UILib.AutoPositionOnScreen(m_rootObj);
			
			UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("bg"), new Vector3(Screen.width, Screen.height, 1));
			
			Transform backButtonTrans = m_rootObj.transform.FindChild("UPPER_LEFT/back button");
			if(backButtonTrans != null) {
				UIButton tempButton = UILib.AddDefaultButton(backButtonTrans, OnDeviceBackButtonPress);
				tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BackButtonPress));
			}
			
			Transform sendButtonTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/send button");
			if(sendButtonTrans != null) {
				UIButton tempButton = UILib.AddDefaultButton(sendButtonTrans, _SendEmail);
				tempButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedLongButtonPress));
				
				Transform textTrans = sendButtonTrans.FindChild("text");
				MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
				tempButton.HoverOffDeleg = delegate() {
					textTrans.localPosition = new Vector3(2.16f, 6.91f, 0f);
					textMesh.enabled = true;
				};
				tempButton.HoverOverDeleg = delegate() {
					textTrans.localPosition = new Vector3(2.16f, -1.57f, 0f);
					textMesh.enabled = false;
				};
			}
			
			m_meshArray = new TextMesh[5];
			m_checkArray = new GameObject[5];
			
			for(int i = 0; i < 5; ++i) {
				Transform inputSpaceTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/" + i.ToString());
				if(inputSpaceTrans != null) {
					// The loop variable is shared by every delegate made in a for loop, so each
					// slot copies it into its own local before capturing it.
					int index = i;
					UILib.AddDefaultButton(inputSpaceTrans, delegate() {
						_OnInputButtonPress(index);
					});
				
					m_meshArray[i] = inputSpaceTrans.FindChild("text").GetComponent<TextMesh>();
					m_meshArray[i].fontSize = 40;
					m_meshArray[i].text = DEFAULT_INPUT;
					m_checkArray[i] = inputSpaceTrans.FindChild("check").gameObject;
					m_checkArray[i].SetActive(false);
					// Slot 0 is prefilled with the parent page's text only if that text is a valid
					// ID.
					if(i == 0 && ReferralScene.IsValidPlayerID(input)) {
						m_meshArray[i].text = input;
						m_checkArray[i].SetActive(true);
						m_meshArray[i].fontSize = 70;
					}
				}
			}
		}
	
		/// <summary>
		/// The open keyboard writes into the slot chosen last, capped at 6 characters. On close,
		/// empty text goes back to the placeholder. Otherwise the large font is used and that
		/// slot's check mark shows whether the ID is valid.
		/// </summary>
		protected override void _UpdateScene(float dt) {
			if(m_keyBoard != null) {
				TextMesh mesh = null;
				if(m_meshArray != null) {
					mesh = m_meshArray[m_meshIndex];
				}
				if(mesh != null) {
					if(m_keyBoard.text.Length > 6) {
						m_keyBoard.text = m_keyBoard.text.Substring(0, 6).Replace('\n', ' ');
					}
					mesh.text = m_keyBoard.text;
				}
				if(!m_keyBoard.active) {
					m_keyBoard = null;
					if(string.IsNullOrEmpty(mesh.text)) {
						mesh.text = DEFAULT_INPUT;
						mesh.fontSize = 40;
					}else {
						mesh.fontSize = 70;
						UtilityLib.SafeSetActive(m_checkArray[m_meshIndex], ReferralScene.IsValidPlayerID(mesh.text));
					}
				}
			}
		}
		
		protected override bool _HasInitializeScene() {
			//return true if the scene has been initialized
			if(m_rootObj == null) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Hides the shared popup object before leaving, so it stays hidden when the parent page is
		/// shown again.
		/// </summary>
		public override void OnDeviceBackButtonPress() {
			if(SceneManager.Instance != null) {
				m_rootObj.SetActive(false);
				SceneManager.Instance.ExitCurrentScene();
			}
		}
		
		/// <summary>
		/// Records which slot the next keyboard session edits, then opens the same keyboard type as
		/// the parent scene.
		/// </summary>
		private void _OnInputButtonPress(int index) {
			GameParam.WillReset = false;
			m_meshIndex = index;
			m_keyBoard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.NamePhonePad, false, false, false, true);
		}
		
		/// <summary>
		/// Only slots holding 5 or 6 characters are considered, and other text is skipped without
		/// notice. The first invalid ID of that length aborts with an error. If no slot qualifies,
		/// no email is opened.
		/// </summary>
		private void _SendEmail() {
			string strURI = _EscapeStringURL("promo@studio.example");//When Escaping URL
			string strSubject = _EscapeStringURL("Referral Code Request");//When Escaping URL
			string strBody = "My Player ID: <" + DataManager.Instance.GetPlayerID() + ">";
			bool hasValidAtLeastOnce = false;
			if(m_meshArray != null) {
				for(int i = 0; i < 5; ++ i) {
					if(m_meshArray[i] != null) {
						if(m_meshArray[i].text.Length == 5 || m_meshArray[i].text.Length == 6) {
							if(!ReferralScene.IsValidPlayerID(m_meshArray[i].text)) {
								SceneManager.Instance.SetCurrentSceneChild<GenericScene>(GenericScene.SetupType.GENERIC_ONE, "錯誤", 
								"朋友的玩家ID" + m_meshArray[i].text + " 是無效的。");
								return;
							}
							strBody += "\nMy Friend's Player ID: <" + m_meshArray[i].text + ">";
							hasValidAtLeastOnce = true;
						}
					}
				}
			}
			if(!hasValidAtLeastOnce) {
				return;
			}
			strBody += "\n\nPlease do not alter the contents of this email.";
			Application.OpenURL("mailto:" + strURI + "?subject=" + strSubject + "&body=" + _EscapeStringURL(strBody));
		}
		
		/// <summary>
		/// Same escaping as the parent's helper. Spaces become %20 rather than '+' for the mailto
		/// link.
		/// </summary>
		private string _EscapeStringURL(string s) {
			if(string.IsNullOrEmpty(s)) {
				return string.Empty;
			}
			return WWW.EscapeURL(s).Replace("+","%20");
		}
	}
}
