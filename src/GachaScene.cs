/*
 * Runs a one-roll prize machine scene. _InitializeScene finds the scene's objects under the loaded
 * root, wires the buttons and shows the coin and gem totals. A knob press turns the knob, and
 * _UpdateScene times the ball shake and drops the prize ball. _ResultAnimation then opens the ball
 * while _GachaRoll picks and credits a random reward, and the OK button saves and leaves.
 * m_isKnobPressed is the shared lock: once it is set, the knob, back, cancel and device back paths
 * no longer act, so OK is the only exit. Without internet, an error popup replaces the machine
 * until _UpdateScene sees the check succeed.
 */
using System.Collections.Generic;
using PRIRORA.Animation;
using PRIRORA.Security;
using PRIRORA.UI;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SVGImporter;

public class GachaScene : Scene
{
	/// <summary>
	/// Scene root loaded from the GachaRoot prefab; _HasInitializeScene reports success only when
	/// it is set.
	/// </summary>
	private GameObject m_rootObj;

	private GameObject m_frameObj;
	private GameObject m_resultObj;
	private GameObject m_errorObj;
	private UIButton m_okButton;
	/// <summary>
	/// Every active Transform under "balls", including "balls" itself; each one gets its own shake
	/// when the knob turns.
	/// </summary>
	private List<Transform> m_ballsInMachine;
	/// <summary>
	/// Shake animations running after the knob turns; null means no shake is in progress, and
	/// _UpdateScene sets it back to null once the shakes are deleted.
	/// </summary>
	private List<AnimationBehavior> m_ballShake;
	/// <summary>
	/// Stars inside the prize ball, matched by index to m_starsPos when they spread out.
	/// </summary>
	private List<Transform> m_starsToMove;
	private List<Transform> m_starsPos;
	/// <summary>
	/// Seconds of shake left, counted down in _UpdateScene; set to 0.75 when the shakes start.
	/// </summary>
	private float m_timeShake;

	private Transform m_ballPrize;
	private Transform m_ballPrizeTop;
	private SVGRenderer m_ballPrizeGlowRend;
	private Transform m_ballPrizeBot;
	/// <summary>
	/// Marker whose local position is where the prize ball lands after the shake.
	/// </summary>
	private Transform m_ballPrizeTargetPos1;

	private Transform m_knob;
	private UIButton m_knobButton;
	private Transform m_hiddenLabelsResults;

	private SpriteRenderer m_resultBG;
	private TextMeshPro m_prizeLabel;
	private SVGRenderer m_prizeIcon;
	private SpriteRenderer m_prizeIconSprite;

	private SVGRenderer m_fingerRend;
	private AnimationBehavior m_fingerAnim;
	/// <summary>
	/// Seconds without a knob press before the finger hint starts to flicker.
	/// </summary>
	private float m_idleTime = 2.0f;

	private TextMeshPro m_coinTextMesh;
	private TextMeshPro m_gemTextMesh;
	/// <summary>
	/// Last totals shown; -1 lies outside the clamped range of 0 to max, so the first _UpdateCounts
	/// always writes the text.
	/// </summary>
	private int m_oldCoins = -1;
	private int m_oldGems = -1;

	/// <summary>
	/// Set by the first knob press and never cleared in this class; it blocks further knob presses
	/// and every _OnExitScene call.
	/// </summary>
	private bool m_isKnobPressed;

