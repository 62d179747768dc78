/*
 * Runs the main cafe screen. It loads resource packs, builds the background for the equipped
 * theme, places characters and items in their areas, and wires the HUD and menu buttons.
 * _InitializeScene creates the GameManager, then the scene objects, then the UI; _UpdateScene
 * waits in INITIALIZING until the UI and the loading transition are ready, then starts the
 * tutorial or the start-of-game popups and switches to RUNNING, where it handles map scrolling and
 * speech bubbles. Child screens open through SceneManager, and when one closes _UnpauseScene
 * refreshes the areas and resumes the tutorial or equip step that GameParam records. Equip mode,
 * the area buttons and _OnAreaButtonPress share GameParam.s_equipItemIndex, s_isCoffeeEquip and
 * s_shopSelectedIndex to decide whether a tap places an item, fills a coffee slot or opens a
 * character; the nested EquipCoffeeScene is the popup that fills one coffee slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using PRIRORA.Security;
using PRIRORA.Animation;
using PRIRORA.UI;
using PRIRORA.Ads;
using TMPro;
using UnityEngine.UI;
using SVGImporter;

/// <summary>
/// _InitializeScene stores this object in the static m_instance and _DisposeScene clears it. Code
/// reached during the build, such as _UpdateCharactersAndItems calling
/// Instance.SmallOrLargeAreaButtonsLeft, goes through that static reference, so only one live
/// instance is expected at a time.
/// </summary>
public class GameScene : Scene
{
	/// <summary>
	/// m_currState is private and is assigned only twice in this class: INITIALIZING at the end of
	/// _InitializeScene, and RUNNING once _UpdateScene finds the UI and the loading transition
	/// ready. _OnChangeScreen refuses to open child screens in any state other than RUNNING.
	/// </summary>
	public enum SceneState
	{
		LOADING_RESOURCES,
		INITIALIZING,
		PREGAME,
		RUNNING,
		ENDING,
		END,
		NONE
	}

	private const float SCROLL_SPEED = 21f;

	/// <summary>
	/// Backing field of Instance. It is null before _InitializeScene and after _DisposeScene, so
	/// any caller that can run outside that window must check it.
	/// </summary>
	private static GameScene m_instance = null;

	private SceneState m_currState = SceneState.NONE;

	/// <summary>
	/// Returned by _HasInitializeScene and set last in _InitializeScene, after the managers, the
	/// objects and the UI have all been built.
	/// </summary>
	private bool m_hasInitialized;

	public static readonly float m_paintingHeightOverItem = 40f;
	/// <summary>
	/// Sorting order of the theme background renderer. At -30000 it is below every entry of
	/// m_areaSortingOrder, the lowest of which is -20000, so areas and everything in them draw over
	/// the background.
	/// </summary>
	public static readonly int m_bgSortingOrder = -30000;
	/// <summary>
	/// Per-area sorting offset, indexed by area 0 to 11. It is added to the item, table and
	/// character renderer orders of an area, so each area layers as one block: area 2 at -15000
	/// draws over area 0 at -20000, and areas 3 and 4 at -10000 draw over both.
	/// </summary>
	public static readonly int[] m_areaSortingOrder =
		{ -20000, -20000, -15000, -10000, -10000,
		  -20000, -20000, -15000, -10000, -10000,
		  -10000, -10000 };

	/// <summary>
	/// Base sorting order per item index, added to the area offset. Example: item 2 (-5) placed in
	/// area 2 (-15000) gives the item renderer -15005, and when the item is tabled its table gets
	/// -15015, because tables use the same sum minus 10.
	/// </summary>
	public static readonly int[] m_itemSortingOrder =
	{-2000,-2000, -5, -2000, -2000,
		-5, -5, -5, -5, -2000,
		-2000, -2000, -2000, -2000, -2000,
		-2000, -2000, -2000, -2000, -2000,

		-5, -5, -5, -5, -5,
		-5, -5, -5, -5, -5,
		-2000, -5, -5, -5, -5,

		-5, -2000, -2000, -2000, -5,
		-5, -5, -2000, -5, -5,
		-5, -6, -6, -6, -6,

		-6, -6, -6, -6, -6,
		-6, -6, -6, -6, -2000,
		-2000, -6, -6, -6, -6,

		-6, -6, -6, -6, -2000
		};

	/// <summary>
	/// Uniform local scale per item index. It is read together with m_itemLocalPos and
	/// m_itemSortingOrder in _UpdateCharactersAndItems, so the three tables are parallel, keyed by
	/// ItemIndex, and must be extended together. The negative entry at item 42 is turned into a
	/// mirror there: x stays -1 and y and z are made positive.
	/// </summary>
	public static readonly float[] m_itemScale =
	{ 	0.57f, 1f, 0.8f, 1f, 0.66f,
		0.5f, 0.5f, 0.5f, 0.5f, 1f, 
		1f, 1f, 1f, 1f, 1f, 
		1f, 1f, 0.8f, 0.8f, 0.8f,

		 0.5f, 0.5f, 0.5f, 0.5f, 0.5f,
		 0.5f, 0.5f, 0.8f, 0.8f, 1f,
		 1f, 1f, 1f, 1f, 1f,

		 0.7f, 1f, 1f, 1f, 0.8f,
		 0.8f, 0.8f, -1f, 0.67f, 0.5f,
		 0.33f, 0.5f, 0.5f, 0.8f, 0.67f, 

		 1f, 0.5f, 1f, 0.67f, 0.5f,
		 0.8f, 0.67f, 0.5f, 1f, 1f,
		 0.67f, 0.5f, 0.5f, 0.5f, 0.5f,

		 0.5f, 0.8f, 0.5f, 0.5f, 1f };

	/// <summary>
	/// Local x and y offset of the item sprite inside its area, per item index; the z of the item
	/// transform keeps its prefab value because only x and y are copied.
	/// </summary>
	public static readonly Vector2[] m_itemLocalPos =
	{ new Vector2 ( -80, -20 ), new Vector2( 0, 25 ), new Vector2( -80, 0 ), new Vector2( 0f, 60f ), new Vector2( 14, 0 ),
	  new Vector2 ( 0f, 8.75f), new Vector2 ( 0f, 7.5f ), new Vector2 ( 0f, 14.5f ), new Vector2 ( 0f, 10.75f ), new Vector2 ( 100, -20 ),
 	Vector2.zero, new Vector2 ( 0f, 0f ), new Vector2 ( 0f, 0f ), new Vector2 ( 0f, 30 ), new Vector2( 0f, 5f ),
	  new Vector2 ( 36, 17 ), new Vector2 ( 26.5f, 0 ), new Vector2 ( 0f, 20 ), new Vector2 ( 0f, 20 ), new Vector2 ( 0f, 20 ),

	  Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero,
	  new Vector2 ( -40f, 30 ), new Vector2 ( -40f, 30 ), new Vector2 ( -25f, 50 ), new Vector2 ( -70, 50 ), new Vector2 ( -85, -43 ),
	  new Vector2 ( -30f, -25 ), new Vector2 ( -30f, -25 ), new Vector2 ( 0f, -30 ), new Vector2 ( 0f, -30 ), new Vector2 ( 0f, -30 ),

	Vector2.zero, new Vector2 ( -45f, 35 ), new Vector2 ( 0f, 75 ), new Vector2 ( -65, 75 ), new Vector2 ( 0f, 8 ),
	  new Vector2 ( 0f, 8 ), new Vector2 ( 0f, 8 ), new Vector2 ( -85, 35 ), new Vector2 ( 0f, -65 ), Vector2.zero,

	  Vector2.zero, new Vector2 ( 0, 10 ), Vector2.zero, new Vector2 ( -20f, 0 ), new Vector2 ( 0f, 30 ),
	  new Vector2 ( 40f, 18), new Vector2 ( -27f, 15 ), new Vector2 ( -29f, 30.5f ), new Vector2 ( -50f, 0 ), new Vector2 ( -27f, 22 ), 


	     new Vector2(-40f, 55), new Vector2 ( -50, 0 ), Vector2.zero, new Vector2 ( 50f, 10 ), new Vector2 ( 0f, 5 ),
	  Vector2.zero, new Vector2 ( 0f, 15 ), new Vector2 ( 0f, 15 ), Vector2.zero, Vector2.zero,

	  Vector2.zero, new Vector2 ( 0f, 15 ), new Vector2 ( 0f, -50 ), new Vector2 ( 0f, 15 ), new Vector2 ( 15, -50 ) };

	public static GameScene Instance { get { return m_instance; } }

	public SceneState CurrentState { get { return m_currState; } }
	
	/// <summary>
	/// Both properties expose the arrays that _ResetTheme allocates anew on every theme change, so
	/// a reference cached by a caller points at the old arrays after a reset.
	/// </summary>
	public SpriteRenderer[] AreaItemRenderers { get { return m_areaItemRenderers; } }

	public Transform[] AreaCharacterSpots { get { return m_areaCharacterSpots; } }

	/// <summary>
	/// False when the current theme has no wifi stand; otherwise the stand's own active flag, which
	/// _InitializeAreaReferences clears and SetWifiObjectEnable may set again.
	/// </summary>
	public bool IsWifiObjectActive
    {
        get
        {
			if( m_wifiObject == null )
            {
				return false;
            }
			return m_wifiObject.activeSelf;
		}
    }

	private GameObject m_root;
	private GameObject m_particlePetalRoot;
	private Transform m_sparklingSky;
	/// <summary>
	/// All transforms under bg_back as returned by GetComponentsInChildren, which includes bg_back
	/// itself; the boat loop skips that entry by comparing against it.
	/// </summary>
	private Transform[] m_boatList;
	private Transform[] m_areaTransforms;
	private SVGRenderer[] m_areaCircleRenderers;
	private Transform[] m_areaItemTransforms;
	private SpriteRenderer[] m_areaItemRenderers;
	/// <summary>
	/// Indexes 0 to 11 hold each area's charSpot. Indexes 12 and 13 hold charSpot2 of large1 and
	/// large2, which serve as the spots for cafe areas 12 and 13, the second seats of the large
	/// areas.
	/// </summary>
	private Transform[] m_areaCharacterSpots;
	/// <summary>
	/// Tables of the ten small areas only; the large areas and the second seats have none, which is
	/// why table code checks i against m_areaTables.Length before indexing.
	/// </summary>
	private GameObject[] m_areaTables;

	private Transform m_bgRoot;
	private GameObject m_bgThemeProper;
	/// <summary>
	/// Left end of the background scroll range in UpdateMapScroll. It is negative, and 0 is the
	/// right end, so the background's local x always stays within [m_maxX, 0].
	/// </summary>
	private float m_maxX;
	/// <summary>
	/// Touch x and background x captured at TouchPhase.Began. Every later frame places the
	/// background from these two values plus the current drag, rather than adding per-frame deltas,
	/// so rounding does not build up.
	/// </summary>
	private float m_touchStartPos;
	private float m_bgStartPos;

	/// <summary>
	/// Renderers that show the fill state of coffee slot 0 (A) and slot 1 (B). Which physical stand
	/// each one is depends on the theme group chosen in _InitializeAreaReferences.
	/// </summary>
	private SVGRenderer m_hufferRendA;
	private SVGRenderer m_hufferRendB;

	private GameObject m_senpaiNewRibbonObj;
	private GameObject m_shopNewRibbonObj;

	public GameObject m_tutorialObj;

	private GameObject m_speechRoot;
	/// <summary>
	/// Characters that may show a speech bubble, rebuilt by _UpdateCharactersAndItems. It stays
	/// null when no placed character qualifies, and that null turns the bubble logic in
	/// _UpdateScene off.
	/// </summary>
	private List<Transform> m_charTransforms;
	/// <summary>
	/// Character transforms indexed by character index rather than by area, so the coin tap code
	/// can reach a character directly. Entries are overwritten on each rebuild but not cleared, so
	/// a slot can still hold a destroyed object's reference.
	/// </summary>
	private Transform[] m_charTransformsIndexed = new Transform[28];
	private TextMeshPro m_speechTMesh;
	/// <summary>
	/// Seconds left before the bubble is rolled again. It is reset to m_speechTimeLimit only when a
	/// bubble is actually shown.
	/// </summary>
	private float m_speechDuration;
	private float m_speechTimeLimit = 5f;

	private GameObject m_wifiObject;

	/// <summary>
	/// Character objects per area index 0 to 13, instantiated by _UpdateCharactersAndItems;
	/// InteractionHUD receives this array and SetSenpaiAnimations walks it.
	/// </summary>
	private GameObject[] m_senpaiObjects;

	private int m_bdayCharIndex = -1;

	/// <summary>
	/// The one ball object used by the volleyball item. It is destroyed at the start of each
	/// rebuild and again before a new one is made, so at most one exists.
	/// </summary>
	private GameObject m_bounceBall;

	/// <summary>
	/// Status popup shown above a tapped character. Its children heart, coin, gem and annoy are
	/// switched individually so that one icon shows per stage of the tap combo.
	/// </summary>
	private GameObject m_coinHeartRoot;
	private Transform m_coinInside;
	private Transform m_heartInside;
	private Transform m_annoyInside;
	private Transform m_gemInside;

	private GameObject m_exclamationObj;
	private GameObject m_menuObj;
	private GameObject m_bannerObj;

	private Transform m_equipPopupTrans;

	private GameObject m_fingerObj;
	private AnimationBehavior m_blackScreenAnim;
	private Transform m_shopFingerTrans;
	private Transform m_inventoryFingerTrans;

	private Transform m_bdayCharTrans;
	private Transform m_bdayButtonTrans;

	private GameObject m_backButtonObj;
	private UIButton m_menuButton;
	private UIButton m_salesButton;
	private UIButton m_dailyButton;
	private TextMeshPro m_coinTextMesh;
	private TextMeshPro m_gemTextMesh;
	private TextMeshPro m_themeButtonMesh;

	private Transform m_starAnimTrans;

	private Transform m_adButtonTransform;

	private SVGRenderer m_mailRenderer;
	private AnimationBehavior m_mailAnim;

	private GameObject m_salesNotifObj;

	private GameObject m_interactionObj;
	private GameObject m_interLeftGlowObj;
	private GameObject m_interRightGlowObj;

	/// <summary>
	/// The UPPER_RIGHT, LOWER_RIGHT and LOWER_LEFT HUD groups, all hidden in equip mode and all
	/// shown again when it ends. Index 2 (LOWER_LEFT) is also hidden while the menu is open or a
	/// child screen pauses this scene.
	/// </summary>
	private GameObject[] m_equipModeObjs;

	/// <summary>
	/// Every area-related button registered with UIManager, plus three subsets built in a fixed
	/// order: small holds areas 3, 4, 8, 9; large holds areas 10 and 11; split holds the seat
	/// buttons 14, 15, 16, 17. The Small, Large and Split helper methods at the end index these
	/// subsets by that order.
	/// </summary>
	private List<UIButton> m_areaButtons;
	private List<UIButton> m_smallAreaButtons;
	private List<UIButton> m_largeAreaButtons;
	private List<UIButton> m_splitAreaButtons;

	/// <summary>
	/// Running ping-pong animations of the background boats. They are deleted before new ones are
	/// created, so rebuilding the areas or the theme does not stack animations on the same objects.
	/// </summary>
	private List<AnimationBehavior> m_boatMove = new List<AnimationBehavior>();

	/// <summary>
	/// Last values written to the coin and gem text. Starting at -1 guarantees that the first
	/// _UpdateCounts call writes the text, because clamped counts are never below 0.
	/// </summary>
	private int m_oldCoins = -1;
	private int m_oldGems = -1;

	/// <summary>
	/// Tap combo state for _OnSenpaiPressForCoins: the character being tapped (-1 before any tap),
	/// taps counted toward the next reward, and a cooldown so taps within 0.2 seconds of the
	/// previous one are ignored.
	/// </summary>
	private int m_currentCoinTapCount;
	private int m_currentCoinTapIndex = -1;
	private float m_coinTapDuration = .2f;
	private float m_coinTapTimer;

	private GameObject m_heartCoinObject;

	/// <summary>
	/// Loads the resource packs that later ResourceLoader.GetResource calls in this scene read
	/// prefabs and SVG assets from; it has to complete before _InitializeScene builds anything.
	/// </summary>
	public override void LoadResources()
	{
		ResourceLoader.LoadResourcePack( ResourcePack.Main );
		ResourceLoader.LoadResourcePack( ResourcePack.Title );
		ResourceLoader.LoadResourcePack( ResourcePack.Game );
		ResourceLoader.LoadResourcePack( ResourcePack.Options );
		ResourceLoader.LoadResourcePack( ResourcePack.Character );
		ResourceLoader.LoadResourcePack( ResourcePack.Item );
	}

	/// <summary>
	/// The banner was detached from m_root in _InitializeUI, so it is destroyed here on its own.
	/// Clearing m_instance makes Instance return null for any code that runs after disposal.
	/// </summary>
	protected override void _DisposeScene()
	{
		if( m_bannerObj != null )
        {
			GameObject.Destroy( m_bannerObj );
        }

		m_instance = null;
	}

	protected override bool _HasInitializeScene() { return m_hasInitialized; }

	/// <summary>
	/// Order matters: _InitializeManagers creates the GameManager that _InitializeObjects uses
	/// through ResetTheme and the cafe's theme, and _InitializeUI looks up children of the m_root
	/// that _InitializeObjects loads. The state moves to INITIALIZING only after all three have
	/// run.
	/// </summary>
	protected override void _InitializeScene( params object [] param )
	{
		// Show Ad Banner
		if( AdManager.Instance != null )
        {
			// The banner is shown or hidden from GameParam.IsAdsOn alone, before any scene object
			// exists; when no AdManager is present nothing about the banner changes here.
			if( GameParam.IsAdsOn )
            {
				AdManager.Instance.ShowBannerTop();
            }
			else
            {
				AdManager.Instance.HideBanner();
            }
        }

		// Set before the builders run, because code reached from them, such as
		// _UpdateCharactersAndItems calling Instance.SmallOrLargeAreaButtonsLeft, reads the static
		// Instance.
		m_instance = this;

		_InitializeManagers();

		_InitializeObjects();

		_InitializeUI();

		m_currState = SceneState.INITIALIZING;

		m_hasInitialized = true;
	}

	private void _InitializeManagers()
    {
		UtilityLib.CreateManager<GameManager>( this );
    }
	
	/// <summary>
	/// Runs every frame. It counts the coin tap cooldown down, then acts by state: INITIALIZING
	/// performs one-time start work as soon as the UI is ready, and RUNNING handles map scrolling,
	/// the lazy lookup of the bubble and popup, and the wandering speech bubble.
	/// </summary>
	protected override void _UpdateScene( float dt )
	{
		// The cooldown may end slightly below zero; _OnSenpaiPressForCoins only tests for a value
		// above 0, so that is harmless.
		if( m_coinTapTimer > 0f )
        {
			m_coinTapTimer -= dt;
        }

		switch( m_currState )
		{
			case SceneState.INITIALIZING:
				// Waits until m_root exists, no internet check is in progress (see
				// _HasUIInitialized) and the loading transition has finished. The state switches
				// to RUNNING on the first frame this holds, so the block below runs only once per
				// scene.
				if( _HasUIInitialized()
                    && TransitionAnimationManager.HasFinishedAnimation )
				{
					m_currState = SceneState.RUNNING;

					// Load Ui
					TransitionAnimationManager.CloseLoadingScreen();
					UIManager.IsActive = true;

					if( m_bannerObj != null )
                    {
						m_bannerObj.SetActive( GameParam.IsAdsOn );
                    }

					// Without ads the menu's info root is moved to y = 80 here; _InitializeUI and
					// _UnpauseScene use y = 25 for the same ad-free case.
					if( m_menuObj != null && !GameParam.IsAdsOn )
                    {
						Transform infoTrans = m_menuObj.transform.FindChild( "info root" );
						if( infoTrans != null )
                        {
							infoTrans.localPosition = Vector3.up * 80f;
                        }
                    }

					TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT, ()=>
					{
					});

					// Exactly one of three starts runs: the tutorial when it has not been done, an
					// error popup when DataManager reports the device clock moved backward, or
					// otherwise popups for new character content.
					if( DataManager.Instance != null
						&& !( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) ) // First Time Tutorial
					{
						// A stored player name equal to this exact five-newline value skips the
						// tutorial to its FINAL state, marks it done and sets WillShowName and
						// WillGiveStarterPack, which _UnpauseScene later turns into the starter
						// pack popup and then the name prompt. Any other name starts the tutorial
						// from START_ANIMATION.
						if( ( string )DataManager.Instance.Get( DataManager.DataID.PlayerName )
                            == "\n\n\n\n\n" )
						{
							// The tutorial prefab is created once under m_root at scale one;
							// _UnpauseScene hands the same object to TutorialScene again when it
							// resumes a tutorial step.
							if( m_tutorialObj == null )
							{
								m_tutorialObj = Resources.Load<GameObject>( "Prefabs/Main Tutorial Root" );
								m_tutorialObj = Instantiate( m_tutorialObj ) as GameObject;
								m_tutorialObj.transform.parent = m_root.transform;
								m_tutorialObj.transform.localScale = Vector3.one;
							}
							GameParam.CurrentTutorialState = GameParam.TutorialState.FINAL;
							SceneManager.Instance.SetCurrentSceneChild<TutorialScene>( m_tutorialObj );

                            DataManager.Instance.Save( DataManager.DataID.HasDoneTutorial, true );

							GameParam.IsNewDayNews = true;
							GameParam.WillShowName = true;
							GameParam.WillGiveStarterPack = true;
							GameParam.WillReset = false;
						}
						else if( SceneManager.Instance != null )
						{
							m_tutorialObj = Resources.Load<GameObject>( "Prefabs/Main Tutorial Root" );
							m_tutorialObj = Instantiate( m_tutorialObj ) as GameObject;
							m_tutorialObj.transform.parent = m_root.transform;
							m_tutorialObj.transform.localScale = Vector3.one;
							GameParam.CurrentTutorialState = GameParam.TutorialState.START_ANIMATION;
							SceneManager.Instance.SetCurrentSceneChild<TutorialScene>( m_tutorialObj );
						}
					}
					else if( DataManager.Instance != null
						&& DataManager.Instance.IsTimeNegative() ) // show negative time
                    {
						// _OnBackToGameButtonPress(true) closes the menu first, and WillCloseMenu
						// stops the following _UnpauseScene from reopening it; the message appends
						// the time DataManager recorded.
						if( SceneManager.Instance != null )
                        {
							_OnBackToGameButtonPress( true );
							GameParam.WillCloseMenu = true;
							string infoMessage = "你的時鐘自最後一場游戲逆轉了。本游戲將不會更新直到："
							+ DataManager.Instance.GetRecordedTime().ToString();
							SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
                                "錯誤", infoMessage );
                        }
					}
					else // Pop Ups at start of the game
					{
						// A character may land in several lists. All three lists are stored on
						// GameParam, but here only the first character of the highest-priority
						// non-empty list is opened: new CG first, then the second CG, then a new
						// note.
						List<Character> toShowCG = new List<Character>();
						List<Character> toShowCG2 = new List<Character>();
						List<Character> toShowNote = new List<Character>();

						foreach( Character charItem in CharacterManager.Instance.CharacterList )
						{
							if( charItem != null )
							{
								if( charItem.IsCGNew ) // Show New CG
                                {
									toShowCG.Add( charItem );
                                }

								if( charItem.IsNoteNew )
                                {
									toShowNote.Add( charItem );
                                }

								if( charItem.IsCGNew2 ) // Show New CG 2
                                {
									toShowCG2.Add( charItem );
                                }
                            }
                        }

						GameParam.s_newCGList = toShowCG;
						GameParam.s_newCGListTwo = toShowCG2;
						GameParam.s_newNoteList = toShowNote;

						// Both CG cases open CGEventScene inside the fade-in callback, once the
						// screen is black, after closing the menu; the extra values 1, and 2 for
						// the second CG, are passed to CGEventScene unchanged.
						if( toShowCG.Count > 0 && SceneManager.Instance != null )
                        {
							// Show CG
							TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
							{
								_OnBackToGameButtonPress( true );
								GameParam.WillCloseMenu = true;
								SceneManager.Instance.SetCurrentSceneChild<CGEventScene>( 
                                    toShowCG[0].CharacterIndex, 1 );
							});
                        }
						else if( toShowCG2.Count > 0 && SceneManager.Instance != null )
                        {
							// Show CG 2
							TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
							{
								_OnBackToGameButtonPress( true );
								GameParam.WillCloseMenu = true;
								SceneManager.Instance.SetCurrentSceneChild<CGEventScene>(
                                    toShowCG2[0].CharacterIndex, 1, 2 );
							});
                        }
						else if( toShowNote.Count > 0 && SceneManager.Instance != null )
                        {
							// A note opens directly, without a fade, and WillCloseMenu keeps the
							// menu closed when it returns.
							GameParam.WillCloseMenu = true;
							SceneManager.Instance.SetCurrentSceneChild<NoteEventScene>(
								toShowNote[0].CharacterIndex, true);
                        }
					}

					m_hasInitialized = true;
				}
				break;
			case SceneState.RUNNING:
				// Map scrolling
				UpdateMapScroll();

				if( m_root == null )
					return;

				// Init Speech the first time
				if( m_speechRoot == null )
                {
					// If the bubble or the coin popup reference is null, it is looked up again by
					// name under m_root; _InitializeUI normally sets both, so this only fills a
					// reference that is still missing.
					Transform speechRootTrans = m_root.transform.FindChild( "speech root" );
					if( speechRootTrans != null )
                    {
						m_speechRoot = speechRootTrans.gameObject;
						UtilityLib.SafeSetActive( m_speechRoot, false );

						Transform textTrans = speechRootTrans.FindChild( "text" );
						if( textTrans != null )
                        {
							m_speechTMesh = textTrans.GetComponent<TextMeshPro>();
                        }
                    }
                }

				// Init CoinHeart the first time
				if( m_coinHeartRoot == null )
                {
					Transform coinHeartRootTrans = m_root.transform.FindChild( "coinheart root" );
					if( coinHeartRootTrans != null )
					{
						m_coinHeartRoot = coinHeartRootTrans.gameObject;
						m_heartInside = coinHeartRootTrans.FindChild( "heart" );
						m_coinInside = coinHeartRootTrans.FindChild( "coin" );
						m_gemInside = coinHeartRootTrans.FindChild( "gem" );

						UtilityLib.SafeSetActive( m_coinHeartRoot, false );

                        m_annoyInside = coinHeartRootTrans.FindChild("annoy");
                        // The annoy child is hidden on its own because hiding the popup root does
                        // not clear a child's own active flag, and it would otherwise appear the
                        // next time the root is activated.
                        UtilityLib.SafeSetActive(m_annoyInside, false);
					}
                }

				// Speech of senpais wandering the map
				if( m_charTransforms != null )
				{
					// The countdown is reset only when a bubble is shown, so once it expires a 50%
					// roll is made every frame until one succeeds; each failed roll hides the
					// current bubble.
					if( m_speechDuration > 0 )
                    {
						m_speechDuration -= dt;
                    }
					else if( m_speechRoot != null
						&& m_speechDuration <= 0 )
                    {
						float speechRatio = UnityEngine.Random.Range( 0f, 1f );
						if( speechRatio > .5f )
                        {
							m_speechRoot.SetActive( true );
                            // A random talkative character is picked. The bubble is placed 150
                            // units above it, scaled by the screen aspect, and then parented to
                            // it, so it follows the character while shown; setting position before
                            // parent keeps that world position.
                            int index = UnityEngine.Random.Range(0, m_charTransforms.Count);
							Vector3 movePos = m_charTransforms[index].position;
							movePos.y += (150) * Main.Instance.AspectScale.y;
							m_speechRoot.transform.position = movePos;
							m_speechRoot.transform.parent = m_charTransforms[index];

							// Change Text
							if( m_speechTMesh != null )
                            {
								// Random.Range with int bounds excludes the upper bound, so
								// randInt is 0 to 3 and each greeting case below is equally
								// likely.
								int randInt = UnityEngine.Random.Range( 0, 4 );
								switch( randInt )
                                {
									case 0:
										m_speechTMesh.text = "你好！";
										break;
									case 1:
										m_speechTMesh.text = "您好！";
										break;
									case 2:
										// Case 2 uses the stored player name followed by an
										// exclamation mark, and falls back to the same text as
										// case 3 when the name is empty.
										string playerName = DataManager.Instance.Get( 
                                            DataManager.DataID.PlayerName ) as string;
										if( playerName != string.Empty )
                                        {
											m_speechTMesh.text = playerName + "!";
                                        }
                                        else
                                        {
											m_speechTMesh.text = "你好嗎？";
                                        }
										break;
									case 3:
										m_speechTMesh.text = "你好嗎？";
										break;
                                }
                            }

							m_speechDuration = m_speechTimeLimit;
						}
						else
                        {
							m_speechRoot.SetActive( false );
                        }
                    }
                }

				break;
			case SceneState.ENDING:
				break;
			case SceneState.END:
				TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN );
				break;			
		}
	}

	/// <summary>
	/// Function for map scrolling on swipe
	/// </summary>
	/// <returns>The change of movement</returns>
	public float UpdateMapScroll()
    {
		// Scrolling works only while the menu is hidden and the cafe has been upgraded; otherwise
		// the background snaps back to x = 0. Only the first touch is read, and with no touch the
		// method returns 0 and leaves the background where it is.
		float diff = 0;
		if( m_bgThemeProper != null )
        {
			if( m_menuObj != null && !m_menuObj.activeInHierarchy
				&& DataManager.Instance != null 
				&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasUpgradedCafe ) == true )
            {
				Vector3 rootPos = m_bgThemeProper.transform.localPosition;

				if( TapHandler.TouchCount > 0 )
                {
					var touch = TapHandler.GetTouch( 0 );

					Vector3 touchPos = UILib.ScreenToWorldPos( touch.position );

					if( touch.phase == ( TouchPhase.Began ) ) // Start of Touch
                    {
						m_touchStartPos = touchPos.x;
						m_bgStartPos = rootPos.x;
                    }

					// The background moves twice the finger's drag, scaled by the screen aspect.
					// Example: the touch began at x = 100 with the background at -200; with the
					// finger now at 160 and AspectScale.x = 1 the new x is -200 + 60 * 2 = -80.
					float dragDistance = touchPos.x - m_touchStartPos;
					float pos = rootPos.x;
					rootPos.x = m_bgStartPos + dragDistance * 2f * Main.Instance.AspectScale.x;

					// Clamps to [m_maxX, 0]. Because m_maxX is negative, 0 is the right end of the
					// range and m_maxX the left end.
					if( rootPos.x > 0 )
                    {
						rootPos.x = 0;
                    }
					if( rootPos.x < m_maxX )
                    {
						rootPos.x = m_maxX;
                    }

					// Returns last frame's x minus the new x: a move from -110 to -80 returns -30,
					// so the value is negative when the background moves right and positive when
					// it moves left.
					pos = pos - rootPos.x;
					m_bgThemeProper.transform.localPosition = rootPos;

					return pos;
                }
            }
            else
            {
				m_bgThemeProper.transform.localPosition = Vector3.zero;
            }
		}

		return diff;
    }

	/// <summary>
	/// Runs when a child screen closes and this scene resumes. It restores layout, refreshes the
	/// cafe and then takes one starting action chosen from GameParam: equip mode, the starter pack
	/// or name prompt, keeping the menu closed, or reopening the menu. While the tutorial is
	/// unfinished the tutorial state chooses the step instead. It ends by saving to the device.
	/// </summary>
	protected override void _UnpauseScene()
	{
		Root.SetActive( true );

		if( TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.NONE )
		{
			TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT );
        }

		// Ad-free layout: the banner stays hidden, the menu info root goes to y = 25, the
		// background takes the 1.16 scale and the scroll limit is recomputed with the ad-free
		// base, matching the non-ad branch of _ResetTheme.
		if( !GameParam.IsAdsOn )
		{
			if( m_bannerObj != null )
			{
				m_bannerObj.SetActive( GameParam.IsAdsOn );
			}

			if( m_menuObj != null )
			{
				Transform infoTrans = m_menuObj.transform.FindChild( "info root" );
				if( infoTrans != null )
				{
					infoTrans.localPosition = Vector3.up * 25f;
				}
			}

			if( m_bgThemeProper != null )
			{
				m_bgThemeProper.transform.localScale = Vector3.one * 1.16f;
			}

			UILib.AutoPositionOnScreen( m_root );
			UILib.AutoPositionOnScreen( m_menuObj );

			// UPPER_RIGHT is briefly reparented under the background root so its localPosition is
			// read in that space, then put back under m_root. Example: a local x of 300 gives
			// m_maxX = -1739.82 + 300 = -1439.82.
			Transform upperRTrans = m_root.transform.FindChild( "UPPER_RIGHT" );
			upperRTrans.parent = m_bgRoot;
			m_maxX = -1739.82f + upperRTrans.localPosition.x;
			upperRTrans.parent = m_root.transform;
		}

		// LOWER_LEFT was hidden by _PauseScene when the child screen opened; it is shown again on
		// every unpause.
		if( m_equipModeObjs != null
			&& m_equipModeObjs.Length > 2 )
        {
			UtilityLib.SafeSetActive(m_equipModeObjs[2], true);
		}
		
		UIManager.IsActive = true;
		if( DataManager.Instance != null
			&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == true )
        {
			// The speech bubble and the coin popup may be parented to a character object. They are
			// moved back under Root before RefreshAreas destroys and recreates the characters,
			// because destroying a GameObject also destroys its children.
			if( m_speechRoot != null )
            {
				m_speechRoot.transform.parent = Root.transform;
				UtilityLib.SafeSetActive( m_speechRoot, false );
            }

			if( m_coinHeartRoot != null )
            {
				m_coinHeartRoot.transform.parent = Root.transform;
				UtilityLib.SafeSetActive( m_coinHeartRoot, false );
            }

			RefreshAreas();
			_OnBackToGameButtonPress( true );
			_UpdateScreen();

			// Starting Animations
			if( GameParam.s_equipItemIndex != -1 )
			{
				// Equip mode takes priority: a pending s_equipItemIndex set by the inventory or
				// shop means the player is about to place something.
				_StartEquipMode();
            }
			else if( GameParam.WillShowName ) // Set Name When Return
			{
				if( SceneManager.Instance != null )
                {
					// The starter pack adds to coffees 1 to 6 the counts 3, 2, 3, 2, 1, 1 and then
					// clears WillGiveStarterPack. WillShowName stays set, so the next unpause
					// shows the name prompt instead.
					if( GameParam.WillGiveStarterPack ) // give gems
                    {
						List<Coffee> coffeeList = GameManager.Instance.GetCafe.CoffeeList;

						coffeeList[1].AddCount( 3 );
						coffeeList[2].AddCount( 2 );
						coffeeList[3].AddCount( 3 );
						coffeeList[4].AddCount( 2 );
						coffeeList[5].AddCount( 1 );
						coffeeList[6].AddCount( 1 );

						SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE, "咖啡入門包", "這是你的咖啡入門包，能幫助你開始對游戲上手！");
						GameParam.WillGiveStarterPack = false;
                    }
					else
                    {
						SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.NAME_CHANGE, "角色名稱", "請輸入你的名字：", null );
					}
				}
			}
			else if( GameParam.WillCloseMenu )
            {
				// WillCloseMenu is a one-shot flag set by screens that should return to the plain
				// cafe view; it is consumed here, and when it is not set the menu opens in the
				// final else.
				GameParam.WillCloseMenu = false;
            }
			else
            {
				_OnMenuButtonPress();
            }
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.SHOW_FIRST_TEXT )
		{
			// SHOW_FIRST_TEXT shows the welcome popup and advances to PART_ANIMATION1; when that
			// popup closes, the next unpause lands in the following branch and resumes
			// TutorialScene.
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE, "歡迎！", "我們需要物品吸引顧客來到大三大樓裏的咖啡廳。按一下選單尋找店鋪。" );
			GameParam.CurrentTutorialState = GameParam.TutorialState.PART_ANIMATION1;
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.PART_ANIMATION1 )
		{
			SceneManager.Instance.SetCurrentSceneChild<TutorialScene>( m_tutorialObj );
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_SHOP )
		{
			// WAIT_GO_TO_SHOP: the finger under the menu button bobs between 60 and 45 units below
			// its origin with a duration argument of 1 and flickers, while a black overlay
			// highlights the menu button it belongs to.
			if( m_fingerObj != null )
			{
				m_fingerObj.SetActive( true );
				AnimationLib.PingPongLocalPosGameObject( m_fingerObj,
					Vector3.down * 60, Vector3.down * 45, 1f );
				AnimationLib.FlickerColorAlpha( m_fingerObj.GetComponent<SVGImporter.SVGRenderer>(), 7f, float.MaxValue );

				m_blackScreenAnim = AnimationLib.BlackScreenHighlight( m_fingerObj.transform.parent.gameObject );
			}
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_TEA )
		{
			// WAIT_EQUIP_TEA shows the equip prompt and advances to WAIT_EQUIP_TEA2, so when the
			// prompt closes the next unpause enters equip mode through the branch below.
			if( m_fingerObj != null )
			{
				m_fingerObj.SetActive( false );
			}

			GameParam.CurrentTutorialState = GameParam.TutorialState.WAIT_EQUIP_TEA2;

			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
								"使用物品", "隨便按一個圈使用它！" );
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_TEA2 || GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_COFFEE )
		{
			if( m_fingerObj != null )
			{
				m_fingerObj.SetActive( false );
			}

			// The menu is hidden and every area button re-enabled, because _OnMenuButtonPress
			// disabled them while the menu was open and equip mode needs them tappable.
			if( m_menuObj != null )
			{
				m_menuObj.SetActive( false );
				foreach( UIButton areaButton in m_areaButtons )
				{
					areaButton.IsEnabled = true;
				}
			}

			_StartEquipMode();
		}
		else
		{
			// Any other tutorial state reopens the menu. In WAIT_GO_TO_INVENTORY the finger moves
			// to the inventory button, and the previous highlight is finished before a new one is
			// created so two overlays never stack.
			_OnMenuButtonPress();
			m_fingerObj.SetActive( false );
			if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY )
			{
				m_fingerObj.SetActive( true );
				m_fingerObj.transform.parent = m_inventoryFingerTrans;
				AnimationLib.PingPongLocalPosGameObject( m_fingerObj,
					Vector3.down * 60f, Vector3.down * 45f, 1f );
				AnimationLib.FlickerColorAlpha( m_fingerObj.GetComponent<SVGImporter.SVGRenderer>(), 7f, float.MaxValue );

				if( m_blackScreenAnim != null )
				{
					m_blackScreenAnim.Finish( true );
					m_blackScreenAnim = null;
				}

				m_blackScreenAnim = AnimationLib.BlackScreenHighlight( m_inventoryFingerTrans.parent.gameObject );
			}
		}

		if( GameParam.WillCenterToExpansion )
        {
			// Set by other screens to jump the background to its left scroll end, m_maxX; the flag
			// is cleared after one use.
			Vector3 pos = m_bgThemeProper.transform.localPosition;
			pos.x = m_maxX;
			m_bgThemeProper.transform.localPosition = pos;
			GameParam.WillCenterToExpansion = false;
        }

		DataManager.Instance.SaveToDevice();
	}

	/// <summary>
	/// Hides LOWER_LEFT while a child screen is on top; _UnpauseScene shows it again.
	/// </summary>
	protected override void _PauseScene()
	{
		if( m_equipModeObjs != null
			&& m_equipModeObjs.Length > 2 )
		{
			UtilityLib.SafeSetActive( m_equipModeObjs[2], false );
		}
	}

	public GameObject FingerObj { get { return m_fingerObj; } }

	/// <summary>
	/// Looks up HUD and menu children of m_root by path, attaches button handlers and sets their
	/// starting visibility. Most lookups skip quietly when a child is missing, but the prefab must
	/// contain UPPER_RIGHT, LOWER_RIGHT, LOWER_LEFT, star root and equip popup, which are used
	/// directly. The menu popup is built and then hidden, and the method ends by writing the
	/// counters and the menu info.
	/// </summary>
	private void _InitializeUI()
	{
		if( m_root == null )
		{
			return;
		}

		bool isPhone = false;


		// Init Speech Bubble
		Transform speechRootTrans = m_root.transform.FindChild( "speech root" );
		// The bubble starts hidden; _UpdateScene shows it above a talkative character.
		if( speechRootTrans != null )
		{
			m_speechRoot = speechRootTrans.gameObject;
			UtilityLib.SafeSetActive( m_speechRoot, false );

			Transform textTrans = speechRootTrans.FindChild( "text" );
			if( textTrans != null )
			{
				m_speechTMesh = textTrans.GetComponent<TextMeshPro>();
			}
		}

		// Init CoinHeart
		if( m_coinHeartRoot == null )
		{
			Transform coinHeartRootTrans = m_root.transform.FindChild( "coinheart root" );
			if( coinHeartRootTrans != null )
			{
				m_coinHeartRoot = coinHeartRootTrans.gameObject;
				m_heartInside = coinHeartRootTrans.FindChild( "heart" );
				m_coinInside = coinHeartRootTrans.FindChild( "coin" );
				m_gemInside = coinHeartRootTrans.FindChild( "gem" );

				m_annoyInside = coinHeartRootTrans.FindChild( "annoy" );

				UtilityLib.SafeSetActive( m_coinHeartRoot, false );				
			}
		}

		UILib.AutoPositionOnScreen( m_root );

		// Equip Modes
		m_equipModeObjs = new GameObject[3];
		m_equipModeObjs[0] = m_root.transform.FindChild( "UPPER_RIGHT" ).gameObject;
		m_equipModeObjs[1] = m_root.transform.FindChild( "LOWER_RIGHT" ).gameObject;
		m_equipModeObjs[2] = m_root.transform.FindChild( "LOWER_LEFT" ).gameObject;

		// Star Animation
		m_starAnimTrans = m_root.transform.FindChild( "star root" );
		// The star burst starts at zero scale; _UpdateCharactersAndItems grows it to full size
		// over a coffee stand whose sprite changed and shrinks it back to zero when the tween
		// ends.
		m_starAnimTrans.localScale = Vector3.zero;

		Transform bdayButtonTrans = m_root.transform.FindChild( "bday button" );
		if( bdayButtonTrans != null )
		{
			m_bdayButtonTrans = bdayButtonTrans;
			m_bdayButtonTrans.gameObject.SetActive( false );
		}

		// The interaction button opens InteractionHUD; its visibility is decided later by
		// _UpdateScreen and _OnBackToGameButtonPress from the characters' interest levels.
		Transform interactionButtonTrans = m_root.transform.FindChild( "UPPER_LEFT/interaction button" );
		if( interactionButtonTrans != null )
		{
			m_interactionObj = interactionButtonTrans.gameObject;
			UIButton button = UILib.AddDefaultButton( interactionButtonTrans,
				new UIButton.ButtonDelegate( _OnInterActionButtonPress ) );
			button.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
				Resources.Load<SVGAsset>( "Source/UI/HUD/btn_interact_onpress") );
		}

		// Left and right glows get sparkle animations and start hidden; _CheckCafeLoveMode, called
		// right after, turns both on only when every character is above 20 heart segments.
		Transform interactionGlowLeft = m_root.transform.FindChild( "UPPER_LEFT/interaction glow" );
		if( interactionGlowLeft != null )
		{
			m_interLeftGlowObj = interactionGlowLeft.gameObject;
			if( m_interLeftGlowObj != null )
			{
				Transform leftGlowSparkle = m_interLeftGlowObj.transform.FindChild( "heartsSparkles" );
				if( leftGlowSparkle != null )
				{
					AnimationLib.AddSparkleAnimations( leftGlowSparkle.gameObject, 2f, 3.5f );
				}
			}
			m_interLeftGlowObj.SetActive( false );
		}

		Transform interactionGlowRight = m_root.transform.FindChild( "UPPER_RIGHT/interaction glow" );
		if( interactionGlowRight != null )
		{
			m_interRightGlowObj = interactionGlowRight.gameObject;
			if( m_interRightGlowObj != null )
			{
				Transform rightGlowSparkle = m_interRightGlowObj.transform.FindChild( "heartsSparkles" );
				if( rightGlowSparkle != null )
				{
					AnimationLib.AddSparkleAnimations( rightGlowSparkle.gameObject, 2f, 3.5f );
				}
			}
			m_interRightGlowObj.SetActive( false );
		}

		_CheckCafeLoveMode();

		// Ad Banner
		Transform bannerTrans = m_root.transform.FindChild( "BANNER" );
		// The banner is positioned for a top ad and detached from m_root, which is why
		// _DisposeScene destroys it separately. Its bannerSpace child is sized in world scale to
		// the screen width by a tenth of the height, for example 1080 by 192 on a 1080 by 1920
		// screen.
		if( bannerTrans != null )
		{
			UILib.PositionForAdTop( bannerTrans );
			m_bannerObj = bannerTrans.gameObject;
			m_bannerObj.transform.parent = null;
			m_bannerObj.SetActive( GameParam.IsAdsOn );

			Transform spaceTrans = bannerTrans.FindChild( "bannerSpace" );
			if( spaceTrans != null )
			{
				UtilityLib.SetLossyScale( spaceTrans,
					new Vector3( Screen.width, Screen.height / 10f, 1 ) );
			}
			m_bannerObj.SetActive( false );
		}

		Transform backButtonTrans = m_root.transform.FindChild( "UPPER_LEFT/back button" );
		if( backButtonTrans != null )
		{
			m_backButtonObj = backButtonTrans.gameObject;
		}

		// Our Buttons
		Transform menuButtonTrans = m_root.transform.FindChild( "UPPER_RIGHT/menu button" );
		// The menu button plays the confirm sound and opens the menu; pressing it shows the
		// pressed menu sprite while held.
		if( menuButtonTrans != null )
		{
			m_menuButton = UILib.AddDefaultButton( menuButtonTrans,
				new UIButton.ButtonDelegate( () =>
				{
					if( SoundManager.Instance != null )
					{
						SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
					}
					_OnMenuButtonPress();
				} ) );
			m_menuButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
				ResourceLoader.GetResource( SVGAssetID.MenuButtonPress ) );

			// The tutorial finger starts as a child of the menu button; later tutorial steps
			// reparent it to the shop or inventory anchors.
			Transform fingerTrans = menuButtonTrans.FindChild( "finger" );
			if( fingerTrans != null )
			{
				m_fingerObj = fingerTrans.gameObject;
				m_fingerObj.SetActive( false );
			}
		}

		Transform cheatButtonTrans = m_root.transform.FindChild( "UPPER_RIGHT/cheat button" );
		// Only in cheat builds: the button stores the current local time minus one day as
		// DATE_TIME in the database and then resets the game through Main.CallReset.
		if( cheatButtonTrans != null && GameParam.IsCheatBuild )
		{
			cheatButtonTrans.gameObject.SetActive( true );
			UIButton cheatButton = UILib.AddDefaultButton( cheatButtonTrans,
				new UIButton.ButtonDelegate( () =>
				{
					if( SoundManager.Instance != null )
					{
						SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
					}

					DateTime now = DateTime.Now;
					now -= new System.TimeSpan( 1, 0, 0, 0 );

					if( DatabaseManager.Instance != null )
					{
						DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, now.ToString() );
					}

					Main.Instance.CallReset();
				} ) );
			cheatButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
				ResourceLoader.GetResource( SVGAssetID.MenuButtonPress ) );
		}

		// The sales button sits inside an exclamation parent, and that parent is what
		// _UpdateCounts and _OnBackToGameButtonPress show or hide depending on whether the cafe
		// has sales.
		Transform salesButtonTrans = m_root.transform.FindChild( "LOWER_RIGHT/exclamation/sales button" );
		if( salesButtonTrans != null )
		{
			m_salesButton = UILib.AddDefaultButton( salesButtonTrans,
				new UIButton.ButtonDelegate( _OnSalesButtonPress ) );
			m_salesButton.SetAnimation( UIButton.HoverAnimTypes.COLOR_CHANGE );
			m_salesNotifObj = salesButtonTrans.parent.gameObject;
			m_salesNotifObj.SetActive( true );
			AnimationLib.PingPongLocalScaleGameObject( salesButtonTrans.gameObject,
				Vector3.one * 0.9f, Vector3.one );
		}

		Transform dailyButtonTrans = m_root.transform.FindChild( "UPPER_RIGHT/menu button/exclamation/daily button" );
		if( dailyButtonTrans != null )
		{
			// Once daily rewards are completed and the player has played fewer than 14 days, the
			// HUD daily button shows the gacha icon; _OnDailyButtonPress uses the same test to
			// open GachaScene.
			if( DataManager.Instance != null
				&& DataManager.Instance.HasCompletedDailyRewards
				&& DataManager.Instance.GetDaysPlaying() < 14 )
            {
				SVGRenderer dailyRend = dailyButtonTrans.GetComponent<SVGRenderer>();
				if( dailyRend != null )
                {
					dailyRend.vectorGraphics = UnityEngine.Resources.Load<SVGAsset>( "Source/gacha/icn_gacha" );
				}
			}

			// WillCloseMenu is set after the handler runs, so the unpause that follows the opened
			// screen keeps the menu closed.
			m_dailyButton = UILib.AddDefaultButton( dailyButtonTrans,
				new UIButton.ButtonDelegate( () =>
				{
					_OnDailyButtonPress();
					GameParam.WillCloseMenu = true;
				} ) );
			m_dailyButton.SetAnimation( UIButton.HoverAnimTypes.COLOR_CHANGE );
			AnimationLib.PingPongLocalScaleGameObject( dailyButtonTrans.gameObject,
				Vector3.one * 0.9f, Vector3.one );
		}

		Transform coinTextTrans = m_root.transform.FindChild( "LOWER_LEFT/coin/text" );
		if( coinTextTrans != null )
		{
			// The coin and gem texts each need a sibling named sparkle root; their first values
			// are written by _UpdateCounts at the end of this method.
			m_coinTextMesh = coinTextTrans.GetComponent<TextMeshPro>();
			AnimationLib.AddSparkleAnimations( coinTextTrans.parent.FindChild( "sparkle root" ).gameObject,
				1f, 3f );
		}

		Transform gemTextTrans = m_root.transform.FindChild( "LOWER_LEFT/gem/text" );
		if( gemTextTrans != null )
        {
			m_gemTextMesh = gemTextTrans.GetComponent<TextMeshPro>();
			AnimationLib.AddSparkleAnimations( gemTextTrans.parent.FindChild( "sparkle root" ).gameObject,
				1f, 3f );
		}

		// Coffee slot popup, hidden until EquipCoffeeScene receives this transform and shows it.
		m_equipPopupTrans = m_root.transform.FindChild( "equip popup" );
		m_equipPopupTrans.gameObject.SetActive( false );

		Transform menuTrans = m_root.transform.FindChild( "menu popup" );
		if( menuTrans != null )
		{
			// The menu popup is auto-positioned, its info root raised to y = 25 when ads are off,
			// and its bg stretched in world scale to the full screen size before the popup's own
			// buttons are wired.
			UILib.AutoPositionOnScreen( menuTrans );
			m_menuObj = menuTrans.gameObject;
			if( m_menuObj != null
                && !GameParam.IsAdsOn )
			{
				Transform infoTrans = m_menuObj.transform.FindChild( "info root" );
				if( infoTrans != null )
				{
					infoTrans.localPosition = Vector3.up * 25f;
				}
			}

			Transform bgTrans = menuTrans.FindChild( "bg" );
			UtilityLib.SetLossyScale( bgTrans,
				new Vector3( Screen.width, Screen.height, 1 ) );

			m_adButtonTransform = menuTrans.FindChild( "LOWER_RIGHT/ad button" );
			if( m_adButtonTransform != null )
            {
				// The ad button shows only when an interstitial ad is ready and no tutorial is
				// running; _OnMenuButtonPress re-decides its visibility each time the menu opens.
				if( AdManager.Instance.IsInterstitialAdAvailable() 
					&& GameParam.CurrentTutorialState == GameParam.TutorialState.NONE )
                {
					m_adButtonTransform.gameObject.SetActive( true );

					Vector3 pos = m_adButtonTransform.localPosition;
					pos.x += 5;
					UIButton adButton = UILib.AddDefaultButton( m_adButtonTransform,
						new UIButton.ButtonDelegate( _OnAdButtonPress ) );
					adButton.SetAnimation( UIButton.HoverAnimTypes.NONE );
                }
                else
                {
					m_adButtonTransform.gameObject.SetActive( false );
                }
            }

			Transform newsButtonTrans = menuTrans.FindChild( "LOWER_LEFT/news button" );
			if( newsButtonTrans != null )
			{
				// The mail icon is set now, and set again from the CheckForNewURL callback when
				// the day's news has not been checked and no new URL is known; the button opens
				// announcements only after the tutorial.
				m_mailRenderer = newsButtonTrans.GetComponent<SVGRenderer>();
				_UpdateMailSprite();

				if( !GameParam.HasNewTumblrURL && GameParam.IsNewDayNews )
                {
					AnnouncementsScene.CheckForNewURL( _UpdateMailSprite );
				}

				UIButton newsButton = UILib.AddDefaultButton( newsButtonTrans,
					new UIButton.ButtonDelegate( () =>
					{
						if( SceneManager.Instance != null
						&& DataManager.Instance != null
						&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) )
						{
							SceneManager.Instance.SetCurrentSceneChild<AnnouncementsScene>();
						}
					} ) );
			}			

			Transform menuBackButtonTrans = menuTrans.FindChild( "UPPER_LEFT/back button" );
			if( menuBackButtonTrans != null )
			{
				UIButton backButton = UILib.AddDefaultButton( menuBackButtonTrans,
					new UIButton.ButtonDelegate( () =>
					{
						if( SoundManager.Instance != null )
						{
							SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
						}
						_OnBackToGameButtonPress( false );
					} ) );
				backButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.BackButtonPress ) );
			}

			// Shared pressed sprite for the square menu buttons: photo, daily, FAQ and options.
			SVGAsset smallButton = Resources.Load<SVGAsset>( "Source/UI/General/btn_wooden_square_pressed" );
			Transform photoButtonTrans = menuTrans.FindChild( "info root/photo button" );
			if( photoButtonTrans != null )
			{
				UIButton photoButton = UILib.AddDefaultButton( photoButtonTrans,
					new UIButton.ButtonDelegate( _OnPhotoButtonPress ) );
				photoButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					smallButton );
				// Each menu button switches its label between TEXT_COLOR and TEXT_COLOR2 on hover
				// off and over. Each lambda captures the tMesh declared in its own block, so a
				// button recolors only its own label.
				TextMeshPro tMesh = photoButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				photoButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				photoButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				if( isPhone == true )
				{
					Vector3 pos = photoButtonTrans.localPosition;
					pos.y = -360;
					photoButtonTrans.localPosition = pos;
				}
			}

			Transform senpaiButtonTrans = menuTrans.FindChild( "info root/senpai button" );
			if( senpaiButtonTrans != null )
			{
				 UIButton senpaiButton = UILib.AddDefaultButton( senpaiButtonTrans,
					new UIButton.ButtonDelegate( _OnSenpaiButtonPress ) );
				senpaiButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = senpaiButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				senpaiButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				senpaiButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				// The senpai button's new ribbon pulses and shows while the closet tutorial flag
				// is still 0; _OnSenpaiButtonPress reads the ribbon's visibility to decide whether
				// the costume tutorial runs.
				bool willShow = false;
				if( DatabaseManager.Instance != null )
                {
					willShow = DatabaseManager.Instance.GetIntegerValue(
						DatabaseManager.IntBoolID.HAS_DONE_CLOSET_TUTORIAL ) == 0;
                }

				Transform newRibbonTrans = senpaiButtonTrans.FindChild( "new" );
				if( newRibbonTrans != null )
                {
					m_senpaiNewRibbonObj = newRibbonTrans.gameObject;
					AnimationLib.PingPongLerpLocalScaleGameObject( m_senpaiNewRibbonObj,
						Vector3.one * 1.2f, .5f );
					m_senpaiNewRibbonObj.SetActive( willShow );
                }
			}

			Transform shopButtonTrans = menuTrans.FindChild( "info root/shop button" );
			if( shopButtonTrans != null )
			{
				UIButton shopButton = UILib.AddDefaultButton( shopButtonTrans,
					new UIButton.ButtonDelegate( _OnShopButtonPress ) );
				shopButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = shopButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				shopButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				shopButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				// The shop ribbon shows when the willShowShopNew preference is missing or equal to
				// 0; _UpdateCounts repeats the same test on every refresh.
				bool willShowShopNew = false;
				if( !PlayerPrefs.HasKey( "willShowShopNew" ) )
                {
					willShowShopNew = true;
                }
				else
                {
					willShowShopNew = PlayerPrefs.GetInt( "willShowShopNew" ) == 0;
                }

				Transform newRibbonTrans = shopButtonTrans.FindChild( "new" );
				if( newRibbonTrans != null )
				{
					m_shopNewRibbonObj = newRibbonTrans.gameObject;
					AnimationLib.PingPongLerpLocalScaleGameObject( m_shopNewRibbonObj,
						Vector3.one * 1.2f, .5f );
					m_shopNewRibbonObj.SetActive( willShowShopNew );
				}

				// Anchor the tutorial finger moves to when the shop step highlights this button;
				// the inventory button keeps its own anchor the same way.
				m_shopFingerTrans = shopButtonTrans.FindChild( "fingerTrans" );
			}

			Transform inventoryButtonTrans = menuTrans.FindChild( "info root/inventory button" );
			if( inventoryButtonTrans != null )
			{
				UIButton inventoryButton = UILib.AddDefaultButton( inventoryButtonTrans,
					new UIButton.ButtonDelegate( _OnInventoryButtonPress ) );
				inventoryButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = inventoryButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				inventoryButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				inventoryButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				m_inventoryFingerTrans = inventoryButtonTrans.FindChild( "fingerTrans" );
			}

			Transform themeButtonTrans = menuTrans.FindChild( "info root/theme button" );
			if( themeButtonTrans != null )
			{
				UIButton themeButton = UILib.AddDefaultButton( themeButtonTrans,
					new UIButton.ButtonDelegate( _OnThemeButtonPress ) );
				themeButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				// Kept in a field because _UpdateScreen changes this label between the upgrade
				// text and the theme text depending on whether the cafe has been upgraded.
				m_themeButtonMesh = themeButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				themeButton.HoverOffDeleg = () =>
				{
					m_themeButtonMesh.color = GameParam.TEXT_COLOR;
				};
				themeButton.HoverOverDeleg = () =>
				{
					m_themeButtonMesh.color = GameParam.TEXT_COLOR2;
				};
			}

			Transform menuDailyButtonTrans = menuTrans.FindChild( "info root/daily button" );
			if( menuDailyButtonTrans != null )
			{
				if( DataManager.Instance != null 
					&& DataManager.Instance.HasCompletedDailyRewards
					&& DataManager.Instance.GetDaysPlaying() < 14 )
                {
					SVGRenderer rend = menuDailyButtonTrans.FindChild( "icon" ).GetComponent<SVGRenderer>();
					if( rend != null )
                    {
						rend.vectorGraphics = UnityEngine.Resources.Load<SVGAsset>( "Source/gacha/icn_gacha" );
					}
				}

				UIButton dailyButton = UILib.AddDefaultButton( menuDailyButtonTrans,
					new UIButton.ButtonDelegate( _OnDailyButtonPress ) );
				dailyButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					smallButton );
				TextMeshPro tMesh = dailyButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				dailyButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				dailyButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				if( isPhone == true )
				{
					Vector3 pos = menuDailyButtonTrans.localPosition;
					pos.y = -360;
					menuDailyButtonTrans.localPosition = pos;
				}

				// The daily exclamation is looked up here; _OnMenuButtonPress hides it and shows
				// it again only when a daily reward is waiting.
				m_exclamationObj = menuDailyButtonTrans.FindChild( "exclamation" ).gameObject;
			}

			Transform progressButtonTrans = menuTrans.FindChild( "info root/progress button" );
			if( progressButtonTrans != null )
			{
				UIButton progressButton = UILib.AddDefaultButton( progressButtonTrans,
					new UIButton.ButtonDelegate( _OnProgressButtonPress ) );
				progressButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = progressButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				progressButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				progressButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};
			}

			Transform savebackupButtonTrans = menuTrans.FindChild( "info root/save button" );
			if( savebackupButtonTrans != null )
			{
				UIButton savebackupButton = UILib.AddDefaultButton( savebackupButtonTrans,
					new UIButton.ButtonDelegate( _OnSaveBackupButtonPress ) );
				savebackupButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = savebackupButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				savebackupButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				savebackupButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				UtilityLib.SafeSetActive( savebackupButtonTrans, !isPhone );
			}

			Transform redeemButtonTrans = menuTrans.FindChild( "info root/redeem button" );
			if( redeemButtonTrans != null )
			{
				UIButton redeemButton = UILib.AddDefaultButton( redeemButtonTrans,
					new UIButton.ButtonDelegate( _OnRedeemButtonPress ) );
				redeemButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.MenuLongButtonPress ) );
				TextMeshPro tMesh = redeemButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				redeemButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				redeemButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};
			}

			Transform faqButtonTrans = menuTrans.FindChild( "info root/faq button" );
			if( faqButtonTrans != null )
			{
				UIButton faqButton = UILib.AddDefaultButton( faqButtonTrans,
					new UIButton.ButtonDelegate( _OnFAQButtonPress ) );
				faqButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					smallButton );
				TextMeshPro tMesh = faqButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				faqButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				faqButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				if( isPhone == true )
				{
					Vector3 pos = faqButtonTrans.localPosition;
					pos.y = -360;
					faqButtonTrans.localPosition = pos;
				}
			}

			Transform optionsButtonTrans = menuTrans.FindChild( "info root/options button" );
			if( optionsButtonTrans != null )
			{
				UIButton optionsButton = UILib.AddDefaultButton( optionsButtonTrans,
					new UIButton.ButtonDelegate( _OnOptionsPress ) );
				optionsButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					smallButton );
				TextMeshPro tMesh = optionsButton.transform.FindChild( "text" )
					.GetComponent<TextMeshPro>();
				optionsButton.HoverOffDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR;
				};
				optionsButton.HoverOverDeleg = () =>
				{
					tMesh.color = GameParam.TEXT_COLOR2;
				};

				if( isPhone == true )
				{
					Vector3 pos = optionsButtonTrans.localPosition;
					pos.y = -360;
					optionsButtonTrans.localPosition = pos;


					Transform infoTrans = optionsButtonTrans.parent;
					pos = infoTrans.localPosition;
					pos.y = -45;
					infoTrans.localPosition = pos;
				}
			}

			// The menu stays hidden until _OnMenuButtonPress; _UpdateScreen still updates its info
			// while it is hidden.
			m_menuObj.SetActive( false );
		}

		// isFirst true writes the counts without the count-up animation.
		_UpdateCounts( true );
		_UpdateScreen();
	}

	private void _UpdateMailSprite()
    {
		// Starts from the plain mail sprite. When a new news URL exists it switches to the
		// new-mail sprite unless the hasViewedNews preference exists and is non-zero, then adds a
		// rotation wobble between +2.5 and -2.5 degrees that stays paused until the menu opens and
		// _OnMenuButtonPress resumes it.
		if( m_mailRenderer != null )
        {
			m_mailRenderer.vectorGraphics = UnityEngine.Resources.Load<SVGAsset>( 
				"Source/UI/Menu/mail" );

			if( GameParam.HasNewTumblrURL )
            {
				if( PlayerPrefs.HasKey( "hasViewedNews" ) )
                {
					if( PlayerPrefs.GetInt( "hasViewedNews" ) == 0 ) // Has NOT viewed news yet
                    {
						m_mailRenderer.vectorGraphics = UnityEngine.Resources.Load<SVGAsset>(
							"Source/UI/Menu/mail_new" );
                    }
                }
                else
                {
					m_mailRenderer.vectorGraphics = UnityEngine.Resources.Load<SVGAsset>(
						"Source/UI/Menu/mail_new" );
				}

				m_mailAnim = AnimationLib.PingPongRotationGameObject( 
					m_mailRenderer.transform.gameObject,
					Vector3.forward * 2.5f, Vector3.forward * -2.5f, 20f );
				m_mailAnim.Pause();
			}
        }
	}

	private void _RepositionTakePhotoButton()
    {
    }

	private bool _HasUIInitialized()
	{
		// Ready once m_root has been loaded and no internet check is running; _UpdateScene stays
		// in INITIALIZING until both hold.
		if( m_root == null )
		{
			return false;
		}

		if( GameParam.IsCheckingInternet == true )
		{
			return false;
		}

		return true;
	}

	private void _InitializeObjects()
	{
		// Loads the game root under the scene Root, reads the equipped theme (0 when DataManager
		// is absent) and builds it through ResetTheme. The petal particle object is found first
		// because ResetTheme turns it on or off for the theme.
		m_root = ResourceLoader.GetResource( PrefabID.GameRoot, true );
		if( m_root == null )
		{
			return;
		}

		m_root.transform.parent = Root.transform;
		UILib.AutoPositionOnScreen( m_root );

		int index = 0;

		if( DataManager.Instance != null )
        {
			index = DataManager.Instance.GetEquippedTheme();
        }

		m_particlePetalRoot = m_root.transform.FindChild( "Particle System" ).gameObject;

		ResetTheme( index );
	}

	private void _ResetTheme()
	{
		// Rebuilds everything that depends on the cafe theme: fresh reference arrays, the
		// background, the scroll limit, area buttons and then the characters and items. Area
		// arrays hold 12 entries, while spots, circles and character objects hold 14 to cover the
		// second seats and the coffee stands, and tables hold 10 for the small areas.
		int count = 12;
		m_areaTransforms = new Transform[count];
		m_areaItemTransforms = new Transform[count];
		m_areaCharacterSpots = new Transform[count + 2];
		m_areaItemRenderers = new SpriteRenderer[count];
		m_senpaiObjects = new GameObject[count + 2];
		m_areaCircleRenderers = new SVGRenderer[count + 2];
		m_areaTables = new GameObject[10];
		m_backButtonObj = m_root.transform.FindChild( "UPPER_LEFT/back button" ).gameObject;

		m_bgRoot = m_root.transform.FindChild( "UPPER_LEFT/BGRoot" );
		if( m_bgRoot != null )
		{
			// The theme prefab is found by offset from CafeSquare, so these prefab IDs must stay
			// consecutive in theme order; the previous background is destroyed before the new one
			// is loaded.
			PrefabID id = PrefabID.CafeSquare + GameManager.Instance.GetCafe.CafeTheme;
			if( m_bgThemeProper != null )
			{
				GameObject.Destroy( m_bgThemeProper );
			}

			m_bgThemeProper = ResourceLoader.GetResource( id, true );
			if( m_bgThemeProper != null )
			{
				SVGRenderer bgRend = m_bgThemeProper.GetComponent<SVGRenderer>();
				// The background may use an SVG or a sprite renderer; whichever one exists gets
				// m_bgSortingOrder.
				if( bgRend != null )
				{
					bgRend.sortingOrder = m_bgSortingOrder;
				}
				else
                {
					SpriteRenderer sRend = m_bgThemeProper.GetComponent<SpriteRenderer>();
					if( sRend != null )
                    {
						sRend.sortingOrder = m_bgSortingOrder;
                    }
                }
				m_bgThemeProper.transform.parent = m_bgRoot;
				m_bgThemeProper.transform.localPosition = Vector3.zero;
				// With ads the background is scaled 1.07 and the scroll base is -1605; without
				// them, 1.16 and -1739.82. _UnpauseScene recomputes the ad-free values when ads
				// are off.
				if( GameParam.IsAdsOn )
				{
					m_bgThemeProper.transform.localScale = Vector3.one * 1.07f;
				}
				else
				{
					m_bgThemeProper.transform.localScale = Vector3.one * 1.16f;
				}

				Transform upperRTrans = m_root.transform.FindChild( "UPPER_RIGHT" );
				upperRTrans.parent = m_bgRoot;
                if ( GameParam.IsAdsOn )
                {
					m_maxX = -1605f + upperRTrans.localPosition.x;
				}
                else
                {
					m_maxX = -1739.82f + upperRTrans.localPosition.x;
				}
				upperRTrans.parent = m_root.transform;
			}

			_InitializeAreaReferences( m_bgThemeProper.transform );
		}

		// Called after _InitializeAreaReferences has found and hidden the wifi stand, so the stand
		// reappears only when daily rewards are complete.
		SetWifiObjectEnable();
	}

	private void _InitializeAreaReferences( Transform bgRoot )
	{
		// Looks up the theme's areas, coffee stands and seats and creates one button per area, per
		// large-area seat, for the back button and for each coffee stand. _OnAreaButtonPress
		// receives 0 to 11 for areas, 12 and 13 for the coffee stands and 14 to 17 for the seats
		// of large1 and large2. Any null reference here stops the method before anything is looked
		// up.
		if( UtilityLib.CheckIfOneIsNull( new object[] { bgRoot,
			m_areaTransforms, m_areaCharacterSpots,
			m_areaItemRenderers, m_senpaiObjects,
			m_areaCircleRenderers, m_backButtonObj } ) )
		{
			return;
		}

		// The wifi stand may sit under either coffee stand; it starts hidden until
		// SetWifiObjectEnable decides.
		Transform wifiTrans = bgRoot.FindChild( "coffee1/wifiStand" );
		if ( wifiTrans == null )
        {
			wifiTrans = bgRoot.FindChild( "coffee2/wifiStand" );
        }
		if( wifiTrans != null )
        {
			m_wifiObject = wifiTrans.gameObject;
			m_wifiObject.SetActive( false );
		}

		Transform hufferTransA = null;
		Transform hufferTransB = null;

		// The two coffee stands serve as the selection circles for indexes 12 and 13; like every
		// circle they stay disabled until _StartEquipMode enables them.
		m_areaCircleRenderers[12] = bgRoot.FindChild( "coffee1" ).GetComponent<SVGRenderer>();
		m_areaCircleRenderers[12].enabled = false;
		m_areaCircleRenderers[13] = bgRoot.FindChild( "coffee2" ).GetComponent<SVGRenderer>();
		m_areaCircleRenderers[13].enabled = false;
		m_backButtonObj.SetActive( false );

		// Themes fall into two groups that map coffee slots to stands differently: in 0, 2, 3, 7,
		// 8, 9 and 12 huffer A (slot 0) is the one under coffee1, and in 1, 4, 5, 6, 10 and 11 it
		// is the one under coffee2. _OnAreaButtonPress swaps stand indexes 12 and 13 for the same
		// second group, so tapping a stand opens the slot it displays.
		switch( GameManager.Instance.GetCafe.CafeTheme )
		{
			case 0:
			case 2:
			case 3:
			case 7:
			case 8:
			case 9:
			case 12:
				hufferTransA = bgRoot.FindChild( "coffee1/coffeeSet/huffer" );
				hufferTransB = bgRoot.FindChild( "coffee2/huffer" );
				break;
			case 1:
			case 4:
			case 5:
			case 6:
			case 10:
			case 11:
				hufferTransA = bgRoot.FindChild( "coffee2/huffer" );
				hufferTransB = bgRoot.FindChild( "coffee1/coffeeSet/huffer" );
				break;
		}

		if( hufferTransA != null )
		{
			m_hufferRendA = hufferTransA.GetComponent<SVGRenderer>();
		}

		if( hufferTransB != null )
		{
			m_hufferRendB = hufferTransB.GetComponent<SVGRenderer>();
		}

		// Buttons from an earlier theme are removed from UIManager before the lists are replaced,
		// so a theme change does not leave old buttons registered.
		if( m_areaButtons != null )
		{
			foreach( var button in m_areaButtons )
			{
				if( button != null )
				{
					UIManager.RemoveButton( button );
				}
			}
		}

		m_areaButtons = new List<UIButton>();
		m_smallAreaButtons = new List<UIButton>();
		m_largeAreaButtons = new List<UIButton>();
		m_splitAreaButtons = new List<UIButton>();

		for( int i = 0; i < 12; ++i )
		{
			// Areas 0 to 9 are small1 to small10; 10 and 11 are large1 and large2, whose charSpot2
			// children become the spots for cafe areas 12 and 13.
			if( i < 10 )
			{
				m_areaTransforms[i] = bgRoot.FindChild( "small" + ( i + 1 ) );
			}
			else if( i == 10 )
			{
				m_areaTransforms[i] = bgRoot.FindChild( "large1" );
				m_areaCharacterSpots[12] = m_areaTransforms[i].FindChild( "charSpot2" );
			}
			else if( i == 11 )
			{
				m_areaTransforms[i] = bgRoot.FindChild( "large2" );
				m_areaCharacterSpots[13] = m_areaTransforms[i].FindChild( "charSpot2" );
			}

			if( m_areaTransforms[i] != null )
			{
				m_areaItemTransforms[i] = m_areaTransforms[i].FindChild( "item" );
				if( m_areaItemTransforms[i] != null )
				{
					m_areaItemRenderers[i] = m_areaItemTransforms[i].GetComponent<SpriteRenderer>();
				}
				m_areaCharacterSpots[i] = m_areaTransforms[i].FindChild( "charSpot" );

				if( i < 10 )
				{
					m_areaTables[i] = m_areaTransforms[i].FindChild( "table" ).gameObject;
					if( m_areaTables[i] != null )
					{
						SpriteRenderer tableRend = m_areaTables[i].GetComponent<SpriteRenderer>();
						if( tableRend != null )
						{
							// Each table's own sorting order is shifted by the area offset once
							// here; _UpdateCharactersAndItems later overwrites it with absolute
							// values from the item and area tables.
							tableRend.sortingOrder += m_areaSortingOrder[i];
						}
					}
				}

				m_areaCircleRenderers[i] = m_areaTransforms[i].GetComponent<SVGRenderer>();
				m_areaCircleRenderers[i].enabled = false;

				// A copy of i is captured because a for loop shares one variable across
				// iterations; capturing i itself would make every button report 12, its value
				// after the loop.
				int index = i;
				UIButton button = UILib.AddDefaultButton( m_areaTransforms[i],
				new UIButton.ButtonDelegate( () =>
				{
					_OnAreaButtonPress( index );
				} ) );
				button.SetAnimation( UIButton.HoverAnimTypes.NONE );
				m_areaButtons.Add( button );
				UIManager.AddButton( button );

				// Areas 3 and 4 lie under large area 10 and areas 8 and 9 under large area 11, as
				// the table hiding and the large-item remapping elsewhere show; these four form
				// the small subset toggled against the large ones.
				if( index == 3 || index == 4
                    || index == 8 || index == 9 )
				{
					m_smallAreaButtons.Add( button );
				}

				if( index == 10 )
				{
					m_largeAreaButtons.Add( button );

					// Each large area gets two extra buttons on its seats, sending 14 and 15 for
					// large1 and 16 and 17 for large2; _OnAreaButtonPress maps 14 and 16 to areas
					// 10 and 11 and 15 and 17 to the second seats 12 and 13.
					UIButton seatButton1 = UILib.AddDefaultButton( m_areaTransforms[i].FindChild( "charSpot" ),
					new UIButton.ButtonDelegate( () =>
					{
						_OnAreaButtonPress( 14 );
					} ) );
					seatButton1.SetAnimation( UIButton.HoverAnimTypes.NONE );
					m_areaButtons.Add( seatButton1 );
					UIManager.AddButton( seatButton1 );

					UIButton seatButton2 = UILib.AddDefaultButton( m_areaTransforms[i].FindChild( "charSpot2" ),
					new UIButton.ButtonDelegate( () =>
					{
						_OnAreaButtonPress( 15 );
					} ) );
					seatButton2.SetAnimation( UIButton.HoverAnimTypes.NONE );
					m_areaButtons.Add( seatButton2 );
					UIManager.AddButton( seatButton2 );

					m_splitAreaButtons.Add( seatButton1 );
					m_splitAreaButtons.Add( seatButton2 );
				}
				else if( index == 11 )
				{
					m_largeAreaButtons.Add( button );

					UIButton seatButton1 = UILib.AddDefaultButton( m_areaTransforms[i].FindChild( "charSpot" ),
					new UIButton.ButtonDelegate( () =>
					{
						_OnAreaButtonPress( 16 );
					} ) );
					seatButton1.SetAnimation( UIButton.HoverAnimTypes.NONE );
					m_areaButtons.Add( seatButton1 );
					UIManager.AddButton( seatButton1 );

					UIButton seatButton2 = UILib.AddDefaultButton( m_areaTransforms[i].FindChild( "charSpot2" ),
					new UIButton.ButtonDelegate( () =>
					{
						_OnAreaButtonPress( 17 );
					} ) );
					seatButton2.SetAnimation( UIButton.HoverAnimTypes.NONE );
					m_areaButtons.Add( seatButton2 );
					UIManager.AddButton( seatButton2 );

					m_splitAreaButtons.Add( seatButton1 );
					m_splitAreaButtons.Add( seatButton2 );
				}
			}
		}

		// The equip-mode back button cancels placement: it hides the circles and itself, restores
		// the HUD groups and returns to the inventory with the pending item, or to the shop page
		// it came from, clearing both indexes. It does nothing before the tutorial is done.
		UIButton backButton = UILib.AddDefaultButton( m_backButtonObj.transform,
		new UIButton.ButtonDelegate( () =>
		{
			if( DataManager.Instance != null && ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false )
            {
				return;
            }

			m_backButtonObj.SetActive( false );
			if( m_areaCircleRenderers != null )
            {
				foreach( var rend in m_areaCircleRenderers )
                {
					if( rend != null )
                    {
						rend.enabled = false;
                    }
                }
            }

			UIManager.IsActive = false;

			if( m_equipModeObjs != null )
            {
				foreach( var obj in m_equipModeObjs )
                {
					if( obj != null )
                    {
						obj.SetActive( true );
                    }
                }
            }

			if( GameParam.s_shopSelectedIndex == -1 )
            {
				_OnChangeScreen<InventoryScene>( GameParam.s_equipItemIndex );
			}
            else
            {
				_OnChangeScreen<ShopScene>( GameParam.s_shopSelectedIndex );
				GameParam.s_shopSelectedIndex = -1;
            }
			GameParam.s_equipItemIndex = -1;
		} ) );
		backButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.BackButtonPress ) );
		m_areaButtons.Add( backButton );
		UIManager.AddButton( backButton );

		// The coffee stand buttons send 12 and 13, which _OnAreaButtonPress turns into a coffee
		// popup or a coffee placement.
		UIButton button12 = UILib.AddDefaultButton( m_areaCircleRenderers[12].transform,
		new UIButton.ButtonDelegate( () =>
		{
			_OnAreaButtonPress( 12 );
		} ) );
		button12.SetAnimation( UIButton.HoverAnimTypes.NONE );
		m_areaButtons.Add( button12 );
		UIManager.AddButton( button12 );

		UIButton button13 = UILib.AddDefaultButton( m_areaCircleRenderers[13].transform,
		new UIButton.ButtonDelegate( () =>
		{
			_OnAreaButtonPress( 13 );
		} ) );
		button13.SetAnimation( UIButton.HoverAnimTypes.NONE );
		m_areaButtons.Add( button13 );
		UIManager.AddButton( button13 );

		// The first placement passes isInit true so no star effect plays for stands that merely
		// got their first sprite.
		_UpdateCharactersAndItems( true );
	}

	/// <summary>
	/// Rebuilds the cafe view from GameManager's current area array: background effects, coffee
	/// stand sprites, and then for each area the character object with its sorting, head,
	/// animation, and the item's sprite, table, scale and position. Characters are recreated on
	/// every call, so anything parented under them must be moved away first; isInit only suppresses
	/// the star effect.
	/// </summary>
	private void _UpdateCharactersAndItems( bool isInit = false )
    {
		// The ball from an earlier call is destroyed and the birthday button hidden before
		// anything is rebuilt.
		UtilityLib.SafeDestroy( m_bounceBall );
		if( m_bdayButtonTrans != null )
        {
			m_bdayButtonTrans.gameObject.SetActive( false );
        }
		m_sparklingSky = m_bgThemeProper.transform.FindChild( "sparkleRoot" );
		if( m_sparklingSky != null )
        {
			AnimationLib.AddSparkleAnimations( m_sparklingSky.gameObject, 2f, 3.5f );
		}

		Transform bgBackTrans = m_bgThemeProper.transform.FindChild( "bg_back" );
		if( bgBackTrans != null )
		{
			m_boatList = bgBackTrans.GetComponentsInChildren<Transform>();

			if( m_boatList != null )
            {
				// The boats' running animations stop before new ones start.
				foreach( AnimationBehavior boatAnim in m_boatMove )
				{
					if( boatAnim != null )
					{
						boatAnim.Delete();
					}
				}
				m_boatMove = new List<AnimationBehavior>();
				// Each child of bg_back ping-pongs between its position and an x offset. Odd i
				// gives dir -1 and even i gives 1. Child 1 moves 150 units with time 0.1, child 2
				// moves 60 units with time 1 / 2 * 0.5 = 0.25, child 3 moves 30 units with time 1
				// / 3; other children keep time 1.5 with the end equal to the start.
				for ( int i = 0; i < m_boatList.Length; ++i )
                {
					if( m_boatList[i] == bgBackTrans )
                    {
						continue;
                    }

					if( m_boatList[i] != null )
                    {
						float time = 1.5f;
						float dir = i % 2;
						dir *= -1;
						if( dir == 0)
                        {
							dir = 1;
                        }
						Vector3 endPos = m_boatList[i].localPosition;
						switch( i )
                        {
							case 1:
								time = .1f;
								endPos.x += 150 * dir;
								break;
							case 2:
								time = 1f / i * .5f;
								endPos.x += 60 * dir;
								break;
							case 3:
								time = 1f / i;
								endPos.x += 30 * dir;
								break;
                        }

						m_boatMove.Add( AnimationLib.PingPongLocalPosGameObject( m_boatList[i].gameObject,
							m_boatList[i].localPosition, endPos, time ) );
                    }
                }
            }
		}
		else if( m_boatMove != null
			&& m_boatMove.Count > 0 )
        {
			for( int i = 0; i < m_boatMove.Count; ++i )
            {
				m_boatMove[i].Delete();
			}
			m_boatMove = new List<AnimationBehavior>();
		}

		// The bubble may sit under a character rebuilt below; it goes back under Root first.
		if( m_speechRoot != null )
		{
			m_speechRoot.transform.parent = Root.transform;
			UtilityLib.SafeSetActive( m_speechRoot, false );
		}

		m_charTransforms = null;

		if( m_hufferRendA != null )
		{
			SVGAssetID id = SVGAssetID.Size;
			SVGAsset prev = m_hufferRendA.vectorGraphics;
			// Slot 0's stand sprite follows its fill ratio: above 0.8 uses ID 246 + CoffeeIndex,
			// at most 0.1 uses 260 + CoffeeIndex, anything between uses 253 + CoffeeIndex.
			// Example: volume 30 of a full 100 is 0.3, so coffee 2 gets ID 255.
			float volume = GameManager.Instance.GetCafe.CoffeeSet[0].GetVolume( 0 )
					/ GameManager.Instance.GetCafe.CoffeeSet[0].FullVolume;
			if( volume > .8f )
			{
				id = ( SVGAssetID )( 246 + GameManager.Instance.GetCafe.CoffeeSet[0].CoffeeIndex );
			}
			else if( volume <= .1f )
			{
				id = ( SVGAssetID )( 260 + GameManager.Instance.GetCafe.CoffeeSet[0].CoffeeIndex );
			}
			else
			{
				id = ( SVGAssetID )( 253 + GameManager.Instance.GetCafe.CoffeeSet[0].CoffeeIndex );
			}
			m_hufferRendA.vectorGraphics = ResourceLoader.GetResource( id );
			
			// The star effect plays over the stand only when its sprite actually changed and this
			// is not the initial build, and it shrinks back to zero scale when the tween ends.
			if( !isInit && prev != m_hufferRendA.vectorGraphics )
            {
				m_starAnimTrans.position = m_hufferRendA.transform.position;
				AnimationBehavior anim = AnimationLib.LerpLocalScaleGameObject(
					m_starAnimTrans.gameObject, Vector3.one, .5f );
				anim.onEnd = () => { m_starAnimTrans.localScale = Vector3.zero; };
            }
		}

		if( m_hufferRendB != null )
		{
			// Slot 1's stand shows only in an expanded cafe with a coffee in slot 1, using the
			// same three ranges; otherwise it is hidden.
			if( GameManager.Instance.GetCafe.IsCafeExpanded && GameManager.Instance.GetCafe.CoffeeSet[1] != null )
			{
				SVGAssetID id = SVGAssetID.Size;
				SVGAsset prev = m_hufferRendB.vectorGraphics;
				float volume = GameManager.Instance.GetCafe.CoffeeSet[1].GetVolume( 1 )
					/ GameManager.Instance.GetCafe.CoffeeSet[1].FullVolume;
				if( volume > .8f )
				{
					id = ( SVGAssetID )( 246 + GameManager.Instance.GetCafe.CoffeeSet[1].CoffeeIndex );
				}
				else if( volume <= .1f )
				{
					id = ( SVGAssetID )( 260 + GameManager.Instance.GetCafe.CoffeeSet[1].CoffeeIndex );
				}
				else
				{
					id = ( SVGAssetID )( 253 + GameManager.Instance.GetCafe.CoffeeSet[1].CoffeeIndex );
				}
				m_hufferRendB.vectorGraphics = ResourceLoader.GetResource( id );
				m_hufferRendB.transform.gameObject.SetActive( true );

				if( !isInit && prev != m_hufferRendB.vectorGraphics )
                {
					m_starAnimTrans.position = m_hufferRendB.transform.position;
					AnimationBehavior anim = AnimationLib.LerpLocalScaleGameObject(
						m_starAnimTrans.gameObject, Vector3.one, .5f );
					anim.onEnd = () => { m_starAnimTrans.localScale = Vector3.zero; };
				}
			}
			else
			{
				m_hufferRendB.transform.gameObject.SetActive( false );
			}
		}

		// Loops over every cafe area. Indexes 12 and 13 are the second seats of the large areas
		// and have no item transform, renderer or table of their own, which the length checks
		// inside guard against.
		for( int i = 0; i < GameManager.Instance.GetCafe.CurrentAreaArray.Length; ++i )
		{
			if( i < m_areaItemTransforms.Length &&
				m_areaItemTransforms[i].gameObject != null )
			{
				m_areaItemTransforms[i].gameObject.SetActive( true );
			}
			if( i < m_areaItemRenderers.Length
				&& m_areaItemRenderers[i] != null )
			{
				m_areaItemRenderers[i].enabled = true;
			}

			if( i < m_areaCharacterSpots.Length )
			{
				int charIndex = GameManager.Instance.GetCafe.CurrentAreaArray[i].CharacterIndexInArea;
				Transform spot = m_areaCharacterSpots[i];
				// Spots of areas 0 to 11 are reset to 0.3 scale at their origin before
				// item-specific offsets are applied; the second-seat spots 12 and 13 keep their
				// prefab placement.
				if( spot != null && i != 13 && i != 12 )
                {
					spot.localScale = Vector3.one * .3f;
					spot.localPosition = Vector3.zero;
                }

				if( spot != null && spot.parent != null )
                {
					// The white table is hidden by default and shown again further down only for
					// item 52.
					UtilityLib.SafeSetActive( spot.parent.FindChild( "white table" ), false );
                }

				// Character active
				if( charIndex != ( int )CharacterManager.CharacterID.NONE )
				{
					// Any character object from an earlier call is destroyed, and a new one is
					// made from the character's prefab under the area's spot at scale one and zero
					// offset.
					if( m_senpaiObjects[i] != null )
                    {
						GameObject.Destroy( m_senpaiObjects[i] );
                    }

					Character senpai = CharacterManager.Instance.GetCharacterFromIndex( charIndex );
					PrefabID senpaiId = senpai.GetCharacterPrefabID();
					GameObject senpaiObj = ResourceLoader.GetResource( senpaiId, true );
					m_senpaiObjects[i] = senpaiObj;
					senpaiObj.transform.parent = m_areaCharacterSpots[i];
					senpaiObj.transform.localScale = Vector3.one;
					senpaiObj.transform.localPosition = Vector3.zero;

					// get in front of all
					int itemIndex = GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea.ItemIndex;
					// Every sprite and SVG renderer in the character, inactive ones included, is
					// shifted by the area offset. Items 50, 52 and 58 (and for SVG parts also 73,
					// 74, 76 and 77) lift the character 900 more except on the second seats; item
					// 4 lowers it 2000; item 71 lowers SVG parts on the second seats by 10300.
					// Example: area 2 with item 50 adds -15000 + 900.
					foreach( var rend in senpaiObj.GetComponentsInChildren<SpriteRenderer>( true ) )
					{
						if( rend != null )
						{
							if( i < m_areaSortingOrder.Length )
							{
								rend.sortingOrder += m_areaSortingOrder[i];
							}
						}

						if( GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
                        {
							if( itemIndex == 52 || itemIndex == 50 
                                || itemIndex == 58 )
                            {
								if( i != 13 && i != 12 )
                                {
									rend.sortingOrder += 900;
								}
                            }
                            else if( itemIndex == 4 )
                            {
								rend.sortingOrder -= 2000;
                            }
                        }
					}
					foreach( var rend in senpaiObj.GetComponentsInChildren<SVGRenderer>( true ) )
					{
						if( rend != null )
						{
							if( i < m_areaSortingOrder.Length )
							{
								rend.sortingOrder += m_areaSortingOrder[i];
							}
						}

						if( GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
						{
							if( itemIndex == 52
								|| itemIndex == 50
								|| itemIndex == 58
								|| itemIndex == 73
								|| itemIndex == 74
								|| itemIndex == 76
								|| itemIndex == 77 )
							{
								if( i != 13 && i != 12 )
								{
									rend.sortingOrder += 900;
								}
							}
							else if( itemIndex == 4 )
							{
								rend.sortingOrder -= 2000;
							}
                            else if( itemIndex == 71 )
                            {
								if( i == 13 || i == 12 )
                                {
									rend.sortingOrder -= 10300;
								}
                            }
						}
					}

					// Update tora face
					if( !( charIndex == 1
						&& CharacterManager.Instance.CharacterList[charIndex].CurrentBody.CostumeCharacterIndex
							== 1 ) )
					{
						if( !( charIndex == 8
						&& CharacterManager.Instance.CharacterList[charIndex].CurrentBody.CostumeCharacterIndex
							== 1 ) )
						{
							// The torso head is refreshed except for characters 1 and 8 wearing
							// costume 1. In theme 8 it shows headgear: EYE normally, WORKER when
							// EYE is not available or for characters 26 and 27, and the plain face
							// when the chosen index is not below GetAvailableHeadgear; other
							// themes always show the face.
							Transform headTrans = senpaiObj.transform.FindChild( "torso/head" );
							if( headTrans != null )
							{
								SVGRenderer headRend = headTrans.GetComponent<SVGRenderer>();
								if( headRend != null )
                                {
									Character c = CharacterManager.Instance.CharacterList[charIndex];
									if( GameManager.Instance.GetCafe.CafeTheme == 8 )
									{
										int headIndex = ( int )CharacterHeadGear.HeadID.EYE;
										if( c.GetAvailableHeadgear <= headIndex || charIndex == 26
											|| charIndex == 27 )
										{
											headIndex = ( int )CharacterHeadGear.HeadID.WORKER;
										}

										if( c.GetAvailableHeadgear > headIndex )
                                        {
											SVGAssetID id = c.CharacterHeadGearList[headIndex][c.CurrentSpecial];
											headRend.vectorGraphics = ResourceLoader.GetResource( id );
										}
										else
                                        {
											headRend.vectorGraphics = c.GetCharacterFaceSVG();
                                        }
									}
									else
                                    {
										headRend.vectorGraphics = c.GetCharacterFaceSVG();
									}
								}
							}
						}
					}

					// The torsoB head, when present, follows the same theme 8 rule without the
					// costume exceptions.
					Transform headBTrans = senpaiObj.transform.FindChild( "torsoB/head" );
					if( headBTrans != null )
					{
						SVGRenderer headRend = headBTrans.GetComponent<SVGRenderer>();
						if( headRend != null )
						{
							Character c = CharacterManager.Instance.CharacterList[charIndex];
							if( GameManager.Instance.GetCafe.CafeTheme == 8 )
							{
								int headIndex = ( int )CharacterHeadGear.HeadID.EYE;
								if( c.GetAvailableHeadgear <= headIndex || charIndex == 26
									|| charIndex == 27 )
								{
									headIndex = ( int )CharacterHeadGear.HeadID.WORKER;
								}

								if( c.GetAvailableHeadgear > headIndex )
								{
									SVGAssetID id = c.CharacterHeadGearList[headIndex][c.CurrentSpecial];
									headRend.vectorGraphics = ResourceLoader.GetResource( id );
								}
								else
								{
									headRend.vectorGraphics = c.GetCharacterFaceSVG();
								}
							}
							else
							{
								headRend.vectorGraphics = c.GetCharacterFaceSVG();
							}
						}
					}

					// Show tray
					if( ( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 3 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
						|| ( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 4 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null ) )
                    {
						// Occupied areas with items switch which button group is tappable: an item
						// on area 3 or 4 enables the small left buttons and disables the large and
						// seat buttons, while one on area 10 leaves only the seat buttons on;
						// areas 8, 9 and 11 do the same on the right.
						Instance.SmallOrLargeAreaButtonsLeft( true );
					}
					else if( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 10 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
                    {
						Instance.SmallOrLargeAreaButtonsLeft( false );
						Instance.SplitLargeAreaButtonsLeft( true );
					}
					if( ( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 8 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
						|| ( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 9 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null ) )
                    {
						Instance.SmallOrLargeAreaButtonsRight( true );
					}
					else if( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex
						== 11 && GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea != null )
                    {
						Instance.SmallOrLargeAreaButtonsRight( false );
						Instance.SplitLargeAreaButtonsRight( true );
                    }
					

					// Animation choice, first match wins: the favourite item plays the character's
					// special animation with its variants; then a per-item entry in
					// GameDatabase.CHAR_ANIM; then sittable items; then items 52, 69, 70 and 71;
					// then tabled items kneel in themes 9 to 12; anything else plays the idle
					// animation.
					Animator anim = senpaiObj.GetComponent<Animator>();
					if( anim != null )
					{
						if( itemIndex == CharacterManager.Instance.CharacterList[charIndex].FavoriteItemIndex )
						{
							anim.Play( CharacterManager.m_characterSpecialAnimation[charIndex] );

							// EXCEPTIONS
							if( charIndex == ( int )CharacterManager.CharacterID.IVY )
                            {
								// IVY and PEYTON switch to a short-torso version of their special
								// animation when wearing a ShortTorso outfit.
								if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType == CharacterCostume.OutfitType.ShortTorso )
								{
									anim.Play( "TeaSpecialShortTorso" );
								}
							}
							else if ( charIndex == ( int )CharacterManager.CharacterID.PEYTON )
                            {
								if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType == CharacterCostume.OutfitType.ShortTorso )
								{
									anim.Play( "ArcherySpecialShortTorso" );
								}
							}

							// Hide bg item
							if( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex == 10 )
                            {
								// While a favourite animation plays on a large area,
								// SplitLarge...(false) turns the seat and small buttons off and
								// the large area button on.
								SplitLargeAreaButtonsLeft( false );
                            }
							else if( GameManager.Instance.GetCafe.CurrentAreaArray[i].AreaIndex == 11 )
                            {
								SplitLargeAreaButtonsRight( false );
							}

							// For character 0 the chair is placed 100 orders behind the left foot;
							// if the foot renderer is missing the chair gets -21000 - 100 =
							// -21100.
							if( charIndex == 0 )
							{
								int maxOrder = -21000;
								Transform footTrans = senpaiObj.transform.FindChild( "leftThigh/leftFoot" );
								if( footTrans != null )
								{
									SVGRenderer footRend = footTrans.GetComponent<SVGRenderer>();
									if( footRend != null )
									{
										maxOrder = footRend.sortingOrder;
									}
								}

								Transform chairTrans = senpaiObj.transform.FindChild( "chair" );
                                if( chairTrans != null )
                                {
									SVGRenderer chairRend = chairTrans.GetComponent<SVGRenderer>();
									if( chairRend != null )
                                    {
										chairRend.sortingOrder = maxOrder - 100;
                                    }
                                }
							}

							// In themes 9 to 12 a favourite tabled item makes other characters
							// kneel with an outfit-specific clip, or one of four plain clips at
							// random; IVY and PEYTON use kneeling versions of their special
							// animations for any favourite item.
							if( GameManager.Instance.GetCafe.CafeTheme == 9
								|| GameManager.Instance.GetCafe.CafeTheme == 10
								|| GameManager.Instance.GetCafe.CafeTheme == 11
								|| GameManager.Instance.GetCafe.CafeTheme == 12 ) // kneeling themes
                            {
								if( charIndex != ( int )CharacterManager.CharacterID.IVY
									&& charIndex != ( int )CharacterManager.CharacterID.PEYTON )
                                {
									Item item = GameManager.Instance.GetCafe.ItemList[itemIndex];
									bool doKneel = item.IsTabled;
									if( doKneel )
									{
										if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
											== CharacterCostume.OutfitType.Apron )
										{
											anim.Play( "KneelingApron" );
										}
										else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
											== CharacterCostume.OutfitType.Cape )
										{
											anim.Play( "KneelingCape" );
										}
										else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
											== CharacterCostume.OutfitType.ShortTorso )
										{
											anim.Play( "KneelingShortTorso" );
										}
										else
										{
											int randKneel = UnityEngine.Random.Range( 0, 4 );
											switch( randKneel )
											{
												case 0:
													anim.Play( "Kneeling" );
													break;
												case 1:
													anim.Play( "Kneeling2" );
													break;
												case 2:
													anim.Play( "Kneeling3" );
													break;
												case 3:
													anim.Play( "Kneeling4" );
													break;
											}
										}
									}
                                }
								else if( charIndex == ( int )CharacterManager.CharacterID.IVY )
                                {
									if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
										== CharacterCostume.OutfitType.ShortTorso )
									{
										anim.Play( "TeaSpecialKneelingShortTorso" );
									}
									else
                                    {
										anim.Play( "TeaSpecialKneeling" );
									}
								}
								else if( charIndex == ( int )CharacterManager.CharacterID.PEYTON )
                                {
									if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
										== CharacterCostume.OutfitType.ShortTorso )
									{
										anim.Play( "ArcherySpecialKneelingShortTorso" );
									}
									else
                                    {
										anim.Play( "ArcherySpecialKneeling" );
									}									
								}
							}
						}
						else if( GameDatabase.CHAR_ANIM[charIndex].ContainsKey( itemIndex ) )
						{
							// The "null" default stays when TryGetValue fails and marks that no
							// clip should be played.
							string animName = "null";
							GameDatabase.CHAR_ANIM[charIndex].TryGetValue( itemIndex, out animName );
							if( animName != "null" )
							{
								anim.Play( animName );
							}
						}
						else if( GameDatabase.SITTABLE_ITEMS.Contains( itemIndex ) ) // Shows sitting animation if applicable
						{
							if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
								== CharacterCostume.OutfitType.Apron )
							{
								anim.Play( "SittingApron" );
							}
							else
							{
								anim.Play( "Sitting" );
							}
						}
						else if( itemIndex == 52 )
						{
							// Item 52 plays the sitting clip with the spot flipped on x and moved
							// 131 units left; the second seats keep their placement.
							anim.Play( "Sitting" );
							if( spot != null && i != 13 && i != 12 )
							{
								spot.localScale = new Vector3( -.3f, .3f, 1f );
								spot.localPosition = Vector3.left * 131;
							}
						}
						else if( itemIndex == 69 )
						{
							// Item 69 always kneels, with the same outfit choice and random plain
							// clip as the themed kneeling.
							if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
								== CharacterCostume.OutfitType.Apron )
							{
								anim.Play( "KneelingApron" );
							}
							else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
								== CharacterCostume.OutfitType.Cape )
							{
								anim.Play( "KneelingCape" );
							}
							else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
								== CharacterCostume.OutfitType.ShortTorso )
							{
								anim.Play( "KneelingShortTorso" );
							}
							else
							{
								int randKneel = UnityEngine.Random.Range( 0, 4 );
								switch( randKneel )
								{
									case 0:
										anim.Play( "Kneeling" );
										break;
									case 1:
										anim.Play( "Kneeling2" );
										break;
									case 2:
										anim.Play( "Kneeling3" );
										break;
									case 3:
										anim.Play( "Kneeling4" );
										break;
								}
							}
						}
						else if ( itemIndex == 70 )
                        {
							// The ball goes under the parent of the area's item; second seats 12
							// and 13 use areas 10 and 11. Outside the second seats the partner
							// area is i + 2, on them i - 2. With a partner both characters play
							// the doubles clip, starting at normalized times 0 and 0.5 so they run
							// half a cycle apart, and the ball plays its doubles clip; otherwise
							// the solo clip plays.
							int realIndex = i;
							if( realIndex == 13 )
                            {
								realIndex = 11;
                            }
							if( realIndex == 12 )
                            {
								realIndex = 10;
                            }

							if( m_bounceBall != null )
                            {
								UtilityLib.SafeDestroy( m_bounceBall );
								m_bounceBall = null;
                            }
							if( m_bounceBall == null )
                            {
								m_bounceBall = ResourceLoader.GetResource( PrefabID.Beachball, true );
                            }
							if( m_bounceBall != null )
                            {
								m_bounceBall.transform.parent = m_areaItemTransforms[realIndex].parent;
								m_bounceBall.transform.localPosition = Vector3.zero;
								m_bounceBall.transform.localScale = Vector3.one * .4f;
							}

							if( i != 13 && i != 12 )
							{
								if( spot != null )
								{
									spot.localScale = new Vector3( -.3f, .3f, 1f );
									spot.localPosition = Vector3.left * 65;
								}

								if( GameManager.Instance.GetCafe.CurrentAreaArray[i + 2].CharacterIndexInArea
									!= ( int )CharacterManager.CharacterID.NONE )
								{
									anim.Play( "VolleyBallDoubles", 0, 0f );

									if( m_bounceBall != null )
									{
										m_areaCharacterSpots[i].transform.localPosition = new Vector3( -85, -40, 0 );
										m_bounceBall.transform.FindChild( "Beach Volleyball" ).GetComponent<Animator>()
											.Play( "ballDoubles", 0, 0f );
									}
								}
								else
								{
									anim.Play( "VolleyballSolo" );
								}
							}

							else if( GameManager.Instance.GetCafe.CurrentAreaArray[i - 2].CharacterIndexInArea
								!= ( int )CharacterManager.CharacterID.NONE )
							{
								anim.Play( "VolleyBallDoubles", 0, .5f );

								if( m_bounceBall != null )
								{
									m_areaCharacterSpots[i].transform.localPosition = new Vector3( 150, -50, 0 );
									m_bounceBall.transform.FindChild( "Beach Volleyball" ).GetComponent<Animator>()
									.Play( "ballDoubles", 0, 0f );
								}
							}
							else
							{
								anim.Play( "VolleyballSolo" );
							}
						}

						else if( itemIndex == 71 ) // Relaxing mat
						{
							// On a second seat with the first seat occupied, the character gets a
							// lotion prop in its right hand and the lotion clip; otherwise the
							// spot moves to (-10, -40) and the relaxing clip plays.
							if( ( i == 13 || i == 12 ) && GameManager.Instance.GetCafe.CurrentAreaArray[i - 2].CharacterIndexInArea
								!= ( int )CharacterManager.CharacterID.NONE )
                            {
								GameObject lotion = ResourceLoader.GetResource( PrefabID.LotionAddOn, true );
								lotion.transform.parent = senpaiObj.transform.FindChild( "torso/rightShoulder/rightArm/rightHand" );
								lotion.transform.localPosition = Vector3.zero;

								anim.Play( "LotioningMat" );
							}
							else
                            {
								m_areaCharacterSpots[i].transform.localPosition = new Vector3( -10, -40, 0 );
								anim.Play( "RelaxingMat" );
							}
						}

						else if( GameManager.Instance.GetCafe.CafeTheme == 9
								|| GameManager.Instance.GetCafe.CafeTheme == 10
								|| GameManager.Instance.GetCafe.CafeTheme == 11
								|| GameManager.Instance.GetCafe.CafeTheme == 12 )
                        {
							// Themes 9 to 12 make a non-favourite tabled item kneel as above and
							// play idle otherwise.
							Item item = GameManager.Instance.GetCafe.ItemList[itemIndex];
							bool doKneel = item.IsTabled;
							if( doKneel )
							{
								if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
									== CharacterCostume.OutfitType.Apron )
								{
									anim.Play( "KneelingApron" );
								}
								else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
									== CharacterCostume.OutfitType.Cape )
								{
									anim.Play( "KneelingCape" );
								}
								else if( CharacterManager.Instance.CharacterList[charIndex].CurrentBody.GetOutfitType
									== CharacterCostume.OutfitType.ShortTorso )
								{
									anim.Play( "KneelingShortTorso" );
								}
								else
								{
									int randKneel = UnityEngine.Random.Range( 0, 4 );
									switch( randKneel )
									{
										case 0:
											anim.Play( "Kneeling" );
											break;
										case 1:
											anim.Play( "Kneeling2" );
											break;
										case 2:
											anim.Play( "Kneeling3" );
											break;
										case 3:
											anim.Play( "Kneeling4" );
											break;
									}
								}
							}
							else
                            {
								anim.Play( CharacterManager.m_characterIdleAnimation[charIndex] );
							}
						}
						else
						{
							anim.Play( CharacterManager.m_characterIdleAnimation[charIndex] );
						}
					}

					// Find transform from list
					m_charTransformsIndexed[charIndex] = senpaiObj.transform;

					// For speech bubbles
					bool canTalk = DataManager.Instance.GetSenpaiHeartSegments(charIndex)
						> 20;

					// Characters above 20 heart segments get a blush and join the speech bubble
					// list; m_charTransforms is created on the first such character.
					if( canTalk )
                    {
						if( m_charTransforms == null )
						{
							m_charTransforms = new List<Transform>();
						}
						InteractionHUD.AddBlush( senpaiObj, charIndex );
						m_charTransforms.Add( senpaiObj.transform );
					}
				}
				else
				{
					if( m_senpaiObjects[i] != null )
					{
						GameObject.Destroy( m_senpaiObjects[i] );
					}
				}

				// move Item
				Item areaItem = GameManager.Instance.GetCafe.CurrentAreaArray[i].ItemInArea;
				// An item in the area is positioned, sized, sorted and given its table; an empty
				// area is reset in the else branch.
				if( areaItem != null )
                {
					// Show white table
                    if( areaItem.ItemIndex == 52 
                        && spot != null
                        && spot.parent != null )
                    {
						// Item 52 shows the white table that was hidden at the top of the loop.
						UtilityLib.SafeSetActive( spot.parent.FindChild( "white table" ), true );
                    }

					// Config table
                    if( i < m_areaTables.Length )
                    {
						// Tabled items show the area table sorted 10 below the item, for example
						// -15015 under an item at -15005.
						m_areaTables[i].SetActive( areaItem.IsTabled );
                        if( areaItem.IsTabled == true )
                        {
							SpriteRenderer rend = m_areaTables[i].GetComponent<SpriteRenderer>();
							if( rend != null )
                            {
								rend.sortingOrder = m_itemSortingOrder[areaItem.ItemIndex] + m_areaSortingOrder[i] - 10;
                            }
						}
                    }

					// A filled large area hides the tables of the two small areas it covers: 3 and
					// 4 for area 10, 8 and 9 for area 11.
					if( i == 10 )
                    {
						m_areaTables[3].gameObject.SetActive( false );
						m_areaTables[4].gameObject.SetActive( false );
					}
					else if( i == 11 )
                    {
						m_areaTables[8].gameObject.SetActive( false );
						m_areaTables[9].gameObject.SetActive( false );
					}

					// Set to item's points
					if( i < m_areaItemTransforms.Length )
					{
						// Position and scale come from the per-item tables. Item 42 has scale -1,
						// giving (-1, -1, -1); x is then set to -1 and y and z made positive, so
						// the item is mirrored at full size. Other entries are positive and pass
						// through unchanged.
						Vector3 pos = m_areaItemTransforms[i].localPosition;
						pos.x = m_itemLocalPos[areaItem.ItemIndex].x;
						pos.y = m_itemLocalPos[areaItem.ItemIndex].y;
						m_areaItemTransforms[i].localPosition = pos;

						Vector3 scale = Vector3.one * m_itemScale[areaItem.ItemIndex];
						if( areaItem.ItemIndex == 42 )
						{
							scale.x = -1;
						}
						scale.y = Mathf.Abs( scale.y );
						scale.z = Mathf.Abs( scale.z );
						m_areaItemTransforms[i].localScale = scale;

						m_areaItemRenderers[i].sortingOrder = m_itemSortingOrder[areaItem.ItemIndex] + m_areaSortingOrder[i];
						m_areaItemRenderers[i].sprite = areaItem.GetSprite;
						m_areaItemRenderers[i].enabled = true;
					}

					// Some items move the character spot: 9 and 10 to (30, -70), 1 to (0, -70), 4
					// to (120, 40). Themes 9 to 12 then override tabled areas by row, areas 0 to 4
					// and 5 to 9 getting different offsets.
					if( areaItem.ItemIndex == 9
						|| areaItem.ItemIndex == 10 )
					{
						m_areaCharacterSpots[i].localPosition = new Vector3( 30, -70, 0 );
					}
					else if( areaItem.ItemIndex == 1 )
                    {
						m_areaCharacterSpots[i].localPosition = new Vector3( 0, -70, 0 );
					}
					else if( areaItem.ItemIndex == 4 )
					{
						m_areaCharacterSpots[i].localPosition = new Vector3( 120, 40, 0 );
                    }
					if( GameManager.Instance.GetCafe.CafeTheme == 9 )
					{
						if( areaItem.IsTabled )
						{
							if( i < 5 )
							{
								m_areaCharacterSpots[i].localPosition = new Vector3( 20, 10, 0 );
							}
							else if( i < 10 )
                            {
								m_areaCharacterSpots[i].localPosition = new Vector3( 50, 50, 0 );
							}
						}                        
					}
					else if( GameManager.Instance.GetCafe.CafeTheme == 10 )
					{
						if( areaItem.IsTabled )
						{
							if( i < 5 )
							{
								m_areaCharacterSpots[i].localPosition = new Vector3( 50, 50, 0 );
							}
							else if( i < 10 )
							{
								m_areaCharacterSpots[i].localPosition = new Vector3( 20, 10, 0 );
							}
						}
					}
					else if( GameManager.Instance.GetCafe.CafeTheme == 11 )
					{
						if( areaItem.IsTabled && i < 5 )
						{
							m_areaCharacterSpots[i].localPosition = new Vector3( 30, 70, 0 );
						}
					}
					else if( GameManager.Instance.GetCafe.CafeTheme == 12 )
					{
						if( areaItem.IsTabled )
						{
							if( i < 5 )
							{
								m_areaCharacterSpots[i].localPosition = new Vector3( 30, 50, 0 );
							}
							else if( i < 10 )
                            {
								m_areaCharacterSpots[i].localPosition = new Vector3( 30, 70, 0 );
							}
						}
					}

					// Items 17, 18 and 19 move the spot to (95, -50) and put the table 10 below
					// the item's sorting order.
					if( areaItem.ItemIndex == 17
						|| areaItem.ItemIndex == 18
						|| areaItem.ItemIndex == 19 )
					{
						m_areaCharacterSpots[i].localPosition = new Vector3( 95, -50, 0 );

						// move table
						SpriteRenderer rend = m_areaTables[i].GetComponent<SpriteRenderer>();
						if( rend != null )
						{
							rend.sortingOrder = m_itemSortingOrder[areaItem.ItemIndex] + m_areaSortingOrder[i] - 10;
						}
					}

					if( charIndex != ( int )CharacterManager.CharacterID.NONE )
					{
						// When the character's favourite item is one of these, the item sprite is
						// hidden while the character plays its special animation.
						if( areaItem.ItemIndex == 1
							|| areaItem.ItemIndex == 2
							|| areaItem.ItemIndex == 38
							|| areaItem.ItemIndex == 43
							|| areaItem.ItemIndex == 50
							|| areaItem.ItemIndex == 73
							|| areaItem.ItemIndex == 77 )
						{
							if( CharacterManager.Instance.CharacterList[charIndex].FavoriteItemIndex == areaItem.ItemIndex )
							{
								m_areaItemTransforms[i].gameObject.SetActive( false );
							}
						}

                        // Volleyball hides the item sprite of the matching main area, 10 or 11 for
                        // the second seats.
                        if( areaItem.ItemIndex == 70 )
                        {
							int realIndex = i;
							if( realIndex == 13 )
                            {
								realIndex = 11;
                            }
							if( realIndex == 12 )
                            {
								realIndex = 10;
                            }
							m_areaItemTransforms[realIndex].gameObject.SetActive( false );
						}
					}
				}
				else // remove item
				{
					// Show Cali Stands
					if( i == 10 )
                    {
						// An empty area shows its table at the base order 10 below the area
						// offset, clears and disables the item sprite, and resets the character
						// spot to its origin.
						m_areaTransforms[10].gameObject.SetActive( false );
					}
					if( i == 11 )
                    {
						m_areaTransforms[11].gameObject.SetActive( false );
					}
					if( i < m_areaTransforms.Length )
					{
						m_areaTransforms[i].gameObject.SetActive( true );
					}

					if( i < m_areaTables.Length )
					{
						m_areaTables[i].SetActive( true );
						SpriteRenderer rend = m_areaTables[i].GetComponent<SpriteRenderer>();
						if( rend != null )
                        {
							rend.sortingOrder = -10 + m_areaSortingOrder[i];
                        }
					}

					if( i < m_areaItemRenderers.Length
						&& m_areaItemRenderers[i] != null )
					{
						m_areaItemRenderers[i].enabled = false;
						m_areaItemRenderers[i].sprite = null;
					}

					if( m_areaCharacterSpots[i] != null )
                    {
						m_areaCharacterSpots[i].localPosition = Vector3.zero;
                    }
				}
			}
		}

		_CheckCafeLoveMode();

		// Special functions
		if( !GameManager.Instance.GetCafe.IsCafeExpanded && m_areaTransforms != null ) // sections not available yet
		{
			// A cafe that is not expanded hides areas 5 to 9 and 11; large area 10 stays visible.
			for( int j = 5; j < m_areaTransforms.Length; ++j )
			{
				if( j < m_areaTransforms.Length && j != 10 && j != 12
					&& m_areaTransforms[j] != null )
				{
					m_areaTransforms[j].gameObject.SetActive( false );
				}
			}
		}
	}

	private void _CheckCafeLoveMode()
    {
		// The glows show only when every character in CharacterManager's list has more than 20
		// heart segments; the loop stops at the first that does not, and an empty list leaves them
		// on.
		bool turnOn = true;

		for( int i = 0; i < CharacterManager.Instance.CharacterList.Count; ++i )
		{
			if( DataManager.Instance.GetSenpaiHeartSegments( i ) <= 20 )
			{
				turnOn = false;
				break;
			}
		}

		UtilityLib.SafeSetActive( m_interLeftGlowObj, turnOn );
		UtilityLib.SafeSetActive( m_interRightGlowObj, turnOn );
	}

	private void _OnPausePress()
	{
		if( m_currState != SceneState.RUNNING )
			return;
	}

	private void _OnInterActionButtonPress()
    {
		// Ignored while a tutorial step is running. Otherwise it sets WillCloseMenu, hides the
		// interaction, menu and sales buttons and opens InteractionHUD with the character objects
		// of all areas.
		if( DataManager.Instance != null
			&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false 
			&& GameParam.CurrentTutorialState != GameParam.TutorialState.NONE )
        {
			return;
        }

		if( SceneManager.Instance != null )
        {
			GameParam.WillCloseMenu = true;
			if( m_interactionObj != null )
            {
				m_interactionObj.SetActive( false );
			}
			m_menuButton.transform.gameObject.SetActive( false );
			m_salesButton.transform.parent.gameObject.SetActive( false );
			SceneManager.Instance.SetCurrentSceneChild<InteractionHUD>( m_senpaiObjects );
        }		
    }

	private void _OnMenuButtonPress()
	{
		// Added for analytics
		if( GoogleAnalyticsV3.instance != null )
		{
			// Opening the menu logs an analytics screen view, then during WAIT_GO_TO_SHOP moves
			// the finger and the black highlight to the shop button, finishing the old highlight
			// first.
			GoogleAnalyticsV3.instance.LogScreen( "Menu Screen" );
		}

		if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_SHOP )
		{
			if( m_fingerObj != null )
			{
				m_fingerObj.transform.parent = m_shopFingerTrans;
			}

			if( m_blackScreenAnim != null )
			{
				m_blackScreenAnim.Finish( true );
				m_blackScreenAnim = null;
			}

			m_blackScreenAnim = AnimationLib.BlackScreenHighlight( m_shopFingerTrans.parent.gameObject );
		}

		if( m_menuObj != null )
		{
			// While the menu is open LOWER_LEFT is hidden and every area button disabled, so taps
			// reach only the menu; _OnBackToGameButtonPress reverses both.
			m_menuObj.SetActive( true );
			if( m_equipModeObjs != null
			&& m_equipModeObjs.Length > 2 )
			{
				UtilityLib.SafeSetActive( m_equipModeObjs[2], false );
			}
			foreach( UIButton areaButton in m_areaButtons )
			{
				areaButton.IsEnabled = false;
			}
		}

		if( m_mailAnim != null )
        {
			m_mailAnim.Resume();
        }

		UtilityLib.SafeSetActive( m_exclamationObj, false );

		// The daily exclamation shows when a new day's reward is pending or has not been received,
		// and only when the clock has not moved backward.
		if( GameParam.IsNewDayRewards
			|| DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) == 0 )
		{
			if( SceneManager.Instance != null && !DataManager.Instance.IsTimeNegative() )
            {
				UtilityLib.SafeSetActive( m_exclamationObj, true );
			}
		}

		m_menuButton.IsEnabled = false;
		m_salesButton.IsEnabled = false;
		m_interactionObj.SetActive( false );

		// The ad button returns to y = 90 each time the menu opens. When an ad is ready it shows
		// on two of the four random outcomes, outside the tutorial; otherwise it hides and a new
		// ad is fetched. _OnAdButtonPress slides it to 215 on first press.
		if( m_adButtonTransform != null )
        {
			Vector3 pos = m_adButtonTransform.localPosition;
			pos.y = 90f;
			m_adButtonTransform.localPosition = pos;

			if( AdManager.Instance.IsInterstitialAdAvailable() )
            {
				pos = m_adButtonTransform.localPosition;
				pos.x += 5;

				int randInt = UnityEngine.Random.Range( 0, 4 );
				m_adButtonTransform.gameObject.SetActive( randInt >= 2 
					&& GameParam.CurrentTutorialState == GameParam.TutorialState.NONE );

				UIButton adButton = UILib.AddDefaultButton( m_adButtonTransform,
					new UIButton.ButtonDelegate( _OnAdButtonPress ) );
				adButton.SetAnimation( UIButton.HoverAnimTypes.NONE );
			}
			else
            {
				m_adButtonTransform.gameObject.SetActive( false );
				AdManager.Instance.FetchInterstitialAd();
			}
		}

		// Character animations freeze while the menu is open.
		SetSenpaiAnimations( false );
	}

	public override void OnDeviceBackButtonPress()
	{
		_OnBackToGameButtonPress();
	}

	/// <summary>
	/// Returns to the plain cafe view. With isUnpause false and the menu already hidden it acts as
	/// the device back key: it cancels equip mode if an item is pending, otherwise asks to quit.
	/// Then it closes the menu, re-enables area buttons and the HUD, and resumes character
	/// animations. Nothing happens before the tutorial is done.
	/// </summary>
	private void _OnBackToGameButtonPress( bool isUnpause = false )
	{
		if( DataManager.Instance != null
			&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false )
		{
			return;
		}

		if( m_menuObj != null )
		{
			if( !isUnpause && !m_menuObj.activeInHierarchy ) // fake unpause with back button
            {
				if( GameParam.s_equipItemIndex != -1 ) // do cancel animation
				{
					m_backButtonObj.SetActive( false );
					if( m_areaCircleRenderers != null )
                    {
						foreach( var rend in m_areaCircleRenderers )
                        {
							if( rend != null )
                            {
								rend.enabled = false;
                            }
                        }
                    }

					UIManager.IsActive = false;

					if( m_equipModeObjs != null )
                    {
						foreach( var obj in m_equipModeObjs )
                        {
							if( obj != null )
                            {
								obj.SetActive( true );
                            }
                        }
                    }

					if( GameParam.s_shopSelectedIndex == -1 )
                    {
						_OnChangeScreen<InventoryScene>( GameParam.s_equipItemIndex );
					}
                    else
                    {
						_OnChangeScreen<ShopScene>( GameParam.s_shopSelectedIndex );
						GameParam.s_shopSelectedIndex = -1; // reset
                    }
					GameParam.s_equipItemIndex = -1;
                }
                else // go to "quit" Screen
                {
					if( SceneManager.Instance != null )
                    {
						GameParam.WillCloseMenu = true;
						SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.QUIT_APPLICATION,
							"退出遊戲？", "你確定要退出遊戲？" );
						if( SoundManager.Instance != null )
						{
							SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
						}
                    }
                }

			}

			// The cancel sound plays only when a visible menu is being closed by the player, not
			// on programmatic unpause calls.
			if( m_menuObj.activeSelf )
            {
				if( !isUnpause && SoundManager.Instance != null )
                {
					SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
				}
			}

			m_menuObj.SetActive( false );
			if( m_equipModeObjs != null
				&& m_equipModeObjs.Length > 2 )
			{
				UtilityLib.SafeSetActive(m_equipModeObjs[2], true);
			}
		}

		foreach( UIButton areaButton in m_areaButtons )
		{
			areaButton.IsEnabled = true;
		}

		
		m_coinTextMesh.transform.parent.gameObject.SetActive( true );
		m_gemTextMesh.transform.parent.gameObject.SetActive( true );
		m_menuButton.transform.gameObject.SetActive( true );

		// The sales group is only shown here when the cafe has sales; hiding it is left to
		// _UpdateCounts.
		if( GameManager.Instance != null
			&& GameManager.Instance.GetCafe.SalesListArea != null
			&& GameManager.Instance.GetCafe.SalesListArea.Count > 0 )
        {
			m_salesButton.transform.parent.gameObject.SetActive( true );
		}

		m_menuButton.IsEnabled = true;
		m_salesButton.IsEnabled = true;
		if( m_interactionObj != null )
        {
			bool show = false;
			if( GameManager.Instance != null )
            {
				foreach( Area area in GameManager.Instance.GetCafe.CurrentAreaArray )
                {
					// The interaction button appears when at least one placed character's
					// InterestLevel equals Cafe.MAX_INTEREST_LEVEL; the loop stops at the first.
					if( area != null
						&& area.CharacterIndexInArea != ( int )CharacterManager.CharacterID.NONE )
                    {
						Character senpai = CharacterManager.Instance.GetCharacterFromIndex( area.CharacterIndexInArea );
						if( senpai != null )
                        {
							// The interaction button appears when any placed character is at
							// the maximum interest level.
							if( senpai.InterestLevel == Cafe.MAX_INTEREST_LEVEL )
                            {
								show = true;
								break;
                            }
                        }
                    }
                }
            }

			m_interactionObj.SetActive( show );

		}

		SetSenpaiAnimations( true );
	}

	private void _OnAdButtonPress()
    {
		// A two-step button: a press below y = 215 slides it up to 215 over 0.5 seconds, and a
		// press at 215 or above opens AdPopUpScene.
		if( m_adButtonTransform == null )
        {
			return;
        }

		if( m_adButtonTransform.localPosition.y < 215f )
        {
			Vector3 pos = m_adButtonTransform.localPosition;
			pos.y = 215f;
			AnimationLib.LerpLocalPosGameObject( m_adButtonTransform.gameObject, pos,
				.5f );
		}
        else
        {
			_OnChangeScreen<AdPopUpScene>();
		}
	}

	private void _OnChangeScreen<T>( params object [] param ) where T : Scene, new()
	{
		// Opens child screen T behind a black fade and, in the fade callback, closes the menu and
		// re-enables area buttons. Nothing happens outside RUNNING. Input is disabled as soon as
		// the fade starts so no second tap fires during it.
		if( m_currState != SceneState.RUNNING )
		{
			return;
		}
		// The interaction button is hidden before the tutorial test, so even a call that opens
		// nothing hides it.
		m_interactionObj.SetActive( false );

		if( ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == true )
		{
			UIManager.IsActive = false;

			TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
			{
				if( m_menuObj != null )
				{
					m_menuObj.SetActive( false );
					foreach( UIButton areaButton in m_areaButtons )
					{
						areaButton.IsEnabled = true;
					}
				}

				if( SceneManager.Instance != null )
                {
					SceneManager.Instance.SetCurrentSceneChild<T>( param );
				}
			});
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_SHOP
			&& new T() is ShopScene
			|| GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY
			&& new T() is InventoryScene
			|| GameParam.CurrentTutorialState == GameParam.TutorialState.EQUIP_COFFEE_TEXT
			&& new T() is InventoryScene )
		{
			UIManager.IsActive = false;

			TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
			{
				if( m_menuObj != null )
				{
					m_menuObj.SetActive( false );
					foreach( UIButton areaButton in m_areaButtons )
					{
						areaButton.IsEnabled = true;
					}
				}

				if( m_blackScreenAnim != null )
				{
					m_blackScreenAnim.Finish( true );
					m_blackScreenAnim = null;
				}

				if( SceneManager.Instance != null )
				{
					SceneManager.Instance.SetCurrentSceneChild<T>( param );
				}
			});
		}
	}

	private void _OnSalesButtonPress()
	{
		GameParam.WillCloseMenu = true;
		_OnChangeScreen<SalesScene>();
	}

	private void _OnNotesButtonPress()
	{
		GameParam.WillCloseMenu = true;
		_OnChangeScreen<NotesScene>();
	}

	private void _OnPhotoButtonPress()
	{
		// Opens the photo screen, then after the tutorial hides the coin, gem, menu, sales and
		// interaction elements; _OnBackToGameButtonPress shows them again.
		_OnChangeScreen<PictureSaveScene>();

		if( ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false )
		{
			return;
		}

		m_coinTextMesh.transform.parent.gameObject.SetActive( false );
		m_gemTextMesh.transform.parent.gameObject.SetActive( false );
		m_menuButton.transform.gameObject.SetActive( false );
		m_salesButton.transform.parent.gameObject.SetActive( false );
		m_interactionObj.SetActive( false );

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnDailyButtonPress()
    {
		// After the tutorial: when a reward is pending and the clock has not gone back, it closes
		// the menu, starts an internet check if needed and opens the gacha or the daily screen.
		// When nothing is pending, gacha players get a popup saying today's gacha was received and
		// others the daily menu. A pending reward with a reversed clock opens nothing.
		if( DataManager.Instance != null
			&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false )
		{
			return;
		}

		if( SoundManager.Instance != null )
        {
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}

		if( GameParam.IsNewDayRewards
			|| DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) == 0 )
        {
			if( SceneManager.Instance != null && !DataManager.Instance.IsTimeNegative() )
            {
				_OnBackToGameButtonPress( true );
				if( !GameParam.IsInternetAvailable )
                {
					if( Main.Instance != null )
                    {
						Main.Instance.StartCoroutine( Main.Instance.CheckIfInternetAvailable() );
					}
				}

				if( DataManager.Instance.HasCompletedDailyRewards
					&& DataManager.Instance.GetDaysPlaying() < 14 )
                {
					_OnChangeScreen<GachaScene>();
                }
                else
                {
					SceneManager.Instance.SetCurrentSceneChild<DailyScene>();
				}
			}
		}
		else if( DataManager.Instance.HasCompletedDailyRewards
			&& DataManager.Instance.GetDaysPlaying() < 14 )
        {
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
			"嘎查卷", "你已經收到您的獎金嘎查今天！ 明天再試！" );
        }
        else
        {
			_OnChangeScreen<DailyMenuScene>();
		}
    }

	private void _OnSenpaiButtonPress()
	{
		if( DatabaseManager.Instance != null
			&& m_senpaiNewRibbonObj != null )
        {
			// The costume tutorial runs when the senpai new ribbon is visible, that is while the
			// closet tutorial flag is still 0.
			GameParam.IsCostumeTutorial = m_senpaiNewRibbonObj.activeSelf;
        }

		_OnChangeScreen<SenpaiScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnShopButtonPress()
    {
		_OnChangeScreen<ShopScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnInventoryButtonPress()
	{
		_OnChangeScreen<InventoryScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnThemeButtonPress()
	{
		_OnChangeScreen<ThemeScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnProgressButtonPress()
	{
		_OnChangeScreen<CollectionScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnRedeemButtonPress()
	{
		_OnChangeScreen<ReferralScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnSaveBackupButtonPress()
	{
		_OnChangeScreen<SaveDataScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnOptionsPress()
	{
		_OnChangeScreen<OptionsScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	private void _OnFAQButtonPress()
	{
		_OnChangeScreen<OptionsScene.FAQScene>();
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
	}

	public void SetSenpaiAnimations( bool play )
	{
		// Enables or disables the Animator on every character object and on the volleyball, so all
		// freeze or resume together; it is called with false when the menu or a character screen
		// opens and with true on return.
		if( m_senpaiObjects != null )
		{
			foreach( var obj in m_senpaiObjects )
			{
				if( obj != null )
				{
					Animator anim = obj.GetComponent<Animator>();
					if( anim != null )
					{
						anim.enabled = play;
					}
				}
			}
		}

		if( m_bounceBall != null )
        {
			Animator bounceAnim = m_bounceBall.transform.FindChild( "Beach Volleyball" ).GetComponent<Animator>();
			if( bounceAnim != null )
            {
				bounceAnim.enabled = play;
            }
		}
	}

	/// <summary>
	/// Refreshes what depends on saved data: the mail icon, the interaction and daily buttons, the
	/// menu's B list markers and cafe name, the theme button label, and finally the counters.
	/// </summary>
	private void _UpdateScreen()
	{
		_RepositionTakePhotoButton();
		_UpdateMailSprite();

		// Tease Interaction
		if( m_interactionObj != null )
        {
			bool show = false;
			if( GameManager.Instance != null )
			{
				foreach( Area area in GameManager.Instance.GetCafe.CurrentAreaArray )
				{
					if( area != null
						&& area.CharacterIndexInArea != ( int )CharacterManager.CharacterID.NONE )
					{
						Character senpai = CharacterManager.Instance.GetCharacterFromIndex( area.CharacterIndexInArea );
						if( senpai != null )
						{
							if( senpai.InterestLevel == Cafe.MAX_INTEREST_LEVEL )
							{
								show = true;
								break;
							}
						}
					}
				}
			}

			m_interactionObj.SetActive( show );
		}

		if( m_dailyButton != null )
        {
			// The daily button group is hidden first and shown only when a reward is pending, the
			// clock has not gone back and the tutorial is done.
			UtilityLib.SafeSetActive( m_dailyButton.transform.parent, false );
			if( GameParam.IsNewDayRewards
				|| DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) == 0 )
			{
				if( SceneManager.Instance != null && !DataManager.Instance.IsTimeNegative() 
					&& ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == true )
				{
					UtilityLib.SafeSetActive( m_dailyButton.transform.parent, true );
				}
			}
		}

		// Update B List
		if( m_menuObj != null )
        {
			Transform infoTrans = m_menuObj.transform.FindChild( "info root" );
			if( infoTrans != null )
            {
				float interestTotal = 0;
				foreach( var senpai in CharacterManager.Instance.CharacterList )
                {
					if( senpai != null )
                    {
						interestTotal += senpai.InterestLevel + 1;
                    }
                }
				// The menu shows the first bListIndex of five markers named 0 to 4. The value is
				// the sum of InterestLevel + 1 over all characters divided by 26 and rounded: a
				// total of 80 gives 3.08, rounded to 3, so markers 0, 1 and 2 show.
				int bListIndex = Mathf.RoundToInt( interestTotal / 26f );

				for( int i = 0; i < 5; ++i )
                {
					UtilityLib.SafeSetActive( infoTrans.FindChild( i.ToString() ), i < bListIndex );
                }

				string cafeSuffix = " 咖啡廳";
				UtilityLib.ChangeText( infoTrans.FindChild( "text" ),
					DataManager.Instance.Get( DataManager.DataID.CafeName ).ToString() + cafeSuffix );

				UtilityLib.ChangeText( infoTrans.FindChild( "cafeName" ),
					DataManager.Instance.Get( DataManager.DataID.CafeName ).ToString() + cafeSuffix );
			}

			if( DataManager.Instance != null )
            {
				// The theme button's label depends on whether the cafe has been upgraded, matching
				// the scroll rule in UpdateMapScroll.
				if( ( bool )DataManager.Instance.Get( DataManager.DataID.HasUpgradedCafe ) == true )
				{
					UtilityLib.ChangeText( m_themeButtonMesh, "咖啡廳主題" );
				}
				else
                {
					UtilityLib.ChangeText( m_themeButtonMesh, "升級咖啡廳" );
				}
            }
		}
		_UpdateCounts();
	}

	public void _UpdateCounts( bool isFirst = true )
    {
		// Refreshes the new ribbons, the coin and gem counters and the sales button. Counts are
		// clamped to [0, MAX_COINS] and [0, MAX_GEMS]; with isFirst false a change counts up from
		// the old value with a duration argument of 1, otherwise the text is set directly. The
		// default is true, so only callers passing false get the animation.
		if( DatabaseManager.Instance != null )
        {
			bool willShow = DatabaseManager.Instance.GetIntegerValue(
				DatabaseManager.IntBoolID.HAS_DONE_CLOSET_TUTORIAL ) == 0;
			m_senpaiNewRibbonObj.SetActive( willShow );

			bool willShowShopNew = false;
			if( !PlayerPrefs.HasKey( "willShowShopNew" ) )
			{
				willShowShopNew = true;
			}
			else
			{
				willShowShopNew = PlayerPrefs.GetInt( "willShowShopNew" ) == 0;
			}
			UtilityLib.SafeSetActive( m_shopNewRibbonObj, willShowShopNew );
		}

		if( m_coinTextMesh != null )
        {
			int coins = Mathf.Clamp( ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ),
				0, GameParam.MAX_COINS );
			if( coins != m_oldCoins && !isFirst )
            {
				AnimationLib.CountAnimation( m_coinTextMesh, m_oldCoins, coins, 1f );
            }
			else if( coins != m_oldCoins )
            {
				m_coinTextMesh.text = coins.ToString();
			}

			m_oldCoins = coins;
		}

		if( m_gemTextMesh != null )
		{
			int gems = Mathf.Clamp( ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ),
				0, GameParam.MAX_GEMS );
			if( gems != m_oldGems && !isFirst )
			{
				AnimationLib.CountAnimation( m_gemTextMesh, m_oldGems, gems, 1f );
			}
			else if( gems != m_oldGems )
			{
				m_gemTextMesh.text = gems.ToString();
			}

			m_oldGems = gems;
		}

		if( GameManager.Instance != null )
        {
			if( GameManager.Instance.GetCafe.SalesListArea != null
				&& GameManager.Instance.GetCafe.SalesListArea.Count > 0 ) // Show Sales Button if there are sales
            {
				m_salesButton.transform.parent.gameObject.SetActive( true );
			}
            else // Hide Sales Button
            {
				m_salesButton.transform.parent.gameObject.SetActive( false );
			}
        }
	}

	private void _StartEquipMode()
	{
		// Enters placement mode: hides the menu, the HUD groups and the interaction button, shows
		// the back button and enables the circles the pending thing may use. Circles are only
		// turned on here; the others keep their state, which is off after any area press or
		// cancel.
		if( m_menuObj != null )
		{
			m_menuObj.SetActive( false );
		}

		if( m_equipModeObjs != null )
        {
			foreach( var obj in m_equipModeObjs )
            {
				if( obj != null )
                {
					obj.SetActive( false );
                }
            }
        }
		m_interactionObj.SetActive( false );

		if( m_backButtonObj != null )
		{
			m_backButtonObj.SetActive( true );
		}

		bool isCafeExpanded = GameManager.Instance.GetCafe.IsCafeExpanded;

		// Hide illegal spots
		if( GameParam.s_isCoffeeEquip )
        {
			// Coffee enables stand 12, and stand 13 when the cafe is expanded.
			if( m_areaCircleRenderers != null )
            {
				m_areaCircleRenderers[12].enabled = true;

				if( isCafeExpanded )
				{
					m_areaCircleRenderers[13].enabled = true;
				}
            }
		}
        else
        {
			// A large item (ItemSize 2) enables area 10, and 11 when expanded; a small item
			// enables areas 0 to 4, and 5 to 9 when expanded; circles 12 and 13 are always off for
			// items.
			Item toEquip = GameManager.Instance.GetCafe.ItemList[GameParam.s_equipItemIndex];
			bool isLarge = toEquip.ItemSize == 2;

			if( m_areaCircleRenderers != null )
            {
				for( int i = 0; i < m_areaCircleRenderers.Length; ++i )
                {
					if( m_areaCircleRenderers[i] == null )
                    {
						continue;
                    }

					if( i < 10 )
                    {
						if( i < 5 || isCafeExpanded )
						{
							m_areaCircleRenderers[i].enabled = !isLarge;
						}
					}
					else if( i > 11 )
					{
						m_areaCircleRenderers[i].enabled = false;
					}
					else
					{
						if( i == 10 || isCafeExpanded )
						{
							m_areaCircleRenderers[i].enabled = isLarge;
						}
					}
				}
            }
		}
	}

	private void _OnAreaButtonPress( int index )
	{
		// Ignored unless this scene is current, the menu is closed and, during the tutorial, the
		// state is one of the two equip steps.
		if( index < 0 )
			return;

		if( SceneManager.Instance != null && !( SceneManager.Instance.CurrentScene is GameScene ) )
			return;

		if( m_menuObj.activeSelf )
			return;

		if( ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) == false
			&& GameParam.CurrentTutorialState != GameParam.TutorialState.WAIT_EQUIP_TEA2
			&& GameParam.CurrentTutorialState != GameParam.TutorialState.WAIT_EQUIP_COFFEE )
		{
			return;
		}

		bool isCafeExpanded = GameManager.Instance.GetCafe.IsCafeExpanded;

		// Do Equip, equips item
		if( GameParam.s_isCoffeeEquip == true || GameParam.s_equipItemIndex == -1 )
		{
			// Outside item equip, a tap on area 10 or 11 with no character falls back to its
			// second seat 12 or 13, as long as index + 2 is below Cafe.AREA_COUNT; any character
			// found opens its senpai screen with animations paused.
			if( index < 12 ) // Will talk about low affinity too
			{
				Area[] areaArr = GameManager.Instance.GetCafe.CurrentAreaArray;
				int indexChar = areaArr[index].CharacterIndexInArea;
				if( index > 9
                    && indexChar == ( int )CharacterManager.CharacterID.NONE
					&& index + 2 < Cafe.AREA_COUNT )
				{
					indexChar = areaArr[index + 2].CharacterIndexInArea;
				}

				if( indexChar != ( int )CharacterManager.CharacterID.NONE )
				{
					GameParam.IsFromCafe = true;
					SetSenpaiAnimations( false );
					_OnChangeScreen<SenpaiScene>( indexChar );
				}
				return;
			}
			else if( index > 13
				&& index <= 17 ) // will talk about low affinity too
			{
				// Seat buttons map to cafe areas: 14 to 10, 15 to 12, 16 to 11 and 17 to 13.
				int charId = ( int )CharacterManager.CharacterID.NONE;

				switch( index )
                {
					case 14:
						charId = GameManager.Instance.GetCafe.CurrentAreaArray[10].CharacterIndexInArea;
						break;
					case 15:
						charId = GameManager.Instance.GetCafe.CurrentAreaArray[12].CharacterIndexInArea;
						break;
					case 16:
						charId = GameManager.Instance.GetCafe.CurrentAreaArray[11].CharacterIndexInArea;
						break;
					case 17:
						charId = GameManager.Instance.GetCafe.CurrentAreaArray[13].CharacterIndexInArea;
						break;
                }

				if( charId != ( int )CharacterManager.CharacterID.NONE )
                {
					GameParam.IsFromCafe = true;
					SetSenpaiAnimations( false );
					_OnChangeScreen<SenpaiScene>( charId );
				}
				return;
			}
			else if( GameParam.s_equipItemIndex == -1 ) // only change when not going to equip mode
            {
				// Stand taps outside equip mode open the coffee popup for slot index - 12. In
				// themes 1, 4, 5, 6, 10 and 11 the stands are swapped to match the huffer
				// assignment, so 13 becomes slot 0 and 12 becomes slot 1.
				switch( GameManager.Instance.GetCafe.CafeTheme )
				{
					case 1:
					case 4:
					case 5:
					case 6:
					case 10:
					case 11:
						if( index == 13 )
						{
							index = 12;
						}
						else
						{
							index = 13;
						}
						break;
				}


				if( SceneManager.Instance != null )
				{
					SceneManager.Instance.SetCurrentSceneChild<EquipCoffeeScene>( m_equipPopupTrans,
						index - 12 );
				}
				return;
			}
			// Equip Mode
			else
			{
				if( GameManager.Instance != null )
				{
					// Coffee equip mode: the pending coffee goes into slot index - 12, with 0 and
					// 1 swapped when GameDatabase marks the equipped theme as reversed; coffee 0
					// is not counted down here.
					Coffee toChange = GameManager.Instance.GetCafe.CoffeeList[GameParam.s_equipItemIndex];

					if( GameParam.s_equipItemIndex != 0 ) // If different, subtract 1 from the count of the coffee you chose
					{
						toChange.SubCount();
					}

					int areaIndex = index - 12;
					if( DataManager.Instance != null )
                    {
						bool isReversed = GameDatabase.IsThemeReversed(
							DataManager.Instance.GetEquippedTheme() );
						if( isReversed )
                        {
							if( areaIndex == 1 )
                            {
								areaIndex = 0;
							}
							else if( areaIndex == 0 )
                            {
								areaIndex = 1;
							}
						}
                    }
					GameManager.Instance.GetCafe.SetCoffee( toChange, areaIndex );
					DataManager.Instance.SaveToDevice();

					// A pending 4 becomes 0 and anything else -1; that value is what the tween
					// callback at the end passes to InventoryScene before clearing it.
					if( GameParam.s_equipItemIndex == 4 )
					{
						GameParam.s_equipItemIndex = 0;
					}
					else
                    {
						GameParam.s_equipItemIndex = -1;
					}
				}
			}
		}
        else // item
        {
			if( GameParam.s_equipItemIndex == -1 ) // Talk about Senpai
			{
				if( GameManager.Instance.GetCafe.CurrentAreaArray[index].CharacterIndexInArea
					!= ( int )CharacterManager.CharacterID.NONE )
				{
					SetSenpaiAnimations( false );
					GameParam.IsFromCafe = true;
					_OnChangeScreen<SenpaiScene>(
						GameManager.Instance.GetCafe.CurrentAreaArray[index].CharacterIndexInArea );
				}
				return;
			}
			else
            {
				// Without expansion only areas 0 to 4, large area 10 and its seats 14 and 15
				// accept items.
				if( !isCafeExpanded && index > 4 
                    && index != 14
                    && index != 15
					&& index != 10 )
                {
					return;
				}

				Item toEquip = GameManager.Instance.GetCafe.ItemList[GameParam.s_equipItemIndex];
				bool isLarge = toEquip.ItemSize == 2;

                // A large item lands on the large area: small areas 3 and 4 or seats 14 and 15 map
                // to 10, 8 and 9 or 16 and 17 map to 11; other small areas and the stands reject
                // it.
                if( isLarge )
                {
					if( index < 10 )
					{
						if( index == 3 
							|| index == 4 )
						{
							index = 10;
						}
						else if( index == 8 
							|| index == 9 )
						{
							index = 11;
						}
						else
						{
							return;
						}
					}
					else
                    {
						if( index == 12 
							|| index == 13 )
                        {
							return;
                        }
						else if( index == 14 
							|| index == 15 )
                        {
							index = 10;
						}
						else if ( index == 16 
							|| index == 17 )
                        {
							index = 11;
						}
                    }
                }
                else
                {
					// A small item accepts only areas 0 to 9.
					if( index < 0 || index
						> 9 )
					{
						return;
					}
				}

				// The item is stored in the area and saved immediately, before the view is
				// refreshed.
				GameManager.Instance.GetCafe.SetItemInArea( index, toEquip );
				DataManager.Instance.SaveToDevice();
			}
		}

		// Remove Circles on Illegal Equipment
		if( m_areaCircleRenderers != null )
		{
			// Any successful placement turns all circles and the back button off.
			foreach( var rend in m_areaCircleRenderers )
			{
				if( rend != null )
				{
					rend.enabled = false;
				}
			}
		}
		m_backButtonObj.SetActive( false );

		// During the tutorial, equipping tea advances to EQUIP_COFFEE_TEXT, and equipping coffee
		// advances to PART_ANIMATION2 and resumes TutorialScene instead of returning to the
		// inventory.
		if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_TEA2
			|| GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_COFFEE )
		{
			if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_EQUIP_COFFEE )
            {
				GameParam.CurrentTutorialState = GameParam.TutorialState.PART_ANIMATION2;
				// This step skips the return below, so it shows again what equip mode hid.
				foreach( var obj in m_equipModeObjs )
				{
					UtilityLib.SafeSetActive( obj, true );
				}
				SceneManager.Instance.SetCurrentSceneChild<TutorialScene>( m_tutorialObj );
				return;
			}
			else
			{
				GameParam.CurrentTutorialState = GameParam.TutorialState.EQUIP_COFFEE_TEXT;
			}
		}

		

		// RefreshAreas redraws the cafe with the new item or coffee; input is then locked while a
		// half-second alpha tween on the coin text runs, and its end callback restores the HUD
		// groups and returns to the inventory or shop, clearing the pending index.
		RefreshAreas();

		UIManager.IsActive = false;

		AnimationBehavior animBeh = AnimationLib.LerpAlphaColorChange( m_coinTextMesh, .99f, 1f, .5f );
		animBeh.onEnd = () =>
		{
			if( m_equipModeObjs != null )
			{
				foreach( var obj in m_equipModeObjs )
				{
					if( obj != null )
					{
						obj.SetActive( true );
					}
				}
			}

			if( GameParam.s_shopSelectedIndex == -1 )
			{
				_OnChangeScreen<InventoryScene>( GameParam.s_equipItemIndex );
			}
			else
			{
				_OnChangeScreen<ShopScene>( GameParam.s_shopSelectedIndex );
				GameParam.s_shopSelectedIndex = -1; // reset
			}
			GameParam.s_equipItemIndex = -1;
		};
	}

	private void _OnBdayButtonPress()
    {
		if( SceneManager.Instance == null )
        {
			return;
        }

		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( m_bdayCharIndex );
    }

	private void _OnSenpaiPressForCoins( int charIndex, Transform heartParent = null )
    {
		// Accepts character indexes 0 to 25 and ignores taps within the cooldown.
		if( charIndex < 0 
			|| charIndex >= 26 )
        {
			return;
		}

		// Status Number
		if( m_coinTapTimer > 0 )
        {
			return;
		}

		SoundManager.SfxID sfxId = SoundManager.SfxID.Swipe;
		int heartCoin = DatabaseManager.Instance.GetCharCoin( charIndex );
		Debug.Log( m_charTransformsIndexed[charIndex] );

		if( charIndex == m_currentCoinTapIndex ) // same index
        {
            // Status Number
			if( m_currentCoinTapCount < 9 )
            {
				// Taps on the same character raise the count while it is below 9; counting from 1
				// after a switch, the tenth tap rewards, and after a reward ten more taps are
				// needed.
				m_currentCoinTapCount++;
				UtilityLib.SafeSetActive( m_heartInside, true );
				UtilityLib.SafeSetActive( m_coinInside, false );
				UtilityLib.SafeSetActive( m_gemInside, false );
				UtilityLib.SafeSetActive( m_annoyInside, false );
            }
            else
            {
				// On the reward tap the count resets to 0 and the coin sound plays, unless the
				// character's heart coin has reached 110.
				m_currentCoinTapCount = 0;
				sfxId = SoundManager.SfxID.Coins;

				// Each reward adds 10 to the character's heart coin. Below 100 the reward is 10
				// coins with the coin icon; from 100 to 109 it is 1 coin with the gem icon.
				// Starting from 0 that is ten rewards of 10 coins, then one of 1, then the annoy
				// shake.
				if( heartCoin < 110 )
                {
					Transform toUse = null;

					if( heartCoin < 100 )
                    {
						DataManager.Instance.IncreaseCoins( 10 );

						UtilityLib.SafeSetActive( m_coinInside, true );
						toUse = m_coinInside;
					}
					else
                    {
						DataManager.Instance.IncreaseCoins( 1 );

						UtilityLib.SafeSetActive( m_gemInside, true );
						toUse = m_gemInside;
					}
					

					// Animataor
					_UpdateCounts( false );

					// Numbers
					heartCoin += 10;
					DatabaseManager.Instance.SetCharCoin( charIndex, heartCoin );

					// Other Animations
					UtilityLib.SafeSetActive( m_heartInside, false );

					UtilityLib.SafeSetActive( m_annoyInside, false );

					SVGRenderer rend = toUse.GetComponent<SVGRenderer>();
					if( rend != null )
                    {
						AnimationLib.LerpAlphaColorChange( rend, 1f, 0f, .3f );
                    }

					Vector3 pos = toUse.localPosition;
					pos.y += 60;
					AnimationBehavior animBeh = AnimationLib.LerpLocalPosGameObject( 
						toUse.gameObject, pos, .3f );
					animBeh.onEnd = () =>
					{
						toUse.localPosition = Vector3.zero;
						UtilityLib.SafeSetActive( toUse, false );
					};
				}
				else
                {
					// At 110 or more the annoy icon shakes to 45 degrees, back to 0 and to 45
					// again in 0.1 second steps, then hides and resets its rotation, with the
					// error sound.
					UtilityLib.SafeSetActive( m_heartInside, false );
					UtilityLib.SafeSetActive( m_coinInside, false );
					UtilityLib.SafeSetActive( m_gemInside, false );
					UtilityLib.SafeSetActive( m_annoyInside, true );
					sfxId = SoundManager.SfxID.Error;

					AnimationBehavior animBeh = AnimationLib.LerpLocalRotationGameObject( 
						m_annoyInside.gameObject, Vector3.forward * 45f, .1f );
					animBeh.onEnd = () =>
					{
						AnimationBehavior animBeh2 = AnimationLib.LerpLocalRotationGameObject(
							m_annoyInside.gameObject, Vector3.forward * 0f, .1f );
						animBeh2.onEnd = () =>
						{
							AnimationBehavior animBeh3 = AnimationLib.LerpLocalRotationGameObject(
								m_annoyInside.gameObject, Vector3.forward * 45f, .1f );
							animBeh3.onEnd = () =>
							{
								UtilityLib.SafeSetActive( m_annoyInside, false );
								m_annoyInside.localEulerAngles = Vector3.zero;
							};
						};
					};
				}
			}
        }
        else // Different index; reset
        {
			m_currentCoinTapIndex = charIndex;
			m_currentCoinTapCount = 1;
			UtilityLib.SafeSetActive( m_heartInside, true );
			UtilityLib.SafeSetActive( m_coinInside, false );
			UtilityLib.SafeSetActive( m_gemInside, false );
			UtilityLib.SafeSetActive( m_annoyInside, false );
        }
		
		// Status Number
		Vector3 movePos = m_charTransformsIndexed[charIndex].position;
		// The popup goes 150 units above the character, scaled by the screen aspect, then is
		// parented to it. Its scale is (1 + count * 0.2) * 3: 3.6 on the first tap, 8.4 at count 9
		// and 3 right after a reward.
		movePos.y += ( 150 ) * Main.Instance.AspectScale.y;
		if( m_coinHeartRoot != null )
		{
			UtilityLib.SafeSetActive( m_coinHeartRoot, true );

			m_coinHeartRoot.transform.position = movePos;
			m_coinHeartRoot.transform.parent = m_charTransformsIndexed[charIndex];
			m_coinHeartRoot.transform.localScale = Vector3.one * ( 1f + m_currentCoinTapCount * .2f ) * 3f;
		}

		// Restarts the 0.2 second cooldown that _UpdateScene counts down.
		m_coinTapTimer = m_coinTapDuration;

		//  Do Coins
		SoundManager.Instance.PlaySFX( sfxId );
	}

	public void SetWifiObjectEnable()
    {
		// The wifi stand shows only once daily rewards are complete, playing wifiOn immediately
		// when the internet is known to be available.
		if( m_wifiObject != null
			&& DataManager.Instance != null 
			&& DataManager.Instance.HasCompletedDailyRewards )
        {
			m_wifiObject.SetActive( true );

			if( GameParam.IsInternetAvailable ) // To start off animation right
            {
				Animator anim = m_wifiObject.GetComponent<Animator>();
				if( anim != null )
                {
					anim.Play( "wifiOn" );
                }
            }
        }
    }

	public void ResetTheme( int themeIndex )
	{
		// Accepts themes 0 to 11 only. Petal particles show for themes 9 and 10. The theme is
		// written to the cafe before _ResetTheme, which reads it to choose the background.
		if( themeIndex < 0
			|| themeIndex > 11 )
        {
			return;
        }

		if( m_particlePetalRoot != null )
        {
			m_particlePetalRoot.SetActive( themeIndex == 9
				|| themeIndex == 10 );
        }
		GameManager.Instance.GetCafe.CafeTheme = themeIndex;
		_ResetTheme();
	}

	public void RefreshAreas()
    {
		_UpdateCharactersAndItems( false );
	}

	public void SmallOrLargeAreaButtonsLeft( bool switchToSmall )
    {
		// Left group: small areas 3 and 4, large area 10 and its seats. switchToSmall true enables
		// the small buttons and disables the large and seat buttons; false does the reverse. These
		// indexes rely on the order set in _InitializeAreaReferences.
		m_smallAreaButtons[0].IsEnabled = switchToSmall;
		m_smallAreaButtons[1].IsEnabled = switchToSmall;

		m_largeAreaButtons[0].IsEnabled = !switchToSmall;

		m_splitAreaButtons[0].IsEnabled = !switchToSmall;
		m_splitAreaButtons[1].IsEnabled = !switchToSmall;
	}

	public void SmallOrLargeAreaButtonsRight( bool switchToSmall )
    {
		// Same as the left version for areas 8, 9, 11 and seats 16 and 17.
		m_smallAreaButtons[2].IsEnabled = switchToSmall;
		m_smallAreaButtons[3].IsEnabled = switchToSmall;

		m_largeAreaButtons[1].IsEnabled = !switchToSmall;

		m_splitAreaButtons[2].IsEnabled = !switchToSmall;
		m_splitAreaButtons[3].IsEnabled = !switchToSmall;
	}

	public void SplitLargeAreaButtonsLeft( bool split )
    {
		// The small buttons of the left group are always disabled; split true enables the two seat
		// buttons and disables the large one, false the reverse.
		m_smallAreaButtons[0].IsEnabled = false;
		m_smallAreaButtons[1].IsEnabled = false;

		m_largeAreaButtons[0].IsEnabled = !split;

		m_splitAreaButtons[0].IsEnabled = split;
		m_splitAreaButtons[1].IsEnabled = split;
	}

	public void SplitLargeAreaButtonsRight( bool split )
    {
		m_smallAreaButtons[2].IsEnabled = false;
		m_smallAreaButtons[3].IsEnabled = false;

		m_largeAreaButtons[1].IsEnabled = !split;

		m_splitAreaButtons[2].IsEnabled = split;
		m_splitAreaButtons[3].IsEnabled = split;
	}

	public void ActivateSmallAreaButtons( bool left, bool right )
    {
		// Sets the two small buttons of each side to the given flag without touching large or seat
		// buttons.
		if( left )
        {
			m_smallAreaButtons[0].IsEnabled = true;
			m_smallAreaButtons[1].IsEnabled = true;
		}
        else
        {
			m_smallAreaButtons[0].IsEnabled = false;
			m_smallAreaButtons[1].IsEnabled = false;
		}

		if( right )
        {
			m_smallAreaButtons[2].IsEnabled = true;
			m_smallAreaButtons[3].IsEnabled = true;
        }
        else
        {
			m_smallAreaButtons[2].IsEnabled = false;
			m_smallAreaButtons[3].IsEnabled = false;
		}
	}

	public void ActivateLargeAreaButtons( bool left, bool right )
    {
		// Sets the large button of each side independently.
		if( left )
        {
			m_largeAreaButtons[0].IsEnabled = true;
        }
        else
        {
			m_largeAreaButtons[0].IsEnabled = false;
		}

		if ( right )
        {
			m_largeAreaButtons[1].IsEnabled = true;
		}
        else
        {
			m_largeAreaButtons[1].IsEnabled = false;
		}
    }

	public void ActivateSplitAreaButtons( bool left, bool right )
    {
		// Sets the seat buttons of each side independently.
		if( left )
        {
			m_splitAreaButtons[0].IsEnabled = true;
			m_splitAreaButtons[1].IsEnabled = true;
        }
        else
        {
			m_splitAreaButtons[0].IsEnabled = false;
			m_splitAreaButtons[1].IsEnabled = false;
		}

		if( right )
        {
			m_splitAreaButtons[2].IsEnabled = true;
			m_splitAreaButtons[3].IsEnabled = true;
        }
        else
        {
			m_splitAreaButtons[2].IsEnabled = false;
			m_splitAreaButtons[3].IsEnabled = false;
		}
    }

	/// <summary>
	/// Popup for one coffee slot, opened with the popup transform and the slot index. It browses
	/// the seven coffees with arrows or swipes; the main button fills the slot when the shown
	/// coffee is the one already there, swaps it otherwise, or sends the player to the shop when
	/// the shown coffee has none left.
	/// </summary>
	private class EquipCoffeeScene : Scene
    {
		private Transform m_root;

		private Coffee m_toChange;
		/// <summary>
		/// m_toChange is the coffee in the slot when the popup opened; m_showing is the one
		/// currently displayed, and comparing the two decides between fill and swap.
		/// </summary>
		private Coffee m_showing;

		private TextMeshPro m_labelMesh;
		private TextMeshPro m_countMesh;

		private int m_currIndex;
		private SpriteRenderer m_rend;

		private UIButton m_equipButton;

		/// <summary>
		/// Slot index 0 or 1, used both for the equipped coffee array and for reading the slot's
		/// volume.
		/// </summary>
		private int m_equipIndex;

		private Transform m_volumeTrans;

		private bool m_canEquip = false;

		private TextMeshPro m_equipMesh1;
		private TextMeshPro m_equipMesh2;

		private float m_startSwipePos;

		protected override void _InitializeScene( params object [] param )
		{
			if( GoogleAnalyticsV3.instance != null )
				GoogleAnalyticsV3.instance.LogScreen( "Cafe Screen" );

			// Needs exactly two parameters; otherwise it returns before m_root is set, so
			// _HasInitializeScene stays false.
			if( param == null || param.Length != 2 )
				return;

			GameParam.WillCloseMenu = true;

			m_root = ( Transform )param[0];
			m_equipIndex = ( int )param[1];
			// Starts on the coffee already in the slot, or on CoffeeList[0] when the slot is
			// empty.
			m_toChange = DataManager.Instance.GetEquippedCoffeeIndex()[m_equipIndex];

			if( m_toChange == null )
			{
				m_toChange = GameManager.Instance.GetCafe.CoffeeList[0];
			}

			m_currIndex = m_toChange.CoffeeIndex;
			m_root.gameObject.SetActive( true );
			UtilityLib.SetLossyScale( m_root.FindChild( "bg" ),
				new Vector3( Screen.width, Screen.height, 1 ) );

			Transform labelTrans = m_root.FindChild( "popup/label" );
			if( labelTrans != null )
			{
				m_labelMesh = labelTrans.GetComponent<TextMeshPro>();
			}

			Transform countTrans = m_root.FindChild( "popup/count" );
			if( countTrans != null )
			{
				m_countMesh = countTrans.GetComponent<TextMeshPro>();
			}

			m_volumeTrans = m_root.FindChild( "loading/loading bar" );

			Transform spriteTrans = m_root.FindChild( "spriteObj" );
			if( spriteTrans != null )
			{
				m_rend = spriteTrans.GetComponent<SpriteRenderer>();
			}

			Transform leftTrans = m_root.FindChild( "left arrow" );
			if( leftTrans != null )
			{
				UIButton leftArrow = UILib.AddDefaultButton( leftTrans,
					new UIButton.ButtonDelegate( _OnPrevButtonPress ) );
				leftArrow.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.ArrowButtonPress ) );
			}

			Transform rightTrans = m_root.FindChild( "right arrow" );
			if( rightTrans != null )
			{
				UIButton rightArrow = UILib.AddDefaultButton( rightTrans,
					new UIButton.ButtonDelegate( _OnNextButtonPress ) );
				rightArrow.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.ArrowButtonPress ) );
			}

			Transform backTrans = m_root.FindChild( "cancel button" );
			if( backTrans != null )
			{
				// The cancel button reuses OnDeviceBackButtonPress, so the device back key and
				// this button close the popup the same way.
				UIButton backButton = UILib.AddDefaultButton( backTrans,
					OnDeviceBackButtonPress );
				backButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.RedButtonPress ) );

				Transform textTrans = backTrans.FindChild( "text" );
				MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
				// Pressed look: the label drops from y = 5 to -3.48 and its top text mesh is
				// hidden; the equip button below does the same.
				backButton.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3( 0f, 5f, 0f );
					textMesh.enabled = true;
				};
				backButton.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3( 0f, -3.48f, 0f );
					textMesh.enabled = false;
				};
			}

			Transform equipTrans = m_root.FindChild( "equip button" );
			if( equipTrans != null )
			{
				m_equipButton = UILib.AddDefaultButton( equipTrans,
					new UIButton.ButtonDelegate( _OnEquipButtonPress ) );
				m_equipButton.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null,
					ResourceLoader.GetResource( SVGAssetID.BlueButtonPress ) );

				Transform textTrans = equipTrans.FindChild( "text" );
				MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
				m_equipMesh1 = textTrans.GetComponent<TextMeshPro>();
				// The equip label has two stacked texts, the component and its first child, and
				// both always get the same string.
				m_equipMesh2 = textTrans.GetChild( 0 ).GetComponent<TextMeshPro>();
				m_equipButton.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3( 0f, 5f, 0f );
					textMesh.enabled = true;
				};
				m_equipButton.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3( 0f, -3.48f, 0f );
					textMesh.enabled = false;
				};
			}

			_UpdateScreen();
		}

		protected override void _UpdateScene( float dt )
        {
			// Swipe
			_DetectSwipes( dt );
		}

		protected override void _UnpauseScene()
		{
			// The popup refreshes and fades back in only when no transition is recorded, for
			// example when returning from the full-slot error popup.
			if( TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.NONE )
			{
				UIManager.IsActive = true;
				m_root.gameObject.SetActive( true );
				_UpdateScreen();
				TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT );
			}
		}

		public override void OnDeviceBackButtonPress()
		{
			// Closing also clears the equip button's hover and pressed sprite so it looks normal
			// when the popup opens again.
			m_root.gameObject.SetActive( false );
			m_equipButton.NotifyButtonDownIsHovering( false );
			m_equipButton.SetUnpressedSprite( null );
			if( SceneManager.Instance != null )
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		}

		protected override bool _HasInitializeScene()
		{
			if( m_root == null )
			{
				return false;
			}

			return true;
		}

		private void _UpdateScreen()
		{
			// Coffee 0 shows no count and can always be used; others can be used only with a count
			// above 0.
			m_showing = GameManager.Instance.GetCafe.CoffeeList[m_currIndex];
			m_rend.sprite = m_showing.GetSprite;

			if( m_showing.CoffeeIndex == 0 ) // tea bags
            {
				m_countMesh.text = string.Empty;
				m_canEquip = true;
            }
			else
            {
				m_countMesh.text = "x " + m_showing.Count;
				if( m_showing.Count == 0 )
				{
					m_canEquip = false;
				}
				else
				{
					m_canEquip = true; 
				}
			}
			
			// Coffee texts
			if( m_showing.CoffeeIndex == m_toChange.CoffeeIndex ) // Is fill text
            {
				m_labelMesh.text = "填充 " + m_showing.CoffeeName + "?";
				m_volumeTrans.parent.gameObject.SetActive( true );
				// The bar's x scale covers the empty part of the slot: 500 * (1 - fill), so a slot
				// 25% full gives 375 and a full slot gives 0.
				float volume = Mathf.Clamp( m_toChange.GetVolume( m_equipIndex ) / m_toChange.FullVolume
					, 0f, 1f );
				m_volumeTrans.localScale = new Vector3( 500 * ( 1f - volume ), 39.34f, 1f );
				if( m_canEquip )
                {
					m_equipMesh1.text = "填充";
					m_equipMesh2.text = "填充";
                }
                else
                {
					// Without stock the button offers the shop instead, which _OnEquipButtonPress
					// follows.
					m_equipMesh1.text = "馬上店鋪";
					m_equipMesh2.text = "馬上店鋪";
				}
            }
            else
            {
				m_labelMesh.text = "更換 " + m_showing.CoffeeName + "?";
				m_volumeTrans.parent.gameObject.SetActive( false );
				if( m_canEquip )
                {
					m_equipMesh1.text = "使用";
					m_equipMesh2.text = "使用";
                }
                else
                {
					m_equipMesh1.text = "馬上店鋪";
					m_equipMesh2.text = "馬上店鋪";
				}
			}
		}

		private void _DetectSwipes( float dt )
        {
			// A swipe counts once the first touch has moved more than 10% of the screen width from
			// where it began: rightward steps back, leftward forward. Resetting the start to 0
			// allows one step per swipe.
			if( TapHandler.TouchCount < 1 )
            {
				return;
            }

			var touch = TapHandler.GetTouch( 0 );
			if( touch.phase == ( TouchPhase.Began ) ) // Start of Touch
            {
				m_startSwipePos = touch.position.x;
            }
            else if( touch.phase != TouchPhase.Canceled )
            {
				if( m_startSwipePos != 0 )
                {
					float swipe = touch.position.x - m_startSwipePos;

					if( Mathf.Abs( swipe ) > Screen.width * 0.1f )
                    {
						//scroll left
						if( swipe > 0 )
                        {
							_OnPrevButtonPress();
						}
						else // scroll right
                        {
							_OnNextButtonPress();
						}

						m_startSwipePos = 0;
					}
				}
            }
		}

		private void _OnNextButtonPress()
		{
			// Wraps over coffee indexes 0 to 6, so next after 6 is 0 and previous before 0 is 6.
			m_currIndex++;
			if( m_currIndex > 6 )
			{
				m_currIndex = 0;
			}
			_UpdateScreen();
		}

		private void _OnPrevButtonPress()
        {
			m_currIndex--;
			if( m_currIndex < 0 )
            {
				m_currIndex = 6;
            }
			_UpdateScreen();
		}

		private void _OnEquipButtonPress()
        {
			// Without stock the popup closes behind a fade and opens the shop instead of
			// equipping.
			if( !m_canEquip )
            {
				UIManager.IsActive = false;

				TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
				{
					m_root.gameObject.SetActive( false );
					if( SceneManager.Instance != null )
					{
						SceneManager.Instance.SetCurrentSceneChild<ShopScene>();
					}
				} );

				return;
			}

			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Coffee );
			m_equipButton.SetUnpressedSprite( null );

			if( GameManager.Instance != null )
            {
				// Fill mode is detected from the button label set in _UpdateScreen. A slot whose
				// volume, rounded down, equals FullVolume shows an error popup and leaves this
				// popup open.
				if( m_equipMesh1 != null && m_equipMesh1.text == "填充" )
                {
					Coffee[] coffArr = GameManager.Instance.GetCafe.CoffeeSet;
					if( coffArr != null && coffArr[m_equipIndex] != null
						&& Mathf.FloorToInt( coffArr[m_equipIndex].GetVolume( m_equipIndex ) )
						== coffArr[m_equipIndex].FullVolume )
                    {
						if( SceneManager.Instance != null )
                        {
							SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
								"錯誤", "咖啡容器已滿" );
                        }
						return;
                    }
                }

				// The shown coffee is placed in the slot and one is counted off, then data is
				// saved and the popup closes.
				GameManager.Instance.GetCafe.SetCoffee( m_showing, m_equipIndex );
				// Counts down even for tea bags; nothing here skips index 0.
				m_showing.SubCount();
            }

			if( DataManager.Instance != null )
            {
				DataManager.Instance.SaveToDevice();
			}

			m_root.gameObject.SetActive( false );
			if( SceneManager.Instance != null )
            {
				SceneManager.Instance.ExitCurrentScene();
			}
		}
	}
}