	/// <summary>
	/// Builds the scene from the GachaRoot prefab and wires nothing if the prefab or DataManager is
	/// missing. Each child is looked up by path and skipped when absent, so a missing optional
	/// child only disables its own feature.
	/// </summary>
	protected override void _InitializeScene(params object[] param)
	{
		GameParam.WillReset = false;

		m_rootObj = ResourceLoader.GetResource (PrefabID.GachaRoot);
		if (m_rootObj == null
			|| DataManager.Instance == null) 
		{
			return;
		}

		UILib.AutoPositionOnScreen (m_rootObj);

		//Setup Background
		UtilityLib.SetLossyScale (m_rootObj.transform.FindChild ("bg"), new Vector3 (Screen.width, Screen.height, 1));

		// UPPER_LEFT
		UtilityLib.SafeSetActive (m_rootObj.transform.FindChild ("UPPER_LEFT"), true);

		Transform coinTrans = m_rootObj.transform.FindChild ("LOWER_LEFT/coin/text");
		if (coinTrans != null) 
		{
			m_coinTextMesh = coinTrans.GetComponent<TextMeshPro> ();
			AnimationLib.AddSparkleAnimations(coinTrans.parent.FindChild("sparkle root").gameObject, 1, 3);
		}

		Transform gemTrans = m_rootObj.transform.FindChild ("LOWER_LEFT/gem/text");
		if (gemTrans != null) 
		{
			m_gemTextMesh = gemTrans.GetComponent<TextMeshPro> ();
			AnimationLib.AddSparkleAnimations(gemTrans.parent.FindChild("sparkle root").gameObject, 1, 3);
		}

		// Update Labels
		_UpdateCounts (true);

		Transform frame = m_rootObj.transform.FindChild("MIDDLE_CENTER/frame");
		if (frame != null)
		{
			m_frameObj = frame.gameObject;

			Transform fingerTutTrans = frame.FindChild ("fingerTut");
			if (fingerTutTrans != null) 
			{
				m_fingerRend = fingerTutTrans.GetComponent<SVGRenderer> ();	
			}

			Transform ballsTrans = frame.FindChild ("balls");
			if (ballsTrans != null) 
			{
				// GetComponentsInChildren without includeInactive returns only active transforms
				// and includes ballsTrans itself, which is not filtered out here, unlike the two
				// star lists below.
				m_ballsInMachine = new List<Transform> ();
				Transform[] transBalls = ballsTrans.GetComponentsInChildren<Transform> ();
				foreach (Transform eachBall in transBalls) 
				{
					m_ballsInMachine.Add (eachBall);
				}
			}

			m_knob = frame.FindChild ("knob");
			if (m_knob != null) 
			{
				m_isKnobPressed = false;
				// The knob gets no hover animation; its only feedback is the rotation started in
				// _OnKnobPress.
				m_knobButton = UILib.AddDefaultButton (m_knob, _OnKnobPress);
				m_knobButton.SetAnimation (UIButton.HoverAnimTypes.NONE);
			}

			Transform finalStarsTrans = frame.FindChild ("starsPos");
			if (finalStarsTrans != null) 
			{
				m_starsPos = new List<Transform> ();
				Transform[] posStars = finalStarsTrans.GetComponentsInChildren<Transform> ();
				foreach (Transform eachPosStar in posStars) 
				{
					// Skips the container so that only the marker children count as positions;
					// their index order is matched against m_starsToMove.
					if (finalStarsTrans != eachPosStar)
					{
						m_starsPos.Add (eachPosStar);
					}
				}
			}

			m_ballPrize = frame.FindChild ("ballPrize");
			if (m_ballPrize != null) 
			{
				m_ballPrizeTop = m_ballPrize.FindChild ("top");
				m_ballPrizeBot = m_ballPrize.FindChild ("bottom");
				Transform glow = m_ballPrize.FindChild ("glow");
				if (glow != null) 
				{
					m_ballPrizeGlowRend = glow.GetComponent<SVGRenderer> ();
				}

				Transform starsTrans = m_ballPrize.FindChild ("stars");
				if (starsTrans != null) 
				{
					m_starsToMove = new List<Transform> ();
					// Inactive stars are included because they are only switched on at reveal time.
					Transform[] transStars = starsTrans.GetComponentsInChildren<Transform> (true);
					foreach (Transform eachStar in transStars) 
					{
						if (starsTrans != eachStar) 
						{
							m_starsToMove.Add (eachStar);
						}
					}
				}
			}

			m_ballPrizeTargetPos1 = frame.FindChild ("ballPrizeTargetPos1");
		}

		Transform resultTrans = m_rootObj.transform.FindChild ("MIDDLE_CENTER/resultPopup");
		if (resultTrans != null) 
		{
			m_resultObj = resultTrans.gameObject;
			Transform bgTrans = resultTrans.FindChild ("bg");
			if (bgTrans != null) 
			{
				UtilityLib.SetLossyScale (bgTrans, new Vector3 (Screen.width, Screen.height, 1));
				m_resultBG = bgTrans.GetComponent<SpriteRenderer> ();
			}

			Transform prizeLabelTrans = resultTrans.FindChild ("prizeLabel");
			if (prizeLabelTrans != null) 
			{
				m_prizeLabel = prizeLabelTrans.GetComponent<TextMeshPro> ();
				// The label starts fully transparent; _ResultAnimation fades it to opaque after
				// _GachaRoll has set its text.
				Color cl = m_prizeLabel.color;
				cl.a = 0;
				m_prizeLabel.color = cl;
			}

			Transform prizeIconTrans = resultTrans.FindChild ("prizeIcon");
			if (prizeIconTrans != null) {
				m_prizeIcon = prizeIconTrans.GetComponent<SVGRenderer> ();
			}

			Transform prizeIconSpriteTrans = resultTrans.FindChild ("prizeIconSprite");
			if (prizeIconSpriteTrans != null) {
				m_prizeIconSprite = prizeIconSpriteTrans.GetComponent<SpriteRenderer> ();
			}

			m_hiddenLabelsResults = resultTrans.FindChild ("hiddenLabels");
			if (m_hiddenLabelsResults != null) 
			{
				Transform okButtonTrans = m_hiddenLabelsResults.FindChild ("ok button");
				if (okButtonTrans != null) 
				{
					m_okButton = UILib.AddDefaultButton (okButtonTrans, _OnOkButtonPress);
					m_okButton.SetAnimation (UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource (SVGAssetID.BlueButtonPress));
					Transform textTrans = okButtonTrans.FindChild ("text");
					MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer> ();
					// On hover off the text returns to y 5 and shows; on hover over it drops to y
					// -3.48 and hides while the pressed sprite is swapped in.
					m_okButton.HoverOffDeleg = delegate() 
					{
						textTrans.localPosition = new Vector3(0,5,0);
						textMesh.enabled = true;
					};
					m_okButton.HoverOverDeleg = delegate() 
					{
						textTrans.localPosition = new Vector3(0,-3.48f,0);
						textMesh.enabled = false;
					};
				}
			}
		}

		Transform backButtonTrans = m_rootObj.transform.FindChild ("UPPER_LEFT/back button");
		if (backButtonTrans != null) 
		{
			UIButton button = UILib.AddDefaultButton (backButtonTrans, _OnExitScene);	
			button.SetAnimation (UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource (SVGAssetID.BackButtonPress));
		}

		Transform errorTrans = m_rootObj.transform.FindChild ("MIDDLE_CENTER/no internet");
		if (errorTrans != null) 
		{
			m_errorObj = errorTrans.gameObject;
			UtilityLib.SetLossyScale (errorTrans.FindChild ("bg"), new Vector3 (Screen.width, Screen.height, 1));

			// bg2 is stretched to the screen, then its original y scale is put back, so only x and
			// z follow the screen fit: a starting scale of (1, 2, 1) ends with the fitted x and z
			// but y 2.
			Transform bg2Trans = errorTrans.FindChild ("bg2");
			var origScale = bg2Trans.localScale;
			UtilityLib.SetLossyScale (bg2Trans, new Vector3 (Screen.width, Screen.height, 1));
			var stretchedScale = bg2Trans.localScale;
			stretchedScale.y = origScale.y;
			bg2Trans.localScale = stretchedScale;

			// Cancel goes through _OnExitScene, so it does nothing once the knob has been pressed.
			UIButton cancelButton = UILib.AddDefaultButton (errorTrans.FindChild ("cancel button"), 
				delegate() {
					_OnExitScene();
				});
			cancelButton.SetAnimation (UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource (SVGAssetID.RedButtonPress));

			Transform textTrans = errorTrans.FindChild ("cancel button").FindChild ("text");
			MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer> ();
			cancelButton.HoverOffDeleg = delegate() 
			{
				textTrans.localPosition = new Vector3(0,5,0);
				textMesh.enabled = true;
			};
			cancelButton.HoverOverDeleg = delegate() 
			{
				textTrans.localPosition = new Vector3(0,-3.48f,0);
				textMesh.enabled = false;
			};
		}

		// Shows a loading screen while the connectivity check runs; _UpdateScene closes it once
		// the check is over and the error popup is visible.
		if (GameParam.IsCheckingInternet)
		{
			TransitionAnimationManager.CreateLoadingScreen (null, false);
		}

		if (TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.NONE)
		{
			TransitionAnimationManager.StartTransition (TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT);
		}

		// Offline, _OnOkButtonPress takes its first branch, hiding the machine frame and showing
		// the error popup.
		if (!GameParam.IsInternetAvailable)
		{
			_OnOkButtonPress ();
		}

	}

	/// <summary>
	/// Device back behaves like the back button, including being ignored after a knob press.
	/// </summary>
	public override void OnDeviceBackButtonPress()
	{
		_OnExitScene ();
	}

	protected override bool _HasInitializeScene ()
	{
		// Initialization counts as done only when the root prefab loaded.
		if (UtilityLib.CheckIfOneIsNull (m_rootObj)) 
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Per-frame work in three independent parts: leaving the error popup once the connection check
	/// succeeds, starting the finger hint after the idle delay, and ending the ball shake so the
	/// prize ball drops.
	/// </summary>
	protected override void _UpdateScene (float dt)
	{
		// Runs each frame while the error popup is active and the check has finished. The loading
		// screen closes every such frame, but the popup is swapped back to the machine and result
		// objects only when the connection is available.
		if (!GameParam.IsCheckingInternet && m_errorObj != null && m_okButton != null
			&& m_errorObj.activeSelf)
		{
			TransitionAnimationManager.CloseLoadingScreen ();

			if (GameParam.IsInternetAvailable)
			{
				m_errorObj.SetActive (false);
				m_frameObj.SetActive (true);
				m_resultObj.SetActive (true);
			}
		}

		// Example: with dt 0.5, the 2 seconds of idle take four frames, then the flicker is
		// created once (a non-null m_fingerAnim prevents a second one) with float.MaxValue as its
		// last argument.
		if (!m_isKnobPressed) 
		{
			if (m_idleTime > 0) 
			{
				m_idleTime -= dt;
			}
			else 
			{
				if (m_fingerAnim == null)
				{
					m_fingerAnim = AnimationLib.FlickerColorAlpha(m_fingerRend, 2f, float.MaxValue);
				}
			}
		}

		// Once m_timeShake runs out, every shake is deleted and the prize ball falls to the target
		// marker in 0.5 s. Its onEnd snaps the ball to the exact marker position before starting
		// _ResultAnimation.
		if (m_ballShake != null)
		{
			if (m_timeShake > 0) 
			{
				m_timeShake -= dt;
			}
			else
			{
				if (m_ballShake != null)
				{
					for (int i=0;i < m_ballShake.Count; i++)
					{
						if (m_ballShake [i] != null) {
							m_ballShake [i].Delete ();
						}
					}
					if (m_ballPrize != null) 
					{
						if (SoundManager.Instance != null) 
						{
							SoundManager.Instance.PlaySFX (SoundManager.SfxID.Swish);
						}
						AnimationBehavior ballFall = AnimationLib.LerpLocalPosGameObject (m_ballPrize.gameObject, m_ballPrizeTargetPos1.localPosition, 0.5f);
						ballFall.onEnd = delegate() 
						{
							m_ballPrize.transform.localPosition = m_ballPrizeTargetPos1.localPosition;
							ballFall.Delete();
							// Determine result here
							_ResultAnimation();
						};
					}
					// Clearing the list makes this branch run only once per knob press.
					m_ballShake = null;
				}
			}
		}
		
	}

	/// <summary>
	/// Picks a tier from tierRoll and a prize from prizeIndex, sets the label text and icon,
	/// credits the reward, then records the daily reward as received.
	/// </summary>
	private void _GachaRoll()
	{
		List<Coffee> listOfCoffee=GameManager.Instance.GetCafe.CoffeeList;
		// tierRoll picks the tier. Above 0.9 is the top tier (about 10%), above 0.7 is valuable
		// (about 20%), and the rest is common (about 70%).
		float tierRoll = Random.Range (0f, 1f);
		// The integer Range excludes its maximum, so prizeIndex is 0 to 4.
		int prizeIndex = Random.Range (0, 5);

	
		// If Item was MVB
		if (tierRoll > 0.9f)
		{
			// Example: tierRoll 0.95 with prizeIndex 2 lands here in case 2, so the label reads "2
			// x ", the golden bean sprite shows, and listOfCoffee[3] gains 2.
			switch (prizeIndex)
			{
				case 0: // 1500 coins
					m_prizeLabel.text = "1500";
					// Coin and gem prizes use the SVG icon and clear the sprite; bean prizes do
					// the reverse, so only one of the two icons has content when both fade in.
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconCoin);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseCoins(1500);
					break;
				case 1: // 30 gems
					m_prizeLabel.text = "30";
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconGem);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseGems(30);
					break;
				case 2: // x2 golden
					m_prizeLabel.text = "2 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Golden_Beans);
					m_prizeIcon.vectorGraphics = null;
					// listOfCoffee is indexed directly, with indices 2 through 6 across all tiers,
					// so the cafe's list needs at least seven entries.
					listOfCoffee[3].AddCount(2);
					break;
				case 3: // x2 mega
					m_prizeLabel.text = "2 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Mega_Gourmet_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[5].AddCount(2);
					break;
				case 4: // x4 magic
					m_prizeLabel.text = "4 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Magic_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[4].AddCount(4);
					break;
			}
		}

		// If Item was Valuable
		else if (tierRoll > 0.7f)
		{
			switch (prizeIndex)
			{
				case 0: // 800 coins
					m_prizeLabel.text = "800";
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconCoin);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseCoins(800);
					break;
				case 1: // 15 gems
					m_prizeLabel.text = "15";
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconGem);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseGems(15);
					break;
				case 2: // x1 golden
					m_prizeLabel.text = "1 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Golden_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[3].AddCount(1);
					break;
				case 3: // x2 magic
					m_prizeLabel.text = "2 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Magic_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[4].AddCount(2);
					break;
				case 4: // x4 gourmet
					m_prizeLabel.text = "4 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Gourmet_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[2].AddCount(4);
					break;
			}
		}

		// If Item was Common
		else
		{
			switch (prizeIndex)
			{
				// The common tier has no case 4, so prizeIndex 4 falls to default and also gives
				// 500 coins; 500 coins therefore has a 2 in 5 chance in this tier.
				case 0: // 500 coins
				default:
					m_prizeLabel.text = "500";
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconCoin);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseCoins(500);
					break;
				case 1: // 10 gems
					m_prizeLabel.text = "10";
					m_prizeIcon.vectorGraphics = ResourceLoader.GetResource(SVGAssetID.IconGem);
					m_prizeIconSprite.sprite = null;
					DataManager.Instance.IncreaseGems(10);
					break;
				case 2: // x2 mega
					m_prizeLabel.text = "2 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Mega_Gourmet_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[5].AddCount(2);
					break;
				case 3: // x6 mega magic
					m_prizeLabel.text = "6 x ";
					m_prizeIconSprite.sprite = ResourceLoader.GetResource(SpriteID.Mega_Magic_Beans);
					m_prizeIcon.vectorGraphics = null;
					listOfCoffee[6].AddCount(6);
					break;
			}
		}

		
		// Stores true under HAS_RECEIVED_DAILY and the current local time as a string under
		// DATE_TIME. IsNewDayRewards and WillReset are set whatever the tier rolled.
		DatabaseManager.Instance.SetIntegerValue (DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY,true);
		if (DatabaseManager.Instance != null) 
		{
			DatabaseManager.Instance.SetStringValue (DatabaseManager.StringID.DATE_TIME, System.DateTime.Now.ToString());
		}
		GameParam.IsNewDayRewards = false;
		GameParam.WillReset = true;
	}

	/// <summary>
	/// Offline, swaps the frame for the error popup. Online, saves and fades to black before
	/// leaving. Unlike _OnExitScene it has no m_isKnobPressed check, so it still works after a
	/// roll.
	/// </summary>
	private void _OnOkButtonPress()
	{
		if (!GameParam.IsInternetAvailable)
		{
			m_frameObj.SetActive (false);
			m_errorObj.SetActive (true);
		}
		else 
		{
			if (SoundManager.Instance != null) 
			{
				SoundManager.Instance.PlaySFX (SoundManager.SfxID.Confirm);
			}

			// Without a SceneManager there is no way to leave, so nothing is saved or changed.
			if (SceneManager.Instance == null) { return; }
			GameParam.WillReset = true;

			if (DataManager.Instance != null) { DataManager.Instance.SaveToDevice (); }

			// UI is switched off before the fade starts; ExitCurrentScene runs only in the
			// fade-in's completion callback.
			UIManager.IsActive = false;
			TransitionAnimationManager.StartTransition (
				TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate() {
					SceneManager.Instance.ExitCurrentScene ();
				});
			
		}
	}

	private void _OnTryAgainButtonPress()
	{
		if (SoundManager.Instance != null) 
		{
			SoundManager.Instance.PlaySFX (SoundManager.SfxID.Confirm);
		}
		_OnExitScene ();
	}

	private delegate void AddReward();

	/// <summary>
	/// Starts a roll: it locks the knob, removes the finger hint, then turns the knob and shakes
	/// the balls. The lock and hint removal come before the error popup check, so a press while the
	/// popup is open sets the lock without starting the roll.
	/// </summary>
	private void _OnKnobPress()
	{
		if (m_isKnobPressed) { return; }

		m_isKnobPressed = true;
		if (m_fingerAnim != null)
		{
			m_fingerAnim.Delete ();
		}

		if (m_fingerRend != null)
		{
			Color c = m_fingerRend.color;
			c.a = 0;
			m_fingerRend.color = c;
		}

		if (m_errorObj != null && m_errorObj.activeSelf) { return; }

		if (SoundManager.Instance != null) 
		{
			SoundManager.Instance.PlaySFX (SoundManager.SfxID.Knob);
		}

		if (m_knob != null)
		{
			// Turns the knob to -90 degrees around z over 0.25 s; the shake starts only when that
			// turn ends.
			AnimationBehavior rotateKnob = AnimationLib.LerpLocalRotationGameObject (m_knob.gameObject, Vector3.forward * -90.0f, 0.25f);
			rotateKnob.onEnd = delegate() {

				// Activate shake animation
				m_ballShake = new List<AnimationBehavior> ();
				for (int i = 0; i < m_ballsInMachine.Count; i++) {
					if (m_ballsInMachine [i] != null) {
						Vector3 origPos = m_ballsInMachine [i].localPosition;
						Vector3 shakePos = origPos;
			
						// Alternates the shake direction by index: even entries swing 5 units
						// along x, odd ones 2 units along y, between their original and shifted
						// positions.
						if (i % 2 == 0) {
							shakePos.x += 5;
						} else {
							shakePos.y += 2;
						}
						AnimationBehavior ballShake = AnimationLib.PingPongLocalPosGameObject (m_ballsInMachine [i].gameObject, origPos, shakePos, 50);
						m_ballShake.Add (ballShake);
						if (SoundManager.Instance != null) {
							SoundManager.Instance.PlaySFX (SoundManager.SfxID.Shake);
						}
					}
				}
				// Gives _UpdateScene 0.75 s before it ends the shake and drops the prize ball.
				m_timeShake = 0.75f;
			}; 
		}
	}
		
	/// <summary>
	/// Shows the clamped coin and gem totals. With isFirst true the text is written directly; later
	/// calls animate any change over 1 s. Example: with 300 coins shown before a 500-coin prize,
	/// CountAnimation runs from 300 to 800.
	/// </summary>
	public void _UpdateCounts(bool isFirst = false)
	{
		if (m_coinTextMesh != null) 
		{
			// Totals below 0 or above GameParam.MAX_COINS are shown at that limit.
			int coins = Mathf.Clamp ((SecureInt)DataManager.Instance.Get(DataManager.DataID.Coins), 0, GameParam.MAX_COINS);
			if (coins != m_oldCoins && !isFirst) 
			{
				AnimationLib.CountAnimation (m_coinTextMesh, m_oldCoins, coins, 1.0f);
			} 
			else
			{
				if (coins != m_oldCoins) 
				{
					m_coinTextMesh.text = coins.ToString ();
				}
			}
			m_oldCoins = coins;
		}

		if (m_gemTextMesh != null) 
		{
			int gems = Mathf.Clamp ((SecureInt)DataManager.Instance.Get(DataManager.DataID.Gems), 0, GameParam.MAX_GEMS);
			if (gems != m_oldGems && !isFirst) 
			{
				AnimationLib.CountAnimation (m_gemTextMesh, m_oldGems, gems, 1.0f);
			}
			else 
			{
				if (gems != m_oldGems) 
				{
					m_gemTextMesh.text = gems.ToString ();
				}
			}
			m_oldGems = gems;
		}
	}

	/// <summary>
	/// Reveal sequence chained through onEnd callbacks: grow and lift the ball, open it and spread
	/// the stars, roll the prize, fade the halves out while the prize fades in, then show the
	/// hidden labels and refresh the totals.
	/// </summary>
	private void _ResultAnimation()
	{
		SVGRenderer rendTop = null;
		SVGRenderer rendBot = null;

		// With the halves at 821 and the glow at 820, the glow draws beneath both halves.
		if (m_ballPrizeTop != null) 
		{
			rendTop = m_ballPrizeTop.GetComponent<SVGRenderer> ();
			if (rendTop != null) 
			{
				rendTop.sortingOrder = 821;
			}
		}

		if (m_ballPrizeBot != null) 
		{
			rendBot = m_ballPrizeBot.GetComponent<SVGRenderer> ();
			if (rendBot != null) 
			{
				rendBot.sortingOrder = 821;
			}						
		}

		if (m_ballPrizeGlowRend != null)
		{
			m_ballPrizeGlowRend.sortingOrder = 820;
		}

		if (m_resultBG != null) 
		{
			// The result background fades in while the ball grows and lifts.
			AnimationBehavior bgFadeIn = AnimationLib.LerpAlphaColorChange (m_resultBG, 0f, 0.8627451f, 0.75f);
		}

		// Scale and lift run in parallel for 0.75 s; only the lift's onEnd drives the next stage.
		AnimationBehavior scaleUp = AnimationLib.LerpLocalScaleGameObject (m_ballPrize.gameObject, Vector3.one * 2.5f, 0.75f);
		Vector3 targetPos = new Vector3 (0, 125f, 0);
		AnimationBehavior moveUp = AnimationLib.LerpLocalPosGameObject (m_ballPrize.gameObject, targetPos, 0.75f);	
		moveUp.onEnd = delegate()
		{
			// Glow fade in
			AnimationBehavior fadeInGlow = AnimationLib.LerpAlphaColorChange(m_ballPrizeGlowRend, 0f, 1f, 0.75f);

			// The halves split 80 units apart in each direction from wherever they sit at this
			// moment.
			Vector3 openPosTop = m_ballPrizeTop.localPosition;
			openPosTop.y += 80;
			AnimationBehavior moveUptop = AnimationLib.LerpLocalPosGameObject(m_ballPrizeTop.gameObject, openPosTop, 0.75f);
			Vector3 openPosBot = m_ballPrizeBot.localPosition;
			openPosBot.y -= 80;
			AnimationBehavior moveDownBot = AnimationLib.LerpLocalPosGameObject (m_ballPrizeBot.gameObject, openPosBot, 0.75f);

			if (m_starsToMove != null) 
			{
				for (int i = 0; i < m_starsToMove.Count; i++) 
				{
					m_starsToMove[i].gameObject.SetActive(true);
					// Each star moves to the world position of the starsPos entry with the same
					// index over 1 s, so m_starsPos needs at least as many entries as
					// m_starsToMove.
					AnimationBehavior moveSpread = AnimationLib.LerpWorldPosGameObject(m_starsToMove[i].gameObject, m_starsPos[i].position, 1f, false);
				}
			}
				
			// The roll runs while the halves are opening. It fills the prize label and icon before
			// they fade in below, and it credits the reward before _UpdateCounts(false) animates
			// the totals.
			_GachaRoll();

			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.PlaySFX (SoundManager.SfxID.Sparkle);
			}

			// Only the top half's move drives the next stage; the bottom half's move has the same
			// 0.75 s length.
			moveUptop.onEnd = delegate() 
			{
				AnimationBehavior fadeOutTop = AnimationLib.LerpAlphaColorChange(rendTop, 1f, 0f, 0.25f);
				AnimationBehavior fadeOutBot = AnimationLib.LerpAlphaColorChange(rendBot, 1f, 0f, 0.25f);
				AnimationBehavior fadeOutGlow = AnimationLib.LerpAlphaColorChange(m_ballPrizeGlowRend, 1f, 0f, 0.25f);

				// Both icon renderers fade in; the one _GachaRoll left empty shows nothing.
				AnimationBehavior fadeLabel = AnimationLib.LerpAlphaColorChange(m_prizeLabel, 0f, 1f, 0.25f);
				AnimationBehavior fadeIcon = AnimationLib.LerpAlphaColorChange(m_prizeIcon, 0f, 1f, 0.25f);
				AnimationBehavior fadeIconSprite = AnimationLib.LerpAlphaColorChange(m_prizeIconSprite, 0f, 1f, 0.25f);
				// When the 0.25 s fade of the top half ends, the hidden labels holding the OK
				// button appear, the stars fade out, and the totals animate to include the
				// credited reward.
				fadeOutTop.onEnd = delegate() 
				{
					m_hiddenLabelsResults.gameObject.SetActive(true);

					if (m_starsToMove != null) 
					{
						for (int i = 0; i < m_starsToMove.Count; i++) 
						{
							SVGRenderer rendStar = m_starsToMove[i].GetComponent<SVGRenderer>();
							if (rendStar != null) 
							{
								AnimationBehavior fadeOutStar = AnimationLib.LerpAlphaColorChange(rendStar, 1f, 0f, 0.25f);
							}
						}
					}

					_UpdateCounts(false);
				};
			};

		};		
	}

	/// <summary>
	/// Leaves the scene unless the knob has been pressed. It saves and fades to black like the
	/// online OK path, but plays the confirm sound after starting the transition.
	/// </summary>
	private void _OnExitScene()
	{
		if (m_isKnobPressed) { return; }

		if (SceneManager.Instance == null) { return; }
		GameParam.WillReset = true;

		if (DataManager.Instance != null) { DataManager.Instance.SaveToDevice (); }

		UIManager.IsActive = false;
		TransitionAnimationManager.StartTransition (
			TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate() {
				SceneManager.Instance.ExitCurrentScene ();
			});

		if (SoundManager.Instance != null) 
		{
			SoundManager.Instance.PlaySFX (SoundManager.SfxID.Confirm);
		}
	}
}
