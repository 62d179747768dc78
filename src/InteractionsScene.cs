/*
 * Runs the interaction screen for one character. The player rubs a tap heart to charge a
 * three-segment bar, and each full bar adds one level. A bought cake dragged onto the character
 * adds a whole level at once. Reaching seven levels switches to a rubbing mode over a character
 * illustration that ends with a spoken line. _InitializeScene reads saved progress from
 * DataManager, finds the child objects under the loaded root prefab and picks the starting State;
 * _UpdateScene dispatches on that State each frame and then runs the input, explosion,
 * finger-guide and throb helpers. Callbacks and touch handlers advance the State and save progress
 * as filled levels × 3 + bar segments, and every exit pops one scene, or two when entered from the
 * game scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SVGImporter;
using PRIRORA.Character;
using PRIRORA.Animation;
using PRIRORA.UI;
using PRIRORA.Security;
using TMPro;

/// <summary>.
/// Interactions Scene
/// </summary>
public class InteractionsScene
    : Scene
{

    //
    // Enums
    //

    // Define all states of this scene
    enum State
    {
        /// <summary>
        /// Tutorial states advance in this order: START while rubbing the first heart, BLUSH for
        /// the 2 s reaction, REVISIT, HEARTS and HEARTBAR as three OK-button overlays, CAFESPECIAL
        /// while the buy button pulses, CAFEBUY for the free cake drag, EATINGDONE for the 3 s wait
        /// after eating, and FINISH while the completion popup animates its stars.
        /// </summary>
        TUTORIAL_START,
        TUTORIAL_TAPPING,
        TUTORIAL_EXPLODE,
        TUTORIAL_BLUSH, // Senpai blushes
        TUTORIAL_REVISIT, // Tutorial hint
        TUTORIAL_HEARTS,
        TUTORIAL_HEARTBAR,
        TUTORIAL_CAFESPECIAL, // Tutorial hint
        TUTORIAL_CAFEBUY,
        TUTORIAL_EATINGDONE,
        TUTORIAL_FINISH,

        /// <summary>
        /// Normal play cycles TAPPING → BLUSH → TAPPING for each rubbed bar segment, and TAPPING →
        /// CAKEDRAG → EATINGDONE → TAPPING for a bought cake; the cancel button on the popup
        /// returns from CAKEDRAG straight to TAPPING.
        /// </summary>
        MINIGAME_TAPPING,
        MINIGAME_BLUSH,
        MINIGAME_CAKEBUY,
        MINIGAME_CAKEDRAG,
        MINIGAME_EATINGDONE,

        /// <summary>
        /// INTRO runs the white transition after the seventh level, RUBBING charges the love-mode
        /// bar from touches on the illustration, and TEXT waits for one new touch after the
        /// first-time overlay before leaving the scene.
        /// </summary>
        LOVEMODE_INTRO,
        LOVEMODE_RUBBING,
        LOVEMODE_TEXT,

        /// <summary>
        /// Not a playable state: m_state holds it until _InitializeScene assigns a real one, and
        /// the default case of _UpdateScene ignores it.
        /// </summary>
        Size,
    }

    //
    // Constants
    //
    private const float TIME_PER_HEARTRAY_PULSE = 1.0f;
    /// <summary>
    /// Besides the ray pause, this 0.25 s also sets how fast the first burst grows, how fast the
    /// tutorial buy button grows in, and the longest random gap between rubbing-trail hearts.
    /// TIME_PER_HEARTRAY_PULSE above also sets the star animation period.
    /// </summary>
    private const float DELAY_PER_HEARTRAY_PULSE = 0.25f;

    //
    // Singleton Variable/s
    //

    private static InteractionsScene m_instance = null;

    /// <summary>
    /// The constructor leaves m_instance alone, so Instance still returns the previous value, null
    /// at first, until _InitializeScene reaches its last steps.
    /// </summary>
    public InteractionsScene()
    {

    }

    /// <summary>
    /// Returns the scene set at the end of _InitializeScene, or null before then;
    /// _HasInitializeScene checks this field together with m_rootObj.
    /// </summary>
    public static InteractionsScene Instance
    {
        get
        {
            return m_instance;
        }
    }


    //
    // Private Variables
    //

    private State m_state = State.Size;

    // 
    // Local Object variables
    // 
    private GameObject m_rootObj = null;
    /// <summary>
    /// Tutorial overlay texts. The first two sit under UPPER_CENTER and the rest under
    /// MIDDLE_CENTER/text_root. Each tutorial step turns on its own text and turns off the previous
    /// one, and m_SLMText is shown only the first time love mode is left for this character.
    /// </summary>
    private GameObject m_makeDokiText = null;
    private GameObject m_blushText = null;
    private GameObject m_toContinueText = null;
    private GameObject m_oneADayText = null;
    private GameObject m_7HeartsText = null;
    private GameObject m_cafeSpecialText = null;
    private GameObject m_SLMText = null;
    /// <summary>
    /// Root of the character prefab instance placed under LOWER_CENTER/senpai_spot. Mouths, blush
    /// and the cake-eating head rotation are all attached to or applied on its torso/head child.
    /// </summary>
    private Transform m_senpaiTransform = null;
    // Variables for Interaction Minigame
    private Transform m_heartHeader = null;
    /// <summary>
    /// Filled from the children of MIDDLE_CENTER/hearts_root in child order. Index i in this list,
    /// in m_heartRays and in m_heartsButtons refers to the same heart. _PickRandomHeart uses
    /// indices 0 to 11, so each list needs at least twelve entries.
    /// </summary>
    private List<Transform> m_heartsToTap = new List<Transform>();
    private List<Transform> m_heartRays = new List<Transform>();
    private List<UIButton> m_heartsButtons = new List<UIButton>();
    private Transform m_activeHeartToTap = null; // Current Heart which the player is charging
    /// <summary>
    /// The ray and button that belong to m_activeHeartToTap. _PickRandomHeart swaps all three
    /// together, and a completed segment hides all three together.
    /// </summary>
    private Transform m_activeHeartRay = null;
    private UIButton m_activeHeartButton = null;
    private AnimationBehavior m_barMoveAnim = null;
    /// <summary>
    /// Deleted and cleared by _PickRandomHeart before a new heart is shown.
    /// </summary>
    private AnimationBehavior m_heartScaleAnim = null;
    /// <summary>
    /// Hand hint. _PickRandomHeart places it on the active heart, _ShowFingerGuide swings it around
    /// that heart in normal play, and _RubbingTutorial sweeps it across fixed world bounds in love
    /// mode.
    /// </summary>
    private Transform m_fingerGuide = null;
    /// <summary>
    /// Inner bar of the normal header. Its x scale is set to 1 − charge/75, so it is 1 when the bar
    /// is empty and 0 when it is full.
    /// </summary>
    private Transform m_barMoving = null;
    /// <summary>
    /// Mouth, speech bubble and sound-effect objects chosen by _SwitchFace; all three are null
    /// after face 0. _CheckCakePosition reads m_activeSfx being null as "the eating face is not set
    /// yet".
    /// </summary>
    private Transform m_activeFace = null;
    private Transform m_activeBubble = null;
    private Transform m_activeSfx = null;
    /// <summary>
    /// Full-screen dimmer behind tutorial overlays. Each caller sets its sortingOrder (830, 859 or
    /// 900) so the element being taught stays above it.
    /// </summary>
    private Transform m_cover = null;
    /// <summary>
    /// The OK button is two objects. Only m_okButtonPressed carries the UIButton, and its hover
    /// callbacks hide and re-show m_okButton, so the pressed art shows while the finger is on it.
    /// </summary>
    private Transform m_okButton = null;
    private Transform m_okButtonPressed = null;
    /// <summary>
    /// Sparkle group shown after a segment or a cake completes, and in the already-rewarded views;
    /// AnimationLib.AddSparkleAnimations is called on it each time it is shown.
    /// </summary>
    private Transform m_heartsSparkles = null;
    /// <summary>
    /// Opens the cake popup. In MINIGAME_TAPPING, _UpdateScene re-shows it whenever it is hidden
    /// and no cafe purchase is stored for this character.
    /// </summary>
    private Transform m_buyButton = null;
    private Transform m_buyPopup = null;
    private Transform m_tutorialComplete = null;
    /// <summary>
    /// Info button inside the buy popup; it is hidden once seven levels are reached.
    /// </summary>
    private UIButton m_infoButton = null;
    private Transform m_backButton = null;
    /// <summary>
    /// Two burst effects. The first jumps to the active heart on each heart or segment completion.
    /// The second is reparented under the level badge on each level gain. Both grow and then hide
    /// themselves in _ExplosionAnimation and _ExplosionAnimation2.
    /// </summary>
    private Transform m_explosionRoot = null;
    private Transform m_explosion2Root = null;
    /// <summary>
    /// _Transformation animates its alpha. Its active flag also signals that the love-mode
    /// transition is still running; _Transformation switches to rubbing when it goes inactive.
    /// </summary>
    private SpriteRenderer m_whiteCover = null;
    /// <summary>
    /// Bottom text area. Its "continue" child is the exit prompt and its "text" child receives
    /// lines from _GetLine. In love mode, this area being active means the final line is on screen.
    /// </summary>
    private Transform m_textSpace = null;
    private Transform m_superLoveMode = null;
    private Transform m_headerLoveMode = null;
    private Transform m_barMovingLoveMode = null;
    /// <summary>
    /// Pool of trail hearts under STORAGE/Hearts, reused round-robin by _RubbingEffects. Slots 0 to
    /// 9 are spawned, so at least ten children are needed.
    /// </summary>
    private Transform m_heartsForRubbing = null;
    private Transform m_infoPopup = null;
    private TextMeshPro m_infoText = null;
    private Transform m_buyTextGroup = null;
    /// <summary>
    /// Two-page help frame. While it is active, _UpdateScene returns at once, pausing every state,
    /// and _OnPressBuy ignores presses.
    /// </summary>
    private UIButton m_senpaiIIButton = null;
    private Transform m_senpaiIIFrame = null;
    private Transform m_senpaiIIpage1 = null;
    private Transform m_senpaiIIpage2 = null;
    private Transform m_senpaiIIOKButton = null;
    /// <summary>
    /// Flash and fill sprites under bar/tutorial_stuff, used only by the tutorial's start, revisit
    /// and hearts steps.
    /// </summary>
    private Transform m_lightFlash = null;
    private Transform m_darkFlash = null;
    private Transform m_fuschiaFlash = null;
    private Transform m_fuschiaFlash2 = null;
    private Transform m_fuschiaFill = null;
    /// <summary>
    /// Level badge in the header. _LevelThrob throbs it, the heart-bar tutorial step ping-pongs it,
    /// and the second burst is parented to it on each level gain.
    /// </summary>
    private Transform m_barLevel = null;
    /// <summary>
    /// Drop target for the cake. It is placed above the character's head when the buy popup opens,
    /// and _CheckCakePosition builds its acceptance box around it.
    /// </summary>
    private Transform m_headGlow = null;
    private TextMesh m_currentLevelTextMesh = null;
    /// <summary>
    /// Compared against the head's world y in _AdjustSenpaiPosition.
    /// </summary>
    private Vector3 m_senpaiHeadPos = new Vector3(2.0f, -227.8f, 1.0f);
    /// <summary>
    /// A tap heart grows from 0.5 to 1.5 as m_currentHeartCharge goes from 0 to m_chargePerHeart. A
    /// ray pulses from 60 down to 10.
    /// </summary>
    private Vector3 m_baseHeartScale = new Vector3(0.5f, 0.5f, 1.0f);
    private Vector3 m_maxHeartScale = new Vector3(1.5f, 1.5f, 1.0f);
    private Vector3 m_baseHeartRayScale = new Vector3(10.0f, 10.0f, 1.0f);
    private Vector3 m_maxHeartRayScale = new Vector3(60.0f, 60.0f, 1.0f);
    /// <summary>
    /// A full bar is 75 charge, split into three segments of 25 that match m_heartBarFilled. In
    /// love mode the same 75 is the rubbing goal.
    /// </summary>
    private float m_barChargeMax = 75f;
    /// <summary>
    /// Charge each tap heart takes before it bursts and is replaced. At the rubbing rate of 2 per
    /// second that is 2.5 s of rubbing, so a 25-charge segment takes 12.5 s, about five hearts.
    /// </summary>
    private float m_chargePerHeart = 5f;

    /// <summary>
    /// Character index from the third scene parameter. It selects the DataManager record, outfit,
    /// mouth folder, illustration and dialogue row.
    /// </summary>
    private int m_senpaiIndex = 0;
    /// <summary>
    /// Segments filled on the current level: 0 to 2 when loaded (saved total % 3). Reaching 3
    /// during play completes a level.
    /// </summary>
    private int m_heartBarFilled = 0;
    private int m_totalHeartPoints = 0;
    private float m_heartRayTimer = 0.0f;
    private float m_heartRayDelay = 0.0f;
    /// <summary>
    /// m_barChargeTarget is the charge at which the next segment completes, (filled + 1) × 25.
    /// m_barChargeCurrent is the running total and is clamped to the target when it reaches it.
    /// </summary>
    private float m_barChargeTarget = 0f;
    private float m_barChargeCurrent = 0f;
    /// <summary>
    /// Charge on the active heart only; _HeartExplosion resets it to 0.
    /// </summary>
    private float m_currentHeartCharge = 0f;

    /// <summary>
    /// Seconds the blush face stays before _BlushCountdown moves on. _Transformation also uses it
    /// and cuts it to 1 s before the white fade starts.
    /// </summary>
    private float m_blushCountdown = 0f;

    /// <summary>
    /// True when the character's visit count has grown past the last visit at which a segment was
    /// earned. It is cleared as soon as a segment completes, so within one run rubbing can complete
    /// one segment, after which _PickRandomHeart does nothing.
    /// </summary>
    private bool b_canPlayBecauseNewVisit = true;
    /// <summary>
    /// Visit count read at init. Outside replay it is saved as the last visit number when a segment
    /// is earned.
    /// </summary>
    private int m_newVisitNum = 0;

    /// <summary>
    /// Read once at init from the PlayerPrefs key "FirstSLM" plus the index. The key is written
    /// when the first-time overlay shows, and that run then continues in LOVEMODE_TEXT rather than
    /// through this field.
    /// </summary>
    private bool b_loveModeTutorialDone = false;

    /// <summary>
    /// Loaded from DataManager at init. When true, MINIGAME_TAPPING runs the rubbing trail and
    /// random face changes in place of a heart to charge.
    /// </summary>
    private bool b_hasCompletedHeartForToday = false;

    /// <summary>
    /// Half-second toggle timer shared by the light/dark flash and the fuchsia flash, which run in
    /// different tutorial states.
    /// </summary>
    private float m_flashTimer = 0f;

    /// <summary>
    /// m_lastHeartIndex remembers the previous pick so _PickRandomHeart can avoid showing the same
    /// heart twice in a row.
    /// </summary>
    private int m_lastHeartIndex = 0;
    private int m_currentHeartIndex = 0;

    /// <summary>
    /// Latched by _CheckExitScene once three segments are counted. After that, any touch in
    /// MINIGAME_TAPPING leaves the scene.
    /// </summary>
    private bool b_hasSetTapToExit = false;

    /// <summary>
    /// Decides whether each exit path pops one scene or two.
    /// </summary>
    private bool b_isFromGameScene = true;

    /// <summary>
    /// Cached on the first _SwitchFace call. After that it lives under the character's head, so it
    /// is not looked up under STORAGE again.
    /// </summary>
    private Transform m_blushTrans = null;
    /// <summary>
    /// Counts down only while a touch is held. Each time it expires, a random face 0 to 3 is picked
    /// and a new wait between 1 and 2.5 s is drawn.
    /// </summary>
    private float m_changeFaceTimer = 1f;

    // Complete Hearts
    private float m_fillHeartsTimer = 0f;
    /// <summary>
    /// Levels completed, 0 to 7. The level label shows this value plus one, and seven or more means
    /// love mode.
    /// </summary>
    private int m_filledHearts = 0;
    /// <summary>
    /// Created by _HeaderTutorial and deleted by _OnPressOk in TUTORIAL_HEARTBAR, so the header
    /// step must run before that OK press.
    /// </summary>
    private AnimationBehavior m_scaleLevelAnim = null;

    // Buy State
    Vector3 m_buyButtonMinScale = new Vector3(0.8f, 0.8f, 1.0f);
    /// <summary>
    /// Ping-pong limits for the tutorial buy button, which first grows in from 0.5 to 0.8.
    /// </summary>
    Vector3 m_buyButtonMaxScale = new Vector3(1.0f, 1.0f, 1.0f);
    float m_scaleBuyTimer = 0f;
    /// <summary>
    /// These starting values are overwritten with the cake's initial position and the head glow's
    /// position before the ghost-cake lerp uses them.
    /// </summary>
    Vector3 m_cakeDragStartPos = new Vector3(-250.0f, -375f, 0f);
    Vector3 m_cakeDragEndPos = new Vector3(-65.0f, -300f, 0f);
    /// <summary>
    /// Idle time after a drag move before the ghost-cake demonstration restarts in
    /// MINIGAME_CAKEDRAG.
    /// </summary>
    float m_cakeDragDelay = 1.0f;
    /// <summary>
    /// The ghost-cake demo repeats a 1 s move, timed by m_cakeTutorialTimer, followed by a 1 s
    /// pause in m_cakeTutorialRest.
    /// </summary>
    float m_cakeTutorialRest = 0.0f;
    float m_cakeTutorialTimer = 0.0f;
    /// <summary>
    /// Last touch read by _CakeDrag or _UpdateInput. It keeps its old value on frames with no
    /// touch. _RubbingEffects reads it before _UpdateInput refreshes it in the same frame.
    /// </summary>
    TapHandler.Touch m_touch;
    // Variables for Cake Minigame
    private bool b_isTutorialEnd = false;
    /// <summary>
    /// b_isTutorial and b_isReplayTutorial come from the first two scene parameters. The replay
    /// flag also zeroes the loaded progress and skips the saves made in _OnRubbingHearts.
    /// </summary>
    private bool b_isTutorial = false;
    private bool b_isReplayTutorial = false;
    /// <summary>
    /// Set by the cake button's hover-over callback and cleared by _CakeDrag when the touch ends.
    /// _CakeDrag and _UpdateInput move the cake only while it is set.
    /// </summary>
    private bool b_isDragging = false;

    // Eat Heart 
    AnimationBehavior m_eatingAnim = null;
    /// <summary>
    /// Scale ranges for the two bursts: the heart burst goes from 0.5 to 2, the level-badge burst
    /// from 0.25 to 1.
    /// </summary>
    Vector3 m_explosionMin = new Vector3(0.5f, 0.5f, 1.0f);
    Vector3 m_explosionMax = new Vector3(2.0f, 2.0f, 1.0f);
    Vector3 m_explosionMin2 = new Vector3(0.25f, 0.25f, 1.0f);
    Vector3 m_explosionMax2 = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// Seconds the cake must spend inside the box. It counts down only while the cake is inside and
    /// is not restored when the cake leaves, so earlier time inside still counts. Bitten sprites
    /// change as it drops below 1.2, 0.9, 0.6 and 0.3.
    /// </summary>
    float m_eatingTime = 1.5f;
    float m_eatingDoneTimer = 0f;
    float m_explosionTimer = 0f;
    float m_explosionTimer2 = 0f;
    /// <summary>
    /// Throb peaks for the level badge and the filled bubble; each timer runs 1 s down to 0.
    /// </summary>
    Vector3 m_levelThrobMax = new Vector3(1.4f, 1.4f, 1.0f);
    float m_levelThrobTimer = 0f;
    Vector3 m_heartThrobMax = new Vector3(1.4f, 1.4f, 1.0f);
    float m_heartThrobTimer = 0f;

    // Transformation
    float m_whiteCountdown = 0;
    /// <summary>
    /// The love-mode banner grows from 2 to 3 during the white fade-in.
    /// </summary>
    Vector3 m_loveModeMinScale = new Vector3(2f, 2f, 1f);
    Vector3 m_loveModeMaxScale = new Vector3(3f, 3f, 1f);
    /// <summary>
    /// Illustration, eyes-closed sprite and blush for love mode, filled by _AddSenpaiCG for the
    /// current character.
    /// </summary>
    Sprite m_CG = null;
    Sprite m_CGEyes = null;
    Transform m_CGblush = null;

    //  Love Mode Minigame Variables
    float m_eyesClosedTimer = 1.0f;
    /// <summary>
    /// World-space box and direction flags that _RubbingTutorial uses to sweep the love-mode finger
    /// guide.
    /// </summary>
    int m_verticalDirection = 1;
    float m_verticalMax = 0f;
    float m_verticalMin = -200f;
    int m_horizontalDirection = 1;
    float m_horizontalMax = 150f;
    float m_horizontalMin = 0f;
    /// <summary>
    /// Counts down once the love bar overfills. Until it drops below zero, a released touch cannot
    /// exit, so releases in the first 1.5 s after overfilling keep the line on screen.
    /// </summary>
    float m_afterRubLock = 1.5f;
    /// <summary>
    /// Reset to 1 s by each love-mode rub. When it runs out and the bar is not full,
    /// _RubbingAnimations shows the finger guide again.
    /// </summary>
    float m_rubTutorialDelay = 1.0f;

    /// <summary>
    /// Star group on the tutorial completion popup. It pulses from 1 to 1.3, then hides for the
    /// delay, and repeats.
    /// </summary>
    Transform m_starRoot = null;
    float m_starDelay = 0.0f;
    float m_starAnimTimer = 0.0f;
    Vector3 m_starAnimationMin = Vector3.one;
    Vector3 m_starAnimationMax = new Vector3(1.3f, 1.3f, 1.0f);

    /// <summary>
    /// Rubbing trail: delay before the next spawn, next pool slot to use, and fade speed in
    /// alpha-255 units per second.
    /// </summary>
    float m_draggingEffectDelay = 0.0f;
    int m_itemToAppearIndex = 0;
    float m_effectSpeed = 250f;

    /// <summary>
    /// Reset to 1 s by each rub on the tap heart. _ShowFingerGuide keeps the guide hidden until it
    /// runs out.
    /// </summary>
    float m_fingerGuideDelay = 1.0f;
    float m_fingerGuideHorizontalDirection = 1f;
    float m_fingerGuideVerticalDirection = 1f;

    /// <summary>
    /// Current help-frame page, 1 or 2.
    /// </summary>
    int m_senpaiIIPageNumber = 1;

    /// <summary>
    /// Charge per second added to both the heart and the bar while a touch rubs inside the heart's
    /// square.
    /// </summary>
    float m_rubbingChargeRate = 2.0f;
    /// <summary>
    /// Half-width of the square rub area around the tap heart and of the finger guide's swing: 150
    /// scaled by Main.Instance.AspectScale.x. Field initialisers run when the object is
    /// constructed, so Main.Instance must exist by then.
    /// </summary>
    float m_rubbingSpace = 150f * Main.Instance.AspectScale.x;

    /// <summary>
    /// Buttons inside the buy popup. Their UIButtons are created on the first popup open and kept
    /// in m_uiBuyPopup and m_uiClosePopup.
    /// </summary>
    private Transform m_buyPopupButton = null;
    private Transform m_cancelPopupButton = null;

    /// <summary>
    /// m_cakeRoot groups the draggable cake and its ghost copy. m_cakeToDrag and m_cakeButton's
    /// transform are the same child, so positioning either one moves the cake.
    /// </summary>
    Transform m_cakeRoot = null;
    Transform m_cakeToDrag = null;
    Transform m_cakeAlpha = null;
    UIButton m_cakeButton = null;
    UIButton m_uiBuyPopup = null;
    UIButton m_uiClosePopup = null;

    /// <summary>
    /// Limits the swipe sound to once per 0.5 s; normal rubbing and the trail effect share this
    /// timer.
    /// </summary>
    float m_swipeSoundTimer = 0.5f;
    /// <summary>
    /// World position of the cake at init. The cake is snapped back here when a touch is released,
    /// on each popup open and after a finished cake.
    /// </summary>
    Vector3 m_cakeButtonInitPos = Vector3.zero;

    static string[] s_smallText1 =
    {
        "O-Oh. Hello to you too.",
        "Wah! That tickles! Haha!",
        "Hmn? Did you need something?",
        "Hmn? Did you want to watch me paint?",
        "What is it? You wanna touch my biceps?",
        "What? Is this an experiment?",
        "I guess this is like essential otome game mechanics.",
        "You're so sweet to me!",
        "H-hey! Where are you touching?",
        "Hey! Catch ya later at the game?",
        "Hello there, my princess.",
        "Baa baa black sheep. Hehe. Just kidding. Baaaa.",
        "I-I'm getting quite flustered. Please refrain from doing that.",
        "Yes, my lady? What is it?",
        "Uhm. May I ask what you think you're doing?",
        "U-uhm. I'm trying to type my paper.",
        "You want my autograph?",
        "You wanna hear my newest song?",
        "Got to admit. That's pretty relaxing.",
        "A-ah. Y-yes? What is it?",
        "Why, hello my dear!",
        "Hehe. I guess you like me. ",
        "That was a shot to my heart!",
        "W-Wah! Y-you touched me.",
        "Bullseye! Straight to my heart!",
        "Gems? Coins? My love?",
        "Wanna hang out? It's my break time!",
        "Y-yo! W-watch it! ",
    };
    /// <summary>
    /// Second short-line table, read for line index 1 on the fallback path.
    /// </summary>
    static string[] s_smallText2 =
    {
        "U-uhm. P-Please stop tickling me.",
        "That feels sort of nice :3",
        "Thanks for waking me up.",
        "Care to join me in making art?",
        "HAH! I feel so energized! Thanks!",
        "Of course you'd trigger a reaction! It's only natural!",
        "Hey! Wanna play video games with me?",
        "Let me cook for you!",
        "Yo! Wanna hang out?",
        "Y-yo! Whatcha doin???",
        "Princess, I'm glad you are here with me.",
        "Got any nice tea leaves I can chew on?",
        "Hello, my dear. How have you been?",
        "Do you require my services, my lady?",
        "W-what? I'm not blushing!",
        "Y-yeah. My thesis research is finally done!",
        "C-Careful!!! My fans might see us! ",
        "H-Hey! W-watch it! ",
        "W-what are you doing? We're in school!",
        "H-here! Pet the teddy bear instead!",
        "Do you need medical assistance?",
        "Hey, sweetheart. Care to join me for tea?",
        "Why yes, my wings are extra fluffy!",
        "Are you mine yet?",
        "How are you, my dear?",
        "Whoa! You found me!",
        "Ah! So soothing!",
        "Care for a swim?",
    };
    /// <summary>
    /// Third short-line table, read for line index 2 on the fallback path.
    /// </summary>
    static string[] s_smallText3 =
    {
        "It's nice to talk to you like this.",
        "Why are you petting me? It's not because I'm cute, is it???",
        "That feels so nice and relaxing.",
        "You're so beautiful! Indeed a work of art!",
        "I'm on fire! AHHHH!",
        "That feels quite nice. Thanks.",
        "Spending time with you is so much fun!",
        "Hey! I made you bento!",
        "Ouch. Sorry, had a fight earlier. Just a bruise.",
        "Hey! How's my favorite cheerleader?",
        "Princess, I reserved seats for you at the show!",
        "Aren't you glad I'm human?",
        "Hello! I've made you another painting!",
        "My lady, I am glad to serve you.",
        "P-please. I need to concentrate on my work.",
        "Thanks for the tea!",
        "Superstar Suzuki at your service!~",
        "Careful! You're messing up my hair!",
        "H-Hey. You need help with school work again?",
        "It's always nice to see you!",
        "Don't push yourself too hard okay?",
        "Do you enjoy petting my silky smooth hair?",
        "Are you in love with me yet?",
        "Want some home-brewed tea?",
        "W-well. This was a nice distraction.",
        "Got any shurikens?",
        "Is there anything I could help you with?",
        "I-I'm not blushing! I-I'm red from being under the sun for too long.",
    };
    static string[] s_bigText1 =
    {
        "I'm so glad I can share my favorite books with you. I have never had someone to talk to about them before. I'm grateful to have met you.",
        "You know people keep telling me I'm cute. But that's because they probably haven't seen you. You're the cutest person I know!",
        "I take the best naps when you're around. Your presence makes me feel so comfortable and at home. I might get addicted to this.",
        "Spending time with you always inspires me to make art! There's so many feelings I need to express. You are my greatest muse.",
        "Knowing that I'll get to see you at school is what helps me get up in the morning! Every day is a great day when I see you!",
        "Hmn. So this is what happens when you talk to someone you like eh? It is quite the interesting experience. What a rush of endorphins you have given me!",
        "You're amazing, you know that? I'm really glad you're the person that I like. In this game of love, I'm happy you're my Player 2. ",
        "You know, cooking meals with you combines two of my favorite things! Spending time with you and food! Let's do it again sometime!",
        "Whoa. Slow down there. I'm trying to exercise some self control here. I want to show you that delinquents can be gentlemen too. ",
        "Thanks for attending all my matches! It really means a lot to me. I'm a really lucky guy to have you by my side. I'm glad you're the one I fell for.",
        "No amount of gold or gems can surmount to what you mean to me. You are my greatest treasure, princess. Nothing in this world is more important. ",
        "Hey! Thanks for hanging out with me on the bleachers at the last game. Being a mascot on the sidelines gets lonely! I really appreciate it! Baaaaa!",
        "I've got a big gallery event soon. I would really appreciate it if you went. I want to show my most important person the work I'm proud of!",
        "P-pardon me for not being able to maintain proper butler behavior. My heart is beating so fast. Apparently, it's quite difficult to maintain a professional demeanor around you. ",
        "I'm always at the cafe because it's a nice and quiet place to work.  What are you saying? I-I don't just go because I like you or anything! Although I do, that is, like you.",
        "Now that my thesis is completed, I have free time more or less. And I'd like to spend that free time with you, if it's okay? Just tell me when you have a day off and I can plan where we'll go. ",
        "Hey! Hey! When are you free? Let's go out! I'll take you to anywhere in the world! Just tell me where you wanna go! But for me, anywhere is fine as long as I'm with you!",
        "You know, I've never really understood why people listened to all these love songs.  But when I met you, all the love songs started to make sense.",
        "Uhh, please don't do that in public.You know I'm a man, right? And I'm your teacher too. If you keep doing that, I won't be able to control myself. Gotta be a bit more careful!",
        "H-hey! You can't keep acting like when we did when we were kids. It's different now that we're older. I don't dislike it but you should be more aware of your actions.",
        "U-uhm. Y-you almost gave me a heart attack there. Please refrain from doing that in school. It's not appropriate behavoir between doctor and patient.",
        "Hey. You know I've been trying to change my ways. I'm trying not to be overly forward with my actions. But if you keep doing that, I'll have a difficult time in keeping my promise.",
        "So this is what it's like to have someone you love. Being with you is the best feeling in the world. Everyday is like Valentine's day when I'm with you! ",
        "I prepared this new brew of tea for you! N-no! It's not like the last one. I swear. There's nothing dubious mixed into it. I think. No, really!",
        "H-hey. Hold back a little. I'm getting quite flustered. Sorry, I can't seem concentrate on anything else when you're around.",
        "D-do you want some extra coins and gems? W-what? No! I didn't hoard all of this loot just for you! W-what are you talking about? What do you mean no else received anything today?",
        "You know, talking to you makes all the stress and weariness from work fade away. Being with you feels like having a breath of fresh air.  ",
        "You've come a long way from just waddling along in an inner tube. You're a really fast learner! I'm proud to be the one that taught you how to swim! ",
    };
    /// <summary>
    /// Second long-line table, read for line index 4 on the fallback path.
    /// </summary>
    static string[] s_bigText2 =
    {
        "Oh gosh. Are my cheeks that red? Sorry, I really can't help it when I'm around you. I get so nervous. I just like you so much.",
        "I have all these stuffed animals to cuddle. But my favorite person to cuddle with is you! Your hugs are the best!",
        "You ask why I look so tired? It's because recently I've been having trouble sleeping. I can't sleep when I'm not using you as a pillow.",
        "I am grateful that I get to see a beautiful work of art everyday. Eh? Which artwork am I talking about? You of course!",
        "My feelings for you burn hotter than a thousand suns! You are the fire in my soul! It feels great to be alive when I'm with you!",
        "After some careful observation, I have come to the conclusion that one of the constants in my life is you. Thank you for always being here for me! ",
        "I must admit, spending the day with you is as great as spending a day playing video games, if not better! We should go out more!",
        "Hey! When are you free? I wanna take you to my favorite restaurant! Getting to share the things you like with the person you like is the best feeling in the world.",
        "I know I look like someone people tell you that you shouldn't hang out with. But somehow you still choose to spend time with me. It makes me happy, knowing that you chose me.",
        "Whenever I hear your voice, cheering for me from the stands, I feel so motivated! Even if I'm tired, I am able to carry on and do my best!",
        "I swear, by all my power as the rightful heir to the throne, I will make you the happiest girl alive. Please continue to be my one and only princess.",
        "I'm thankful that you aren't bothered by the fact that people might think strangely of you for hanging out with me. You're a really cool person, you know that? Baaa.",
        "My dream is to be able to capture the same level of elegance and beauty in my work as you exude in the way you carry yourself . You are truly beautiful, my dear.",
        "Whatever it is that you require of me, do not hesitate to ask for it. I only live to serve you, to treasure you. It is what you deserve, my lady.",
        "Thank you for being a model student and a hardworker. Truly, I have made my choice wisely by falling for someone like you. I hope you find me satisfactory as well.",
        "I think I was lucky that you were the one who ended up managing the cafe! Without you waking me up on time to write my thesis, I don't think I would've been able to finish it. You're the greatest!",
        "I'm so fortunate to have someone like you. I don't have to be the perfect, amazing, celestial being that people expect me to be. I can be myself. Thank you for accepting me for who I am.",
        "Oh? You liked my band's newest single? I'm happy to hear that. I knew I fell for a person with great taste in music! By the way, that song was written about you.",
        "I have to wait three years until you graduate. Three years. But that's okay. For you, I can wait a lifetime. What do you mean you didn't think I was a romantic?",
        "I can't believe I found you after all this time. When I saw you again, I remembered all the times we spent playing together as kids. I've really missed you, you know?",
        "If you feel tired, you are always welcome to rest at the infirmary. You are very precious to me and I care about your well-being. So don't ever hesitate to depend on me. ",
        "You're really something special, you know that? I swear to you, you're my one and only. There's no one else I'd rather spend all my time with.",
        "I can't wait for next Valentine's day! I can finally celebrate it with someone I like! l promise, you'll have the best Valentine's day ever! I'm an expert at celebrating it, you know!",
        "I'm sorry if I come across as a bit possessive. I'm just not so comfortable with anyone else hanging around you. I'm scared that they might take you away from me.",
        "Hey. Let's go out some time. We can sail the seas on our family yacht. I hope you don't mind that I'm a bit forward with my advances. I am, after all, aiming for your heart!",
        "I am truly happy to be able to spend time with my master like this. Not all ninjas are able to have such a close, familiar relationship with the person they serve. I am grateful that you treat me as an equal.",
        "Seeing you work hard at your job also inspires me to keep working hard as well. You truly inspire me to be the best version of myself. I am glad that you're the person I like the most.",
        "Thanks for believing that I can achieve my dream! Your support means the world to me. I feel like having you by my side not only inspires me to be better at what I do, but also inspires me to be a better person too.",
    };
    /// <summary>
    /// Third long-line table, read for line index 5 on the fallback path.
    /// </summary>
    static string[] s_bigText3 =
    {
        "I could write a thousand poems about you. You inspire me to no end. My world has become a bigger, brighter place because of you.",
        "I don't just go to the cafe because you bake my favorite sweets for me. I really really love spending time with you! I like soooo much!",
        "I may look lazy. But if it's for you, I will do anything. Of course I'll help out the person I like. You know you can depend on me right?",
        "You know I don't just hang around you because I think you look beautiful right? You also have a good heart. I think that's where your real beauty lies.",
        "My love for you is stronger than I am! I feel like nothing can bring me down when you're around! Thank you for being my inspiration to celebrate life!",
        "You know spending time with you makes me happier than finding out my latest experiment works! I really like you! That is one fact that I know to be true!",
        "Whoa! Did you just beat my high score in my favorite game? Guess I've got some serious competition here! I knew you were a keeper! ",
        "Let me make you dinner! I've always wanted to serve you a full course meal! I'll make an amazing meal befitting someone as amazing as you!",
        "If anybody causes you any trouble, don't hesitate to come to me! I'll show them what it means to mess with someone important to me!",
        "You're really supportive of me and my basketball dreams.  I also want to support you in all the things that you do. I'm always here for you!",
        "How lucky am I, as a prince, to have a princess who supports me and goes to every one of my plays? Clearly I am the luckiest man in all the kingdom!",
        "Hey! Wanna go out with me? Not to anything mascot or goat-related! Promise! Just a real nice, normal date! What do you say? Ba-- I mean, yep!",
        "I've got a big family gathering soon. It's going to be a really entertaining event! I'd be glad if you'd be my date! I'll introduce you to everybody!",
        "Would you like it if we spend time together outside of school? As more than just a lady and her butler? I think I would also like that very much. ",
        "I know I'm always busy with my student council work. But please don't hesitate to come spend time with me. Your company truly makes me happy.",
        "Despite my messy hair and clothes, you still talked to me and spent time with me. You never thought I was strange or creepy. I'm glad the person I like is a kind-hearted human being.",
        "It's so nice just spending the day talking to you like this. These are my favorite moments. Just being able to hang out and get to know the person I like.",
        "Listening to my favorite records with you is definitely one of my favorite things to do. It's always a pleasure to be in good company while listening to good music. I hope we do this more often!",
        "Meeting you was a little bit unexpected, and falling for you even more so. But no matter how complicated our situation is, I don't regret any second of it.",
        "Know that I'm always here for you. Just as I was then, I forever will be from now on. I'll never leave your side again. You are my most important person.",
        "Darling, it would be my greatest joy to take care of you. Being able to give you strength would truly make me happy. And I'm not just saying that because you're my patient.",
        "Hey. Will you go out on a date with me? I just want to talk to you over dinner and maybe catch a movie. I want to have the chance to show you that I'm serious about you.",
        "Do you believe in true love? Well, I do. It's the only thing that explains what I feel when I look at you. ",
        "I really like you, you know. I hope you feel the same way about me. I'd do anything for you to be mine and mine alone. ",
        "Thank you for attending my last archery competition. It really meant a lot to me that you were there. I won that trophy to impress you! Did it work?",
        "If you need anything from me, just say the word. I will do all that I can to be of service to you. You are my number one priority. Everything else is secondary.",
        "You know what's more important to my work? You, of course. Choose any day of the week and I'll take a day off. We can go somewhere together, just the two us.",
        "Honestly speaking, I love spending time with you. You are my favorite person, my number one. My only one. I hope that you realize that in my heart you are always in first place.",
    };
    //
    // Public Methods
    //
    public override void LoadResources()
    {

    }

    /// <summary>
    /// Defers to the shared loader's finished flag; LoadResources above queues nothing of its own.
    /// </summary>
    public override bool HasLoadedResources()
    {
        return ResourceLoader.HasFinishedLoading;
    }

    //
    // Protected Methods
    //
    protected override bool _HasInitializeScene()
    {
        // Both checks are needed: m_instance is set only near the end of _InitializeScene, and
        // m_rootObj only when the root prefab resource is returned.
        if ((m_instance != null) && (m_rootObj != null))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects at least three parameters: tutorial flag, replay flag and character index, plus an
    /// optional fourth. With fewer, it returns before loading anything and the scene stays
    /// uninitialised. The unboxing casts throw if a parameter has a different type. Saved progress
    /// is one segment count per character: count / 3 gives levels cleared and count % 3 the
    /// segments on the current bar. For example, 14 gives 4 levels and 2 segments.
    /// </summary>
    protected override void _InitializeScene(params object[] param)
    {
        if (param.Length < 3)
        {
            return;
        }
        b_isTutorial = (bool)param[0];
        b_isReplayTutorial = (bool)param[1];
        m_senpaiIndex = (int)param[2];
        // The fourth parameter is optional. When it is absent, b_isFromGameScene stays true and
        // exits pop two scenes.
        if(param.Length >3)
        { 
            b_isFromGameScene = (bool)param[3];
        }

        // Every scene object below is a child of this instantiated root, found by path with
        // FindChild.
        m_rootObj = ResourceLoader.GetResource(PrefabID.InteractionRoot, true);
        b_hasCompletedHeartForToday = DataManager.Instance.HasSenpaiInteractionHeart(m_senpaiIndex);
        bool b_hasCompletedCafeTutorial = DataManager.Instance.HasSenpaiInteractionCafe(m_senpaiIndex);
        // This PlayerPrefs key only records whether the first-time love-mode overlay has been
        // shown for this character.
        b_loveModeTutorialDone = PlayerPrefs.HasKey("FirstSLM" + m_senpaiIndex.ToString());

        Character currentSenpai = CharacterManager.Instance.CharacterList[m_senpaiIndex];
        m_newVisitNum = currentSenpai.VisitCount;
        // A new visit exists when the saved last-visit number is below the character's current
        // visit count. For example, saved 4 and VisitCount 5 allow one more rubbed segment.
        b_canPlayBecauseNewVisit = (DataManager.Instance.GetSenpaiLastVisitNum(m_senpaiIndex) < m_newVisitNum);

        // Cheat builds ignore the daily, cafe and visit limits, so every mode can be reached on
        // each entry.
        if (GameParam.IsCheatBuild)
        {
            b_hasCompletedHeartForToday = false;
            b_hasCompletedCafeTutorial = false;
            b_canPlayBecauseNewVisit = true;
        }

        int heartSegments = DataManager.Instance.GetSenpaiHeartSegments(m_senpaiIndex);

        // Clear Up Previous Inappropriate Unlock Bug
        if (!DataManager.Instance.IsSenpaiConsecutiveInteractionPlayer(m_senpaiIndex))
        {
            // When the character is not flagged as a consecutive interaction player, a stored 21
            // (seven full levels) is lowered to 18 and saved. 18 loads as six levels and an empty
            // bar.
            if (heartSegments == 21)
            {
                heartSegments = 18;
                DataManager.Instance.SetSenpaiHeartSegments(m_senpaiIndex, heartSegments);
            }
        }

        // Integer division; for example, 20 segments gives 6 levels cleared and, below, 2 segments
        // on the bar.
        int heartSegmentsCleared = heartSegments / 3;

        // Overwrite set tutorial forcefully
        if (b_isReplayTutorial)
        {
            // Replay clears every limit and loads as zero progress. The stored data is not changed
            // here, and _OnRubbingHearts skips its saves while replaying.
            b_hasCompletedHeartForToday = false;
            b_hasCompletedCafeTutorial = false;
            b_canPlayBecauseNewVisit = true;
            heartSegments = 0;
            heartSegmentsCleared = 0;
        }

        if (m_rootObj != null)
        {
            // Fits the root to the screen before the backgrounds and covers below are scaled
            // against Screen.width and Screen.height.
            UILib.AutoPositionOnScreen(m_rootObj);

            UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("bg"), new Vector3(Screen.width, Screen.height, 1));
            UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("cover"), new Vector3(Screen.width, Screen.height, 1));
            UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("whiteCover"), new Vector3(Screen.width, Screen.height, 1));
            UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("MIDDLE_CENTER/Complete/cover"), new Vector3(Screen.width, Screen.height, 1));
            UtilityLib.SetLossyScale(m_rootObj.transform.FindChild("MIDDLE_CENTER/Info Popup/bg"), new Vector3(Screen.width, Screen.height, 1));

            Transform textRoot = m_rootObj.transform.FindChild("MIDDLE_CENTER/text_root");
            m_makeDokiText = m_rootObj.transform.FindChild("UPPER_CENTER/MakeDokiDokiTMP").gameObject;
            m_blushText = m_rootObj.transform.FindChild("UPPER_CENTER/BlushTMP").gameObject;
            m_toContinueText = textRoot.FindChild("ToContinueTMP").gameObject;
            m_oneADayText = textRoot.FindChild("OneADayTMP").gameObject;
            m_7HeartsText = textRoot.FindChild("7HeartsTMP").gameObject;
            m_cafeSpecialText = textRoot.FindChild("CafeSpecialTMP").gameObject;
            m_SLMText = textRoot.FindChild("SuperLoveModeTMP").gameObject;

            // Hearts
            m_heartHeader = m_rootObj.transform.FindChild("UPPER_CENTER/header");
            // The level label is optional; _UpdateLevelCount returns without doing anything when
            // no TextMesh was found.
            Transform text = m_rootObj.transform.FindChild("UPPER_CENTER/header/level/text");
            if (text != null)
            {
                m_currentLevelTextMesh = text.GetComponent<TextMesh>();
            }
            // Flash and fill sprites that only the tutorial uses to draw attention to the bar.
            m_lightFlash = m_heartHeader.FindChild("bar/tutorial_stuff/light_flash");
            m_darkFlash = m_heartHeader.FindChild("bar/tutorial_stuff/dark_flash");
            m_fuschiaFlash = m_heartHeader.FindChild("bar/tutorial_stuff/fuschia_flash");
            m_fuschiaFlash2 = m_heartHeader.FindChild("bar/tutorial_stuff/fuschia_flash2");
            m_fuschiaFill = m_heartHeader.FindChild("bar/tutorial_stuff/fuschia_fill");

            m_barLevel = m_heartHeader.FindChild("level");

            // m_filledHearts must be set before _UpdateLevelCount, which reads it to write the
            // label.
            m_filledHearts = heartSegmentsCleared;
            _UpdateLevelCount();

            // Segments already on the current bar, 0 to 2.
            m_heartBarFilled = heartSegments % 3;

            Transform heartHolder = m_rootObj.transform.FindChild("MIDDLE_CENTER/hearts_root");
            // Each heart gets a button with no click action. Charging happens through touch
            // movement in _OnRubbingHearts, and the button is enabled only while its heart is the
            // active one.
            for (int i = 0; i < heartHolder.childCount; ++i)
            {
                m_heartsToTap.Add(heartHolder.GetChild(i));
                UIButton button = UILib.AddDefaultButton(heartHolder.GetChild(i), null);
                Transform bubble = heartHolder.GetChild(i);
                SVGRenderer renderer = bubble.GetComponent<SVGRenderer>();
                if (renderer != null)
                {
                    button.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, renderer.vectorGraphics);
                }
                m_heartsButtons.Add(button);
            }
            Transform rayHolder = m_rootObj.transform.FindChild("MIDDLE_CENTER/heartray_root");
            // Rays are collected in child order so ray i pairs with heart i.
            for (int i = 0; i < rayHolder.childCount; ++i)
            {
                m_heartRays.Add(rayHolder.GetChild(i));
            }
            // Every heart starts disabled; _PickRandomHeart enables only the one it shows.
            for (int i = 0; i < m_heartsButtons.Count; ++i)
            {
                m_heartsButtons[i].IsEnabled = false;
            }
            m_fingerGuide = m_rootObj.transform.FindChild("MIDDLE_CENTER/fingerGuide");
            m_barMoving = m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/bar_inner_moving");


            // An empty bar aims at the first segment, 25. A partly filled bar restores both charge
            // and target. For example, 1 segment gives current 25 and target 50, hides the static
            // inner bar and sets the moving bar's x scale to two thirds of its prefab value. 2
            // segments set the scale to 0.3 instead.
            m_barChargeTarget = 25f;
            if (m_heartBarFilled > 0)
            {
                if (m_heartBarFilled < 3)
                {
                    if (heartSegmentsCleared < 7)
                    {
                        m_barChargeCurrent = m_heartBarFilled * 25;
                        m_barChargeTarget = ((m_heartBarFilled + 1) * 25);
                        UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/bar_inner"), false);
                        m_barMoving.localScale = new Vector3(m_barMoving.localScale.x - m_barMoving.localScale.x * (m_heartBarFilled / 3.0f), 1.015f, 1);
                        if (m_heartBarFilled == 2)
                        {
                            m_barMoving.localScale = new Vector3(0.3f, 1.015f, 1.0f);
                        }
                    }
                }
            }
            // Cover and OK button shared by the tutorial overlays and the first-time love-mode
            // overlay.
            m_cover = m_rootObj.transform.FindChild("cover");
            m_okButton = m_rootObj.transform.FindChild("MIDDLE_CENTER/buttons/ok");
            m_okButtonPressed = m_rootObj.transform.FindChild("MIDDLE_CENTER/buttons/ok_pressed");
            // The pressed object gets the callback; its hover delegates hide and re-show
            // m_okButton over it.
            UIButton okPressButton = UILib.AddDefaultButton(m_okButtonPressed, _OnPressOk);
            okPressButton.HoverOverDeleg = _OnHoverOk;
            okPressButton.HoverOffDeleg = _OnOffOk;
            m_heartsSparkles = m_rootObj.transform.FindChild("MIDDLE_CENTER/heartsSparkles");

            // Buying of Cake
            m_buyButton = m_rootObj.transform.FindChild("UPPER_RIGHT/buttons/buy button");
            // Header buy button, showing the pressed wooden graphic while pressed; _OnPressBuy
            // decides what the press does from m_state.
            UIButton buyButton = UILib.AddDefaultButton(m_buyButton, _OnPressBuy);
            SVGAsset asset = UnityEngine.Resources.Load<SVGAsset>("Source/UI/General/btn_wooden_square_pressed");
            buyButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, asset);
            m_buyPopup = m_rootObj.transform.FindChild("MIDDLE_CENTER/Popup");
            // The popup is positioned on screen, then its bg is scaled to the screen and moved to
            // the world origin so it covers the whole view whatever the popup's offset.
            UILib.AutoPositionOnScreen(m_buyPopup);
            UtilityLib.SetLossyScale(m_buyPopup.transform.FindChild("bg"), new Vector3(Screen.width, Screen.height, 1));
            m_buyPopup.transform.FindChild("bg").position = Vector3.zero;

            // Info Button
            m_infoButton = UILib.AddDefaultButton(m_buyPopup.FindChild("info button"), _OnCakeInfoPress);

            // Info Popup
            m_infoPopup = m_rootObj.transform.FindChild("MIDDLE_CENTER/Info Popup");
            UILib.AddDefaultButton(m_infoPopup.FindChild("ok button"), _OnPressInfoOK);
            UtilityLib.SetLossyScale(m_infoPopup.transform.FindChild("bg"), new Vector3(Screen.width, Screen.height, 1));
            m_infoPopup.transform.FindChild("bg").position = Vector3.zero;
            // m_infoText is cached here. _CreateInfoPanel looks it up again only if it is still
            // null.
            if ((m_infoPopup != null) && (m_infoText == null))
            {
                m_infoText = m_infoPopup.FindChild("popup/label").GetComponent<TextMeshPro>();
            }
            UtilityLib.SafeSetActive(m_infoPopup, false);

            // Buy Text Group - Off for Default
            m_buyTextGroup = m_rootObj.transform.FindChild("MIDDLE_CENTER/Popup/popup/buyTextGroup");
            // Hidden by default. The normal-play buy path shows it only when the player has at
            // least 80 gems.
            UtilityLib.SafeSetActive(m_buyTextGroup, false);

            // Cake Draggable - 2 Main Components(Expose to Activation)
            m_cakeRoot = m_rootObj.transform.FindChild("MIDDLE_CENTER/cake");
            // The cake button's click does nothing. A drag starts from its hover-over callback,
            // which sets b_isDragging, and its starting world position is stored for every later
            // reset.
            m_cakeButton = UILib.AddDefaultButton(m_cakeRoot.FindChild("cake"), _OnCakePress);
            m_cakeButtonInitPos = m_cakeButton.transform.position;
            m_cakeButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics);
            m_cakeButton.HoverOverDeleg = _OnCakeOver;
            m_cakeButton.HoverOffDeleg = _OnCakeOff;
            m_cakeToDrag = m_rootObj.transform.FindChild("MIDDLE_CENTER/cake/cake");
            // Translucent ghost cake that demonstrates the drag from the start position to the
            // head glow.
            m_cakeAlpha = m_rootObj.transform.FindChild("MIDDLE_CENTER/cake/cake_alpha");

            // Tutorial Complete Popup
            m_tutorialComplete = m_rootObj.transform.FindChild("MIDDLE_CENTER/Complete");
            // The completion popup's continue button opens SenpaiScene as the tutorial; the help
            // frame's links take the same path with false.
            UILib.AddDefaultButton(m_tutorialComplete.FindChild("continue button"), delegate ()
            {
                _OnContinuePress(true);
            });

            // Exit Button
            m_backButton = m_rootObj.transform.FindChild("UPPER_LEFT/back button");
            // Back button with a pressed-sprite swap; _OnPressBack ignores it during the first
            // tutorial.
            UIButton backButton = UILib.AddDefaultButton(m_backButton, _OnPressBack);
            backButton.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null,
                ResourceLoader.GetResource(SVGAssetID.BackButtonPress));

            // Heart explosions
            m_explosionRoot = m_rootObj.transform.FindChild("MIDDLE_CENTER/explosion");
            // Second burst root; _HeartExplosion2 reparents it away from MIDDLE_CENTER.
            m_explosion2Root = m_rootObj.transform.FindChild("MIDDLE_CENTER/explosion2");
            // SpriteRenderer of the white cover, so _Transformation can animate its colour alpha
            // directly.
            m_whiteCover = m_rootObj.transform.FindChild("whiteCover").GetComponent<SpriteRenderer>();

            // Tap to exit
            m_textSpace = m_rootObj.transform.FindChild("LOWER_CENTER/text_space");

            // Super Love Mode
            m_superLoveMode = m_rootObj.transform.FindChild("MIDDLE_CENTER/SuperLoveMode");
            // Love-mode header that replaces the normal one; m_barMovingLoveMode is its inner bar,
            // scaled 1 − charge/75 by _UpdateInput.
            m_headerLoveMode = m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode");
            m_barMovingLoveMode = m_headerLoveMode.FindChild("bar/bar_inner_moving");

            // Complete Hearts Animations Holder
            m_heartsForRubbing = m_rootObj.transform.FindChild("STORAGE/Hearts");
        }

        // Create managers
        if (GameManager.Instance == null)
        {
            // Creates the game and character managers if they do not exist yet; the outfit lookup
            // below needs CharacterManager.
            UtilityLib.CreateManager<GameManager>(this);
        }

        if (CharacterManager.Instance == null)
        {
            UtilityLib.CreateManager<CharacterManager>(this);
        }

        // Get senpai and equip it
        PrefabID senpaiOutfitID = CharacterManager.Instance.GetCharacterFromIndex(m_senpaiIndex).CharacterOutfitList[0];
        // The first outfit prefab is placed under senpai_spot at 1.3× scale with its Animator
        // speed set to 0, freezing the pose so faces and the head rotation can be layered on.
        GameObject senpaiObject = ResourceLoader.GetResource(senpaiOutfitID, true);
        senpaiObject.transform.parent = m_rootObj.transform.FindChild("LOWER_CENTER/senpai_spot");
        senpaiObject.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
        senpaiObject.GetComponent<Animator>().speed = 0f;
        m_senpaiTransform = senpaiObject.transform;

        SVGAssetID senpaiHeadGear = CharacterManager.Instance.GetCharacterFromIndex(m_senpaiIndex).CharacterHeadGearList[0][0];
        // Characters 8, 11 and 15 use the second head graphic of their first head-gear set; all
        // others use the first.
        if ((m_senpaiIndex == 8) || (m_senpaiIndex == 11) || (m_senpaiIndex == 15))
        {
            senpaiHeadGear = CharacterManager.Instance.GetCharacterFromIndex(m_senpaiIndex).CharacterHeadGearList[0][1];
        }
        m_senpaiTransform.transform.FindChild("torso/head").GetComponent<SVGRenderer>().vectorGraphics = ResourceLoader.GetResource(senpaiHeadGear);

        // Fix senpaiLayering
        _FixSenpaiLayering(senpaiObject);

        // Heart Charges
        if (m_headGlow == null)
        {
            // Glow found under senpai_spot and hidden until a buy popup places it as the cake
            // target.
            m_headGlow = m_rootObj.transform.FindChild("LOWER_CENTER/senpai_spot/glow");
            UtilityLib.SafeSetActive(m_headGlow, false);
        }

        // Are we treating this as a tutorial?
        if (b_isTutorial || b_isReplayTutorial)
        {
            // When only the replay flag is set, the !b_isTutorial block below also runs. With
            // progress zeroed, it replaces this state with MINIGAME_TAPPING and picks another
            // random heart.
            m_state = State.TUTORIAL_START;
            _PickRandomHeart(UnityEngine.Random.Range(0, 12)); // RandomHeart starts from 0, but size is always one more.
            UtilityLib.SafeSetActive(m_fingerGuide, true);
            UtilityLib.SafeSetActive(m_makeDokiText, true);
            UtilityLib.SafeSetActive(m_backButton, false);
        }
        if (!b_isTutorial)
        {
            // Did we already complete the 7 hearts?
            if (m_filledHearts >= 7)
            {
                // Seven or more levels go straight to rubbing with no intro transition: the bar is
                // emptied, the love-mode header replaces the normal one, the character object is
                // hidden and the illustration is loaded.
                m_heartBarFilled = 0;
                m_barChargeCurrent = 0;
                UtilityLib.SafeSetActive(m_headerLoveMode, true);
                UtilityLib.SafeSetActive(m_heartHeader, false);
                UtilityLib.SafeSetActive(senpaiObject, false);
                // Make first heart of heart bar BELOW.
                m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/colored_bars/0").GetComponent<SVGRenderer>().sortingOrder = 891;
                _SwitchFace(0, false);
                _AddSenpaiCG();
                // The love-mode finger guide shows until the first-time overlay has been seen for
                // this character.
                if (!b_loveModeTutorialDone)
                {
                    UtilityLib.SafeSetActive(m_fingerGuide, true);
                }
                m_state = State.LOVEMODE_RUBBING;
            }
            else
            {
                m_state = State.MINIGAME_TAPPING;
                // Already rewarded today: shows the completed look, with sparkles, a smiling face
                // with sound, the filled bubble and the moving bar at x scale 0 (full), and no
                // heart to rub.
                if (b_hasCompletedHeartForToday || (heartSegments > 20))
                {
                    UtilityLib.SafeSetActive(m_heartsSparkles, true);
                    UtilityLib.SafeSetActive(m_heartHeader, true);
                    if (!b_hasCompletedCafeTutorial)
                    {
                        UtilityLib.SafeSetActive(m_buyButton, true);
                        // The buy button stays offered until a cafe purchase is stored for this
                        // character.
                        m_buyButton.FindChild("text").GetComponent<TextMesh>().text = "\n吃";
                        m_buyButton.FindChild("text/text").GetComponent<TextMesh>().text = "\n吃";
                    }
                    AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 2f, 2.5f);
                    _SwitchFace(1, true, true);
                    UtilityLib.SafeSetActive(m_activeHeartToTap, false);
                    UtilityLib.SafeSetActive(m_activeHeartRay, false);
                    m_barMoving.localScale = new Vector3(0f, 1.015f, 1f);
                    UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/bar_inner"), false);
                    UtilityLib.SafeSetActive(m_heartHeader.transform.FindChild("bar/bubble/filled"), true);
                    m_blushCountdown = 2f;
                }
                else if (!b_canPlayBecauseNewVisit)
                {
                    // No new visit since the last earned segment: the same smiling view, but the
                    // bar keeps the charge restored above.
                    UtilityLib.SafeSetActive(m_heartsSparkles, true);
                    AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 2f, 2.5f);
                    _SwitchFace(1, true, true);
                    UtilityLib.SafeSetActive(m_activeHeartToTap, false);
                    UtilityLib.SafeSetActive(m_activeHeartRay, false);
                    UtilityLib.SafeSetActive(m_heartHeader, true);
                    if (!b_hasCompletedCafeTutorial)
                    {
                        UtilityLib.SafeSetActive(m_buyButton, true);
                        m_buyButton.FindChild("text").GetComponent<TextMesh>().text = "\n吃";
                        m_buyButton.FindChild("text/text").GetComponent<TextMesh>().text = "\n吃";
                    }
                }
                else
                {
                    // New visit: the header shows and a random heart is placed to rub.
                    UtilityLib.SafeSetActive(m_heartHeader, true);
                    if (!b_hasCompletedCafeTutorial)
                    {
                        UtilityLib.SafeSetActive(m_buyButton, true);
                        m_buyButton.FindChild("text").GetComponent<TextMesh>().text = "\n吃";
                        m_buyButton.FindChild("text/text").GetComponent<TextMesh>().text = "\n吃";
                    }
                    _PickRandomHeart(UnityEngine.Random.Range(0, 12)); // RandomHeart selected
                }
            }
        }

        // Tutorial Hint
        Transform infoButtonTrans = m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/infoButton");

        if (infoButtonTrans != null)
        {
            // The header's info button opens the two-page help frame.
            m_senpaiIIButton = UILib.AddDefaultButton(infoButtonTrans, _ShowInteractionInfoPopUp);
        }

        m_senpaiIIFrame = m_rootObj.transform.FindChild("MIDDLE_CENTER/SenpaiInteractionInfo");

        if (m_senpaiIIFrame != null)
        {
            // The help frame's OK button turns the page, then closes the frame, through
            // _SenpaiIIOKButton.
            m_senpaiIIOKButton = m_senpaiIIFrame.FindChild("ok button");

            UIButton senpaiIIOKBtn = UILib.AddDefaultButton(m_senpaiIIOKButton, _SenpaiIIOKButton);

            if (senpaiIIOKBtn != null)
            {
                senpaiIIOKBtn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null,
                    ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));
            }

            // Control over 2 pages
            m_senpaiIIpage1 = m_senpaiIIFrame.FindChild("popup/page1");
            // Page 2 holds three link targets that all lead to the character scene.
            m_senpaiIIpage2 = m_senpaiIIFrame.FindChild("popup/page2");

            // Making Interaction Hint Go To Next Page (Top) with 3 buttons
            Transform senpaiIITransformTop = m_senpaiIIFrame.FindChild("popup/page2/labelButton");

            if (senpaiIITransformTop != null)
            {
                // These targets call _ProceedToSenpaiPage, which opens the character scene as a
                // non-tutorial child; this scene exits when that child returns.
                UILib.AddDefaultButton(senpaiIITransformTop, _ProceedToSenpaiPage);
            }

            Transform senpaiIITransformLeft = m_senpaiIIFrame.FindChild("popup/page2/iconA");
            if (senpaiIITransformLeft != null)
            {
                UILib.AddDefaultButton(senpaiIITransformLeft, _ProceedToSenpaiPage);
            }

            Transform senpaiIITransformRight = m_senpaiIIFrame.FindChild("popup/page2/iconB");
            if (senpaiIITransformRight != null)
            {
                UILib.AddDefaultButton(senpaiIITransformRight, _ProceedToSenpaiPage);
            }

            // Starts on page 1 with the frame hidden; _SenpaiIIOKButton restores this same layout
            // when it closes the frame.
            UtilityLib.SafeSetActive(m_senpaiIIpage1, true);
            UtilityLib.SafeSetActive(m_senpaiIIpage2, false);

            UtilityLib.SafeSetActive(m_senpaiIIFrame, false);
        }

        // Completed 7 Hearts, Can still play minigame
        // Tutorial can't check for button, since you won't get here.
        if (b_isTutorial || (m_filledHearts >= 7))
        {
            // The help button is hidden in the first tutorial and once love mode is reached.
            UtilityLib.SafeSetActive(m_senpaiIIButton.transform, false);
        }

        // Update current scene
        // If previous scene was the HOME SCENE, we add a fade
        if (TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN)
        {
            // Fades back in only when the previous transition left the screen black.
            TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT);
        }
        // Set near the end so _HasInitializeScene reports true only after everything above has
        // run.
        m_instance = this;

        // TAKE CARE OF DEPTH TO PUT INTERACTIONS SCENE ON TOP
        if (GameScene.Instance != null)
        {
            // The game scene's root is hidden so this scene draws on top; _DisposeScene shows it
            // again.
            GameScene.Instance.Root.SetActive(false);
        }
    }

    /// <summary>
    /// Each frame, the state handler runs first and the shared helpers after it, so _UpdateInput
    /// reads this frame's touch after handlers such as _RubbingEffects have used the stored one.
    /// </summary>
    protected override void _UpdateScene(float dt)
    {
        // Returning here freezes every timer and touch handler, including the bursts and throbs,
        // until the help frame is closed.
        if (m_senpaiIIFrame.gameObject.activeSelf) return; // Pause until senpaiII popup is closed
        switch (m_state)
        {
            case State.TUTORIAL_START:
                // The tutorial start flashes the empty bar, pulses the heart ray, and leaves
                // charging to _UpdateInput.
                _LightDarkFlash(dt);
                _AdjustSenpaiPosition();
                _HeartRaysAnimation(dt);
                break;

            case State.TUTORIAL_TAPPING:
                break;

            case State.TUTORIAL_EXPLODE:
                break;

            case State.TUTORIAL_BLUSH:
                _BlushCountdown(dt);
                break;

            case State.TUTORIAL_REVISIT:
                _FuschiaFlash(dt);
                break;

            case State.TUTORIAL_HEARTS:
                _FillHearts(dt);
                break;

            case State.TUTORIAL_HEARTBAR:
                _HeaderTutorial(dt);
                break;

            case State.TUTORIAL_CAFESPECIAL:
                _BuyTutorial(dt);
                break;

            case State.TUTORIAL_CAFEBUY:
                // In the tutorial the ghost cake loops without pause through _CakeTutorial,
                // because the idle demo inside _CakeDrag only runs in MINIGAME_CAKEDRAG.
                _CakeTutorial(dt);
                _CakeDrag(dt);
                _CheckCakePosition(dt);
                break;

            case State.TUTORIAL_EATINGDONE:
                _EatingDone(dt);
                break;

            case State.TUTORIAL_FINISH:
                _StarAnimation(dt);
                break;

            case State.MINIGAME_TAPPING:
                _AdjustSenpaiPosition();
                _HeartRaysAnimation(dt);
                _CheckExitScene();
                // Keeps the buy button visible in the tapping state for as long as no cafe
                // purchase is stored for this character.
                if (m_buyButton != null && m_buyButton.gameObject.activeSelf == false && !DataManager.Instance.HasSenpaiInteractionCafe(m_senpaiIndex))
                {
                    UtilityLib.SafeSetActive(m_buyButton, true);
                }

                // With today's heart done, moving touches draw the rubbing trail, and a held touch
                // changes the face every 1 to 2.5 s.
                if (b_hasCompletedHeartForToday)
                {
                    _RubbingEffects(dt);
                    if (TapHandler.TouchCount > 0)
                    {
                        if (m_changeFaceTimer > 0f)
                        {
                            m_changeFaceTimer -= dt;
                        }
                        else
                        {
                            // Range(0, 4) returns 0 to 3: the neutral face without blush, or
                            // smile, pout or gasp, each with blush and sound.
                            int faceSelect = UnityEngine.Random.Range(0, 4);
                            switch (faceSelect)
                            {
                                case 0:
                                    _SwitchFace(0, true);
                                    break;
                                case 1:
                                    _SwitchFace(1, true, true);
                                    break;
                                case 2:
                                    _SwitchFace(2, true, true);
                                    break;
                                case 3:
                                    _SwitchFace(3, true, true);
                                    break;
                            }
                            m_changeFaceTimer = UnityEngine.Random.Range(1f, 2.5f);
                        }
                    }
                }
                break;

            case State.MINIGAME_BLUSH:
                _BlushCountdown(dt);
                break;

            case State.MINIGAME_CAKEDRAG:
                _CakeDrag(dt);
                _CheckCakePosition(dt);
                break;

            case State.MINIGAME_EATINGDONE:
                _EatingDone(dt);
                break;

            case State.LOVEMODE_INTRO:
                _Transformation(dt);
                break;

            case State.LOVEMODE_RUBBING:
                _RubbingTutorial(dt);
                _RubbingAnimations(dt);
                _RubbingEffects(dt);
                break;
            case State.LOVEMODE_TEXT:
                break;
            default:
                break;
        }
        // State Independent Anyways
        _ExplosionAnimation(dt);
        _ExplosionAnimation2(dt);
        _UpdateInput(dt);
        _ShowFingerGuide(dt);
        _LevelThrob(dt);
        _HeartThrob(dt);
    }

    protected override void _PauseScene()
    {
        // Does nothing for now
    }

    protected override void _UnpauseScene()
    {
        // Runs when a SenpaiScene child opened from this scene returns. The root hidden by
        // _OnContinuePress is shown, this scene exits (twice when entered from the game scene),
        // and a black fade left by the child is reversed.
        if (b_isTutorialEnd)
        {
            // Exits the Home Scene
            Root.SetActive(true);
            _OnTutorialFinish();
            b_isTutorialEnd = false;

            // Enter Transition if needed
            if (TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN)
            {
                TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT);
            }
        }
    }

    protected override void _DisposeScene()
    {
        // Shows the game scene root again that _InitializeScene hid.
        if (GameScene.Instance != null)
        {
            GameScene.Instance.Root.SetActive(true);
        }
    }

    private void _LightDarkFlash(float dt)
    {
        // While the bar has no charge, the light and dark flashes swap every 0.5 s. If the light
        // one is off it turns on; otherwise, when the dark one is off, it turns on and the light
        // one off. Any charge hides both.
        if (m_barChargeCurrent == 0)
        {
            if ((m_lightFlash.gameObject.activeSelf == false) && (m_flashTimer <= 0))
            {
                UtilityLib.SafeSetActive(m_lightFlash, true);
                UtilityLib.SafeSetActive(m_darkFlash, false);
                m_flashTimer = 0.5f;
            }
            else if ((m_darkFlash.gameObject.activeSelf == false) && (m_flashTimer <= 0))
            {
                UtilityLib.SafeSetActive(m_lightFlash, false);
                UtilityLib.SafeSetActive(m_darkFlash, true);
                m_flashTimer = 0.5f;
            }
        }
        else
        {
            UtilityLib.SafeSetActive(m_darkFlash, false);
            UtilityLib.SafeSetActive(m_lightFlash, false);
        }
        if (m_flashTimer > 0)
        {
            m_flashTimer -= dt;
        }
    }
    private void _FuschiaFlash(float dt)
    {
        // Same 0.5 s swap between the two fuchsia flashes, run only during TUTORIAL_REVISIT.
        if ((m_fuschiaFlash.gameObject.activeSelf == false) && (m_flashTimer <= 0))
        {
            UtilityLib.SafeSetActive(m_fuschiaFlash, true);
            UtilityLib.SafeSetActive(m_fuschiaFlash2, false);
            m_flashTimer = 0.5f;
        }
        else if ((m_fuschiaFlash2.gameObject.activeSelf == false) && (m_flashTimer <= 0))
        {
            UtilityLib.SafeSetActive(m_fuschiaFlash, false);
            UtilityLib.SafeSetActive(m_fuschiaFlash2, true);
            m_flashTimer = 0.5f;
        }
        if (m_flashTimer > 0)
        {
            m_flashTimer -= dt;
        }
    }
    /// <summary>
    /// Puts every body part on layer 5, Unity's built-in UI layer, with sorting orders 800 to 807.
    /// The right shoulder, arm and hand (805 to 807) draw over the head (804) and torso (803),
    /// while the left side and legs (800 to 802) draw behind, all below the overlays at 830 and
    /// above.
    /// </summary>
    private void _FixSenpaiLayering(GameObject charObj)
    {
        if (charObj == null)
        {
            return;
        }
        charObj.transform.FindChild("torso").GetComponent<SVGRenderer>().sortingOrder = 803;
        charObj.transform.FindChild("torso").gameObject.layer = 5;
        charObj.transform.FindChild("torso/head").GetComponent<SVGRenderer>().sortingOrder = 804;
        charObj.transform.FindChild("torso/head").gameObject.layer = 5;
        charObj.transform.FindChild("torso/rightShoulder") .GetComponent<SVGRenderer>().sortingOrder = 805;
        charObj.transform.FindChild("torso/rightShoulder") .gameObject.layer = 5;
        charObj.transform.FindChild("torso/rightShoulder/rightArm") .GetComponent<SVGRenderer>().sortingOrder = 806;
        charObj.transform.FindChild("torso/rightShoulder/rightArm") .gameObject.layer = 5;
        charObj.transform.FindChild("torso/rightShoulder/rightArm/rightHand") .GetComponent<SVGRenderer>().sortingOrder = 807;
        charObj.transform.FindChild("torso/rightShoulder/rightArm/rightHand") .gameObject.layer = 5;
        charObj.transform.FindChild("torso/leftShoulder") .GetComponent<SVGRenderer>().sortingOrder = 802;
        charObj.transform.FindChild("torso/leftShoulder") .gameObject.layer = 5;
        charObj.transform.FindChild("torso/leftShoulder/leftArm") .GetComponent<SVGRenderer>().sortingOrder = 801;
        charObj.transform.FindChild("torso/leftShoulder/leftArm") .gameObject.layer = 5;
        charObj.transform.FindChild("torso/leftShoulder/leftArm/leftHand") .GetComponent<SVGRenderer>().sortingOrder = 800;
        charObj.transform.FindChild("torso/leftShoulder/leftArm/leftHand") .gameObject.layer = 5;

        charObj.transform.FindChild("rightThigh") .GetComponent<SVGRenderer>().sortingOrder = 802;
        charObj.transform.FindChild("rightThigh") .gameObject.layer = 5;
        charObj.transform.FindChild("leftThigh") .GetComponent<SVGRenderer>().sortingOrder = 801;
        charObj.transform.FindChild("leftThigh") .gameObject.layer = 5;
        charObj.transform.FindChild("rightThigh/rightFoot") .GetComponent<SVGRenderer>().sortingOrder = 801;
        charObj.transform.FindChild("rightThigh/rightFoot") .gameObject.layer = 5;
        charObj.transform.FindChild("leftThigh/leftFoot") .GetComponent<SVGRenderer>().sortingOrder = 800;
        charObj.transform.FindChild("leftThigh/leftFoot") .gameObject.layer = 5;
        // The cupid back piece exists only on some outfits, so it is checked before use.
        if (charObj.transform.FindChild("torso/cupid back") != null)
        {
            charObj.transform.FindChild("torso/cupid back").GetComponent<SVGRenderer>().sortingOrder = 800;
            charObj.transform.FindChild("torso/cupid back").gameObject.layer = 5;
        }
    }
    private void _PickRandomHeart(int index)
    {
        // Does nothing once this visit's segment is earned, leaving the current heart as it is.
        if (!b_canPlayBecauseNewVisit)
        {
            return;
        }

        // A repeat of the previous index moves to the next heart and wraps after 11. For example,
        // last 11 and index 11 gives 0, so the same heart never shows twice in a row.
        if (index == m_lastHeartIndex)
        {
            m_currentHeartIndex = index + 1;

            // resetIndex
            if (m_currentHeartIndex > 11)
            {
                m_currentHeartIndex = 0;
            }
        }
        else
        {
            m_currentHeartIndex = index;
        }
        m_lastHeartIndex = m_currentHeartIndex;
        // Reset current active heart
        if (m_heartScaleAnim != null)
        {
            m_heartScaleAnim.Delete();
            m_heartScaleAnim = null;
        }
        if (m_activeHeartToTap != null)
        {
            // The outgoing heart is reset to base scale, hidden and its button disabled before the
            // new one is shown.
            m_activeHeartToTap.localScale = m_baseHeartScale;
            UtilityLib.SafeSetActive(m_activeHeartToTap, false);
            m_activeHeartButton.IsEnabled = false;
        }
        // Reset current active ray
        if (m_activeHeartRay != null)
        {
            UtilityLib.SafeSetActive(m_activeHeartRay, false);
        }

        // Show the new heart and initialize values
        UtilityLib.SafeSetActive(m_heartsToTap[m_currentHeartIndex], true);
        m_heartsToTap[m_currentHeartIndex].localScale = m_baseHeartScale;
        UtilityLib.SafeSetActive(m_heartRays[m_currentHeartIndex], true);

        // The new heart, ray and button become the active triple, and the finger guide moves onto
        // the heart.
        m_activeHeartToTap = m_heartsToTap[m_currentHeartIndex];
        m_activeHeartRay = m_heartRays[m_currentHeartIndex];
        m_activeHeartButton = m_heartsButtons[m_currentHeartIndex];
        m_activeHeartButton.IsEnabled = true;
        m_fingerGuide.localPosition = m_activeHeartToTap.localPosition;
    }

    private void _HeartRaysAnimation(float dt)
    {
        if (m_activeHeartRay == null)
        {
            return;
        }

        // The ray shrinks from 60 to 10 over 1 s, holds for 0.25 s, then restarts at 60. During
        // the hold the timer stays just above 1, so the factor is slightly negative and
        // Vector3.Lerp clamps it to the base scale.
        if (m_heartRayDelay <= 0.0f)
        {
            m_heartRayTimer += dt;
            if (m_heartRayTimer > TIME_PER_HEARTRAY_PULSE)
            {
                m_heartRayDelay = DELAY_PER_HEARTRAY_PULSE;
            }
        }
        else
        {
            m_heartRayDelay -= dt;
            if (m_heartRayDelay <= 0.0f)
            {
                m_heartRayTimer = 0f;
            }
        }
        m_activeHeartRay.localScale = Vector3.Lerp(m_baseHeartRayScale, m_maxHeartRayScale,
            (TIME_PER_HEARTRAY_PULSE - m_heartRayTimer) / TIME_PER_HEARTRAY_PULSE);
    }

    private void _CheckExitScene()
    {
        // The "continue" prompt appears once three segments are counted on the bar and stays
        // latched.
        if (!b_hasSetTapToExit)
        {
            if (m_heartBarFilled >= 3)
            {
                UtilityLib.SafeSetActive(m_textSpace.FindChild("continue"), true);
                b_hasSetTapToExit = true;
            }
        }

        // After the latch, any touch leaves, popping the home scene too when the scene was entered
        // from the game scene.
        if (TapHandler.TouchCount > 0 && b_hasSetTapToExit)
        {
            SceneManager.Instance.ExitCurrentScene();
            if (b_isFromGameScene)
            {
                SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
            }
        }
    }

    private void _HeartExplosion()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Sparkle);
        }
        // Bursts at the active heart's position and resets its charge.
        m_explosionRoot.localPosition = m_activeHeartToTap.transform.localPosition;
        UtilityLib.SafeSetActive(m_explosionRoot.gameObject, true);
        m_currentHeartCharge = 0;

        UtilityLib.SafeSetActive(m_fingerGuide, false);
        // While the bar is at or below 75, a new random heart is picked; _PickRandomHeart skips
        // this once the visit's segment is earned.
        if (m_barChargeCurrent <= m_barChargeMax)
        {
            _PickRandomHeart(UnityEngine.Random.Range(0, 12));
        }
    }
    private void _HeartExplosion2(Transform heart)
    {
        // Reparents the second burst under the given transform so it plays centred there; it stays
        // parented there afterwards.
        m_explosion2Root.parent = heart;
        m_explosion2Root.localPosition = Vector3.zero;
        UtilityLib.SafeSetActive(m_explosion2Root.gameObject, true);
    }

    /// <summary>
    /// Face 0 removes the mouth, bubble and sound object; 1 is smile, 2 pout, 3 gasp and 4 eating.
    /// The blush follows the blush flag and is reparented to the head on every call, and the sound
    /// object shows only when sfx is true.
    /// </summary>
    private void _SwitchFace(int face, bool blush = false, bool sfx = false)
    {
        if(m_blushTrans == null)
        {
            // The blush is found under STORAGE only on first use; later calls reuse the cached
            // transform now under the head.
            m_blushTrans = m_rootObj.transform.FindChild("STORAGE/Expressions/blush");
        }
        UtilityLib.SafeSetActive(m_blushTrans, blush);
        m_blushTrans.parent = m_senpaiTransform.transform.FindChild("torso/head");

        if (m_activeFace != null)
        {
            UtilityLib.SafeSetActive(m_activeFace, false);
            // Characters 0, 3, 4, 5, 9, 11 and 27 keep their mouths in their own subfolder. The
            // old mouth must go back to the folder it came from, because the lookups below find
            // mouths by path.
            string foldername = string.Empty;
            switch (m_senpaiIndex)
            {
                case 0:
                    foldername = "/nerd";
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    foldername = "/art";
                    break;
                case 4:
                    foldername = "/matsuri";
                    break;
                case 5:
                    foldername = "/science";
                    break;
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    foldername = "/basketball";
                    break;
                case 10:
                    break;
                case 11:
                    foldername = "/goat";
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    break;
                case 15:
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 18:
                    break;
                case 19:
                    break;
                case 20:
                    break;
                case 21:
                    break;
                case 22:
                    break;
                case 23:
                    break;
                case 24:
                    break;
                case 25:
                    break;
                case 26:
                    break;
                case 27:
                    foldername = "/swimmer";
                    break;
                default:
                    break;
            }
            // With an empty folder name the mouth returns to the shared mouths folder.
            m_activeFace.parent = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths"+foldername);
        }
        UtilityLib.SafeSetActive(m_activeBubble, false);
        UtilityLib.SafeSetActive(m_activeSfx, false);
        // Shared mouth, bubble and sound object for the chosen face. The characters with their own
        // folder get only the mouth replaced below.
        switch (face)
        {
            case 0:
                m_activeFace = null;
                m_activeBubble = null;
                m_activeSfx = null;
                break;
            case 1:
                m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/smile");
                m_activeBubble = m_rootObj.transform.FindChild("STORAGE/Expressions/bubbles/smile");
                m_activeSfx = m_rootObj.transform.FindChild("STORAGE/Expressions/sfx/smile");
                break;
            case 2:
                m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/pout");
                m_activeBubble = m_rootObj.transform.FindChild("STORAGE/Expressions/bubbles/pout");
                m_activeSfx = m_rootObj.transform.FindChild("STORAGE/Expressions/sfx/pout");
                break;
            case 3:
                m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/gasp");
                m_activeBubble = m_rootObj.transform.FindChild("STORAGE/Expressions/bubbles/gasp");
                m_activeSfx = m_rootObj.transform.FindChild("STORAGE/Expressions/sfx/gasp");
                break;
            case 4:
                m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/eating");
                m_activeBubble = m_rootObj.transform.FindChild("STORAGE/Expressions/bubbles/eating");
                m_activeSfx = m_rootObj.transform.FindChild("STORAGE/Expressions/sfx/eating");
                break;
        }

        // Per-character mouth override for faces 1 to 4; face 0 leaves every slot null.
        switch (m_senpaiIndex)
        {
            case 0:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/nerd/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/nerd/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/nerd/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/nerd/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/art/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/art/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/art/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/art/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 4:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/matsuri/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/matsuri/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/matsuri/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/matsuri/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 5:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/science/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/science/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/science/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/science/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/basketball/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/basketball/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/basketball/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/basketball/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 10:
                break;
            case 11:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/goat/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/goat/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/goat/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/goat/eating");
                        break;
                    default:
                        break;
                }
                break;
            case 12:
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                break;
            case 23:
                break;
            case 24:
                break;
            case 25:
                break;
            case 26:
                break;
            case 27:
                switch (face)
                {
                    case 1:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/swimmer/smile");
                        break;
                    case 2:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/swimmer/pout");
                        break;
                    case 3:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/swimmer/gasp");
                        break;
                    case 4:
                        m_activeFace = m_rootObj.transform.FindChild("STORAGE/Expressions/mouths/swimmer/eating");
                        break;
                }
                break;
        }
        // Each face starts at scale 1 and offset (−10, 15) with the blush at 0.8 scale and the
        // origin, then per-character offsets adjust both. Characters 11 and 25 hide the mouth
        // again. With face 0 none of this runs, so the blush keeps its previous offset.
        if (m_activeFace != null)
        {// Shared Offsets based on face
            UtilityLib.SafeSetActive(m_activeFace, true);
            m_activeFace.parent = m_senpaiTransform.FindChild("torso/head");
            m_activeFace.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_activeFace.localPosition = new Vector3(-10f, 15f, 1f);
            m_blushTrans.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            m_blushTrans.localPosition = new Vector3(0f, 0f, 1f);
            switch (m_senpaiIndex)
            {
                case 0:// Nerd
                    m_activeFace.localPosition = new Vector3(-8f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-5f, 18f, 1f);
                    break;
                case 1://(Young)
                    m_activeFace.localPosition = new Vector3(-10f, 18f, 1f);
                    m_blushTrans.localPosition = new Vector3(-7f, 22f, 1f);
                    break;
                case 2://(Lazy) - No Face
                    m_blushTrans.localPosition = new Vector3(-9f, 18f, 1f);
                    break;
                case 3://(Artist)
                    m_blushTrans.localPosition = new Vector3(-8f, 20f, 1f);
                    break;
                case 4://(Matsuri)
                    m_activeFace.localPosition = new Vector3(-8f, 18f, 1f);
                    m_blushTrans.localPosition = new Vector3(-6f, 20f, 1f);
                    break;
                case 5://(Science)
                    m_activeFace.localPosition = new Vector3(-8f, 16f, 1f);
                    m_blushTrans.localPosition = new Vector3(-5f, 18f, 1f);
                    break;
                case 6: //(Gamer)
                    m_activeFace.localPosition = new Vector3(-5f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-6f, 20f, 1f);
                    break;
                case 7://(Gourmet)
                    m_activeFace.localPosition = new Vector3(-7f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-5f, 20f, 1f);
                    break;
                case 8://(Delinquent)
                    m_activeFace.localPosition = new Vector3(-6.5f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-7f, 20f, 1f);
                    break;
                case 9://(Basketball)
                    m_activeFace.localPosition = new Vector3(-8f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-6f, 19f, 1f);
                    break;
                case 10://(Drama)
                    m_activeFace.localPosition = new Vector3(-7f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-7f, 19f, 1f);
                    break;
                case 11://(Farmer) - Goat
                    UtilityLib.SafeSetActive(m_activeFace, false);
                    m_blushTrans.localPosition = new Vector3(-8f, 18f, 1f);
                    break;
                case 12://(Calligraphy)
                    m_blushTrans.localPosition = new Vector3(-8f, 18f, 1f);
                    break;
                case 13://(Butler)
                    m_activeFace.localPosition = new Vector3(-8f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-5f, 18f, 1f);
                    break;
                case 14: //(Council)
                    m_activeFace.localPosition = new Vector3(-7f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-3f, 17f, 1f);
                    break;
                case 15://(Crammer)
                    m_activeFace.localPosition = new Vector3(-7f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-8f, 20f, 1f);
                    break;
                case 16://(Idol)
                    m_activeFace.localPosition = new Vector3(-6f, 16f, 1f);
                    m_blushTrans.localPosition = new Vector3(-5f, 20f, 1f);
                    break;
                case 17://(Rocker)
                    m_activeFace.localPosition = new Vector3(-6f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-3f, 16f, 1f);
                    break;
                case 18://(Sensei)
                    m_activeFace.localPosition = new Vector3(-8f, 15f, 1f);
                    m_blushTrans.localPosition = new Vector3(-4f, 18f, 1f);
                    break;
                case 19://(Childhood)
                    m_blushTrans.localPosition = new Vector3(-9f, 18f, 1f);
                    break;
                case 20://(Docsensei)
                    m_blushTrans.localPosition = new Vector3(-7f, 16f, 1f);
                    break;
                case 21://(Playboy)
                    m_activeFace.localPosition = new Vector3(-8f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-6f, 16f, 1f);
                    break;
                case 22://(Cupid)
                    m_blushTrans.localPosition = new Vector3(-8f, 18f, 1f);
                    break;
                case 23://(Tea)
                    m_blushTrans.localPosition = new Vector3(-8f, 20f, 1f);
                    break;
                case 24://(Archer)
                    m_blushTrans.localPosition = new Vector3(-8f, 20f, 1f);
                    break;
                case 25://(Ninja)
                    UtilityLib.SafeSetActive(m_activeFace, false);
                    m_blushTrans.localPosition = new Vector3(-16f, 18f, 1f);
                    break;
                case 26://(Parttime)
                    m_activeFace.localPosition = new Vector3(-9f, 17f, 1f);
                    m_blushTrans.localPosition = new Vector3(-9f, 19f, 1f);
                    break;
                case 27://(Swimmer)
                    m_activeFace.localPosition = new Vector3(-10f, 14f, 1f);
                    m_blushTrans.localPosition = new Vector3(-11f, 20f, 1f);
                    break;
                default:
                    break;
            }
        }

        // The bubble always shows when the face set one; the sound object depends on the sfx flag.
        if (m_activeBubble != null)
        {
            UtilityLib.SafeSetActive(m_activeBubble, true);
        }
        if (m_activeSfx != null)
        {
            UtilityLib.SafeSetActive(m_activeSfx, sfx);
        }
    }
    private void _AdjustSenpaiPosition()
    {
        if (m_senpaiTransform.FindChild("torso/head").position.y != m_senpaiHeadPos.y)
        {
        }
    }

    private void _BlushCountdown(float dt)
    {
        if (m_blushCountdown > 0f)
        {
            m_blushCountdown -= dt;
        }
        else if (m_state == State.TUTORIAL_BLUSH)
        {
            // After the tutorial's 2 s blush, the face and blush clear and the "to continue"
            // overlay opens with the OK button, moving to TUTORIAL_REVISIT.
            _SwitchFace(0);
            UtilityLib.SafeSetActive(m_heartsSparkles, false);
            UtilityLib.SafeSetActive(m_blushText, false);
            UtilityLib.SafeSetActive(m_cover, true);
            UtilityLib.SafeSetActive(m_toContinueText, true);
            UtilityLib.SafeSetActive(m_okButton, true);
            UtilityLib.SafeSetActive(m_okButtonPressed, true);
            // Order 830 puts the cover above the character's parts at 800 to 807.
            m_cover.GetComponent<SpriteRenderer>().sortingOrder = 830;
            m_state = State.TUTORIAL_REVISIT;
        }
        else
        {
            // In normal play the blush returns to MINIGAME_TAPPING with no new heart, because
            // b_canPlayBecauseNewVisit is now false.
            UtilityLib.SafeSetActive(m_heartsSparkles, false);
            _SwitchFace(0);
            m_state = State.MINIGAME_TAPPING;
        }
    }
    private void _FillHearts(float dt)
    {
        m_fillHeartsTimer += dt;
        // Loops the fuchsia fill from width 0 to 0.7 every 1.5 s while the one-a-day overlay
        // shows; at 0.75 s the x scale is 0.35.
        m_fuschiaFill.localScale = Vector3.Lerp(new Vector3(0f, 1.010f, 1f), new Vector3(0.7f, 1.010f, 1f),
            m_fillHeartsTimer / 1.5f);
        if (m_fillHeartsTimer > 1.5f)
        {
            m_fillHeartsTimer = 0f;
        }
    }

    private void _UpdateLevelCount()
    {
        if (m_currentLevelTextMesh == null)
        {
            return;
        }
        // For example, m_filledHearts 6 shows "Level 7 of 8".
        m_currentLevelTextMesh.text = "Level " + (m_filledHearts + 1) + " of 8";
    }

    private void _HeaderTutorial(float dt)
    {
        // Runs every frame in TUTORIAL_HEARTBAR but acts only on the frame the cover is found
        // hidden. It shows the cover, the seven-hearts text and the OK button, and starts the
        // badge ping-pong that the next OK press deletes.
        if (m_cover.gameObject.activeSelf == false)
        {
            UtilityLib.SafeSetActive(m_cover, true);
            m_cover.GetComponent<SpriteRenderer>().sortingOrder = 830;
            UtilityLib.SafeSetActive(m_7HeartsText, true);
            UtilityLib.SafeSetActive(m_okButton, true);
            UtilityLib.SafeSetActive(m_okButtonPressed, true);
            m_scaleLevelAnim = AnimationLib.PingPongLerpLocalScaleGameObject(m_barLevel.gameObject, Vector3.one * 1.4f, 0.75f);
        }
    }

    private void _BuyTutorial(float dt)
    {
        // Grows the buy button from 0.5 to 0.8 over 0.25 s. Then, once, it dims the screen at
        // order 859 and starts a 0.8 to 1.0 ping-pong so the button pulses above the cover.
        if (m_buyButton.localScale.x < 0.8)
        {
            m_scaleBuyTimer += dt;
            m_buyButton.localScale = Vector3.Lerp(new Vector3(0.5f, 0.5f, 1f), new Vector3(0.8f, 0.8f, 1f), m_scaleBuyTimer / DELAY_PER_HEARTRAY_PULSE);
        }
        else if (m_cover.gameObject.activeSelf == false)
        {
            UtilityLib.SafeSetActive(m_cover, true);
            m_cover.GetComponent<SpriteRenderer>().sortingOrder = 859;
            UtilityLib.SafeSetActive(m_cafeSpecialText, true);
            AnimationLib.PingPongLocalScaleGameObject(m_buyButton.gameObject, m_buyButtonMinScale, m_buyButtonMaxScale, 1.0f);
        }
    }
    private void _CakeTutorial(float dt)
    {
        // The ghost's path follows the cake's start and the glow's current position. It moves in 1
        // s and then pauses 1 s; for example, 0.5 s into a move it is halfway.
        if(m_cakeDragStartPos != m_cakeButtonInitPos)
        {
            m_cakeDragStartPos = m_cakeButtonInitPos;
        }
        if(m_cakeDragEndPos != m_headGlow.position)
        {
            m_cakeDragEndPos = m_headGlow.position;
        }
        if (m_cakeTutorialRest > 0.0f)
        {
            m_cakeTutorialRest -= dt;
        }
        else
        {
            m_cakeTutorialTimer += dt;
            m_cakeAlpha.position = Vector3.Lerp(m_cakeDragStartPos, m_cakeDragEndPos, m_cakeTutorialTimer);
            if (m_cakeTutorialTimer >= 1.0f)
            {
                m_cakeTutorialTimer = 0f;
                m_cakeTutorialRest = 1.0f;
            }
        }
    }

    private void _CakeDrag(float dt)
    {
        // A moved touch while dragging places the cake at the touch's world point, hides the ghost
        // and restarts its 1 s idle delay.
        if (TapHandler.TouchCount > 0)
        {
            if (m_fingerGuide.gameObject.activeSelf)
            {
                UtilityLib.SafeSetActive(m_fingerGuide, false);
            }
            m_touch = TapHandler.GetTouch(0);
            if ((m_touch.phase == TouchPhase.Moved) && (b_isDragging))
            {
                m_cakeButton.transform.position = Camera.main.ScreenToWorldPoint(m_touch.position);
                m_cakeDragDelay = 1.0f;
                UtilityLib.SafeSetActive(m_cakeAlpha, false);
            }
            // Releasing ends the drag and snaps the cake back to its start; the face is cleared
            // while eating time remains.
            if (m_touch.phase == TouchPhase.Ended)
            {
                b_isDragging = false;
                m_cakeToDrag.transform.position = m_cakeButtonInitPos;
                if (m_eatingTime > 0f)
                {
                    _SwitchFace(0);
                }
            }
        }

        // Drag Demonstration
        if (!b_isDragging && (m_state == State.MINIGAME_CAKEDRAG))
        {
            if (m_cakeDragDelay > 0.0f)
            {
                m_cakeDragDelay -= dt;
            }
            else if (!m_cakeAlpha.gameObject.activeSelf)
            {
                m_cakeTutorialTimer = 0.0f;
                m_cakeTutorialRest = 1.0f;
                UtilityLib.SafeSetActive(m_cakeAlpha, true);
                m_cakeAlpha.position = m_cakeButtonInitPos;
            }
            else
            {
                if (m_cakeDragStartPos != m_cakeButtonInitPos)
                {
                    m_cakeDragStartPos = m_cakeButtonInitPos;
                }
                if (m_cakeDragEndPos != m_headGlow.position)
                {
                    m_cakeDragEndPos = m_headGlow.position;
                }
                if (m_cakeTutorialRest > 0.0f)
                {
                    m_cakeTutorialRest -= dt;
                }
                else
                {
                    m_cakeTutorialTimer += dt;
                    m_cakeAlpha.position = Vector3.Lerp(m_cakeDragStartPos, m_cakeDragEndPos, m_cakeTutorialTimer);
                    if (m_cakeTutorialTimer >= 1.0f)
                    {
                        m_cakeTutorialTimer = 0f;
                        m_cakeTutorialRest = 1.0f;
                    }
                }
            }
        }
    }
    private void _CheckCakePosition(float dt)
    {
        float cakeXMax = 0;
        float cakeXMin = 0;
        float cakeYMax = 0;
        float cakeYMin = 0;

        // The cake is accepted inside a box around the glow from x − 100 to x + 100 and y − 200 to
        // y + 100. For example, with the glow at (0, 50) the cake needs x between −100 and 100 and
        // y between −150 and 150. Without a glow every bound is 0 and no position passes.
        if (m_headGlow != null)
        {
            cakeXMax = m_headGlow.position.x + 100;
            cakeXMin = m_headGlow.position.x - 100;
            cakeYMax = m_headGlow.position.y + 100;
            cakeYMin = m_headGlow.position.y - 200;
        }

        if (m_cakeButton.transform.position.x > cakeXMin)
        {
            if (m_cakeButton.transform.position.x < cakeXMax)
            {
                if (m_cakeButton.transform.position.y > cakeYMin)
                {
                    if (m_cakeButton.transform.position.y < cakeYMax)
                    {
                        // The eating face is set once per entry, because any _SwitchFace(0) makes
                        // m_activeSfx null again.
                        if (m_activeSfx == null)
                        {
                            _SwitchFace(4, false, true);
                        }
                        if (m_eatingAnim == null)
                        {
                            m_eatingAnim = AnimationLib.PingPongRotationGameObject(m_senpaiTransform.FindChild("torso/head").gameObject,
                                Vector3.zero, new Vector3(0, 0, 10), 1.0f);
                        }
                        // Counting down from 1.5 s, the bitten sprite advances at 1.2, 0.9, 0.6
                        // and 0.3 s left, with a bite sound at the first and third stages. Each
                        // check compares the current sprite so every swap and sound happens once.
                        m_eatingTime -= dt;
                        if (m_eatingTime < 0.3f)
                        {
                            if (m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics !=
                                ResourceLoader.GetResource(SVGAssetID.CakeBitten_4))
                            {
                                m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics =
                                    ResourceLoader.GetResource(SVGAssetID.CakeBitten_4);
                            }
                        }
                        else if (m_eatingTime < 0.6f)
                        {
                            if (m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics !=
                                ResourceLoader.GetResource(SVGAssetID.CakeBitten_3))
                            {
                                m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics =
                                    ResourceLoader.GetResource(SVGAssetID.CakeBitten_3);
                                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Bite);
                            }
                        }
                        else if (m_eatingTime < 0.9f)
                        {
                            if (m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics !=
                                ResourceLoader.GetResource(SVGAssetID.CakeBitten_2))
                            {
                                m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics =
                                    ResourceLoader.GetResource(SVGAssetID.CakeBitten_2);
                            }
                        }
                        else if (m_eatingTime < 1.2f)
                        {
                            if (m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics !=
                                ResourceLoader.GetResource(SVGAssetID.CakeBitten_1))
                            {
                                m_cakeButton.transform.GetComponent<SVGRenderer>().vectorGraphics =
                                    ResourceLoader.GetResource(SVGAssetID.CakeBitten_1);
                                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Bite);
                            }
                        }

                        // Complete when this number runs out
                        if (m_eatingTime <= 0)
                        {
                            // The tutorial cake only ends the tutorial: it adds no level and saves
                            // nothing.
                            if (m_state == State.TUTORIAL_CAFEBUY)
                            {
                                m_eatingTime = 1.5f;
                                _SwitchFace(3, true);
                                UtilityLib.SafeSetActive(m_cakeRoot, false);
                                UtilityLib.SafeSetActive(m_heartsSparkles, true);
                                AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 1.5f, 2.5f);
                                m_state = State.TUTORIAL_EATINGDONE;
                                UtilityLib.SafeSetActive(m_heartHeader, true);
                                if (SoundManager.Instance != null)
                                {
                                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Sparkle);
                                }
                            }
                            else
                            {
                                // A bought cake gives a whole level at once, whatever the bar
                                // segments are.
                                _HeartExplosion2(m_barLevel);

                                // Since value stacks, code would check again.
                                m_filledHearts++;
                                m_levelThrobTimer = 1.0f;


                                _UpdateLevelCount();

                                // The save keeps the current segments. For example, 4 levels with
                                // 1 segment becomes 5 levels, saved as 1 + 15 = 16.
                                DataManager.Instance.SetSenpaiHeartSegments(m_senpaiIndex, (m_heartBarFilled % 3) + (m_filledHearts * 3));

                                UtilityLib.SafeSetActive(m_cakeRoot, false);
                                UtilityLib.SafeSetActive(m_heartsSparkles, true);
                                AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 1.5f, 2.5f);
                                UtilityLib.SafeSetActive(m_buyButton, false);
                                m_state = State.MINIGAME_EATINGDONE;
                                if (SoundManager.Instance != null)
                                {
                                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Sparkle);
                                }
                                UtilityLib.SafeSetActive(m_heartHeader, true);

                                // The seventh level starts love mode: the header, buy and info
                                // buttons hide, the white cover shows, 21 segments and an
                                // interaction timestamp are saved, and LOVEMODE_INTRO then runs
                                // _Transformation.
                                if (m_filledHearts >= 7)
                                {
                                    UtilityLib.SafeSetActive(m_heartHeader, false);
                                    UtilityLib.SafeSetActive(m_buyButton, false);
                                    UtilityLib.SafeSetActive(m_infoButton.transform, false);
                                    // Crisp White Transition.
                                    UtilityLib.SafeSetActive(m_whiteCover.gameObject, true);

                                    DataManager.Instance.SetSenpaiHeartSegments(m_senpaiIndex, 21);
                                    DataManager.Instance.SetSenpaiInteractionTimeStamp(m_senpaiIndex);

                                    m_state = State.LOVEMODE_INTRO;
                                }
                                else
                                {
                                    // Below seven, the eating timer, done timer and cake position
                                    // are reset for a later cake.
                                    m_eatingTime = 1.5f;
                                    m_eatingDoneTimer = 0f;
                                    if (m_cakeButton != null)
                                    {
                                        m_cakeButton.transform.position = m_cakeButtonInitPos;
                                    }
                                    if (m_cakeToDrag != null)
                                    {
                                        m_cakeToDrag.transform.position = m_cakeButtonInitPos;
                                    }
                                }
                            }
                            // Both completion branches hide the glow target once the cake is
                            // finished.
                            UtilityLib.SafeSetActive(m_headGlow, false);
                        }
                    }
                    else
                    {
                        // Leaving the box at any edge restores the neutral face and stops the head
                        // rotation, but m_eatingTime keeps its value.
                        _SwitchFace(0);
                        if (m_eatingAnim != null)
                        {
                            m_eatingAnim.Delete();
                            m_senpaiTransform.FindChild("torso/head").rotation = Quaternion.Euler(Vector3.zero);
                        }
                    }
                }
                else
                {
                    _SwitchFace(0);
                    if (m_eatingAnim != null)
                    {
                        m_eatingAnim.Delete();
                        m_senpaiTransform.FindChild("torso/head").rotation = Quaternion.Euler(Vector3.zero);
                    }
                }
            }
            else
            {
                _SwitchFace(0);
                if (m_eatingAnim != null)
                {
                    m_eatingAnim.Delete();
                    m_senpaiTransform.FindChild("torso/head").rotation = Quaternion.Euler(Vector3.zero);
                }
            }
        }
        else
        {
            _SwitchFace(0);
            if (m_eatingAnim != null)
            {
                m_eatingAnim.Delete();
                m_senpaiTransform.FindChild("torso/head").rotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }

    private void _EatingDone(float dt)
    {
        // Wait for heart to be removed from cake
        m_eatingDoneTimer += dt;
        // Waits 3 s in total after a cake; between 1 and 3 s nothing changes.
        if (m_eatingDoneTimer < 1f)
        {
            return;
        }

        // Proceed to next tutorial part
        if (m_eatingDoneTimer > 3f)
        {
            // The tutorial opens the completion popup with its cover scaled to the screen and
            // moves to TUTORIAL_FINISH.
            if (m_state == State.TUTORIAL_EATINGDONE)
            {
                UtilityLib.SafeSetActive(m_tutorialComplete, true);
                UtilityLib.SetLossyScale(m_tutorialComplete.FindChild("cover"), new Vector3(Screen.width, Screen.height, 1));
                m_tutorialComplete.FindChild("cover").position = Vector3.zero;

                m_state = State.TUTORIAL_FINISH;
            }
            else // Start Normal
            {
                // Normal play clears sparkles and face and returns to MINIGAME_TAPPING.
                UtilityLib.SafeSetActive(m_heartsSparkles, false);
                _SwitchFace(0);

                // Push Restraint
                if (b_canPlayBecauseNewVisit)
                {
                    UtilityLib.SafeSetActive(m_activeHeartToTap, true);
                    if (m_activeHeartButton != null)
                    {
                        m_activeHeartButton.IsEnabled = true;
                    }
                    UtilityLib.SafeSetActive(m_activeHeartRay, true);
                }

                // The block above only shows things; these lines set all three to
                // b_canPlayBecauseNewVisit, so the heart ends up visible exactly when rubbing is
                // still allowed.
                UtilityLib.SafeSetActive(m_activeHeartToTap, b_canPlayBecauseNewVisit);
                if (m_activeHeartButton != null)
                {
                    m_activeHeartButton.IsEnabled = b_canPlayBecauseNewVisit;
                }
                UtilityLib.SafeSetActive(m_activeHeartRay, b_canPlayBecauseNewVisit);

                m_state = State.MINIGAME_TAPPING;
            }
        }
    }

    private void _ExplosionAnimation(float dt)
    {
        if (m_explosionRoot.gameObject.activeSelf)
        {
            m_explosionTimer += dt;
            // The burst grows from 0.5 to 2 over 0.25 s, holds at 2 until 0.3 s, then resets and
            // hides; at 0.125 s its scale is 1.25.
            m_explosionRoot.localScale = Vector3.Lerp(m_explosionMin, m_explosionMax,
                m_explosionTimer / DELAY_PER_HEARTRAY_PULSE);

            if (m_explosionTimer >= 0.3f)
            {
                m_explosionTimer = 0;
                m_explosionRoot.localScale = m_explosionMin;
                UtilityLib.SafeSetActive(m_explosionRoot.gameObject, false);
            }
        }
    }
    private void _ExplosionAnimation2(float dt)
    {
        if (m_explosion2Root.gameObject.activeSelf)
        {
            m_explosionTimer2 += dt;
            // The badge burst grows from 0.25 to 1 over 0.5 s, then resets and hides; at 0.25 s it
            // is 0.625.
            m_explosion2Root.localScale = Vector3.Lerp(m_explosionMin2, m_explosionMax2,
                m_explosionTimer2 / 0.5f);

            if (m_explosionTimer2 >= 0.5f)
            {
                m_explosionTimer2 = 0;
                m_explosion2Root.localScale = m_explosionMin2;
                UtilityLib.SafeSetActive(m_explosion2Root.gameObject, false);
            }
        }
    }
    /// <summary>
    /// m_levelThrobTimer counts from 1 down to 0. The level badge grows from 1.0 to 1.4 during the first
    /// half and shrinks back during the second.
    /// </summary>
    private void _LevelThrob(float dt)
    {
        if (m_levelThrobTimer > 0)
        {
            m_levelThrobTimer -= dt;
            // For example, with 0.75 s left the factor is 0.5 and the scale 1.2, and with 0.25 s
            // left it is again 1.2. When the timer crosses zero the negative factor clamps,
            // leaving the badge at rest size.
            if (m_levelThrobTimer > 0.5f)
            {
                m_barLevel.localScale = Vector3.Lerp(m_levelThrobMax, Vector3.one,
                    (m_levelThrobTimer - 0.5f) / 0.5f);
            }
            else
            {
                m_barLevel.localScale = Vector3.Lerp(Vector3.one, m_levelThrobMax,
                    m_levelThrobTimer / 0.5f);
            }
        }
    }
    private void _HeartThrob(float dt)
    {
        // Same 1 s grow-and-shrink as _LevelThrob, applied to the header's filled bubble when a
        // rubbed segment completes a level.
        if (m_heartThrobTimer > 0)
        {
            m_heartThrobTimer -= dt;
            if (m_heartThrobTimer > 0.5f)
            {
                m_heartHeader.transform.FindChild("bar/bubble/filled").localScale = Vector3.Lerp(m_heartThrobMax, Vector3.one,
                    (m_heartThrobTimer - 0.5f) / 0.5f);
            }
            else
            {
                m_heartHeader.transform.FindChild("bar/bubble/filled").localScale = Vector3.Lerp(Vector3.one, m_heartThrobMax,
                    m_heartThrobTimer / 0.5f);
            }
        }
    }

    private void _Transformation(float dt)
    {
        // Runs every frame, so any blush wait over 1 s, such as the 2 s set after the seventh
        // rubbed level, is cut to 1 s on the first frame and the banner appears.
        if(m_blushCountdown > 1.0f)
        {
            m_blushCountdown = 1.0f;
            UtilityLib.SafeSetActive(m_superLoveMode, true);
        }
        if (m_blushCountdown > 0)
        {
            m_blushCountdown -= dt;
        }
        else if (m_whiteCountdown < 1.5f)
        {
            m_whiteCountdown += dt;
            if (m_senpaiTransform.gameObject.activeSelf)
            {
                Color coverColor = m_whiteCover.color;
                // While the character is visible, the white cover fades to alpha 200/255 over 1.5
                // s while the banner grows from 2 to 3; at 0.75 s the alpha is 100/255.
                coverColor.a = Mathf.Lerp(0, 200f / 255f, (m_whiteCountdown / 1.5f));
                m_whiteCover.color = coverColor;
                if (!m_superLoveMode.gameObject.activeSelf)
                {
                    UtilityLib.SafeSetActive(m_superLoveMode, true);
                }
                m_superLoveMode.localScale = Vector3.Lerp(m_loveModeMinScale, m_loveModeMaxScale, (m_whiteCountdown / 1.5f));
                if (m_whiteCountdown > 1.5f)
                {
                    // Past 1.5 s the character is hidden and the love-mode header, illustration
                    // and back button appear at full white; the timer restarts for the fade-out.
                    UtilityLib.SafeSetActive(m_senpaiTransform.gameObject, false);
                    _SwitchFace(0);
                    UtilityLib.SafeSetActive(m_headerLoveMode, true);
                    UtilityLib.SafeSetActive(m_heartHeader, false);
                    _AddSenpaiCG();
                    UtilityLib.SafeSetActive(m_backButton, true);
                    m_whiteCountdown = 0;
                }
            }
            else
            {
                Color coverColor = m_whiteCover.color;
                // With the character hidden, the cover fades back from 200/255 to 0 over 1.5 s
                // with the banner hidden, then the cover is deactivated.
                coverColor.a = Mathf.Lerp(200f / 255f, 0, (m_whiteCountdown / 1.5f));
                m_whiteCover.color = coverColor;
                UtilityLib.SafeSetActive(m_superLoveMode, false);
                if (m_whiteCountdown > 1.5f)
                {
                    UtilityLib.SafeSetActive(m_whiteCover.gameObject, false);
                }
            }
        }
        // The inactive cover ends the intro: the bar charge is cleared, a timestamp is saved and
        // rubbing starts. Because this is checked every frame, it fires on the frame the cover
        // hides.
        if (!m_whiteCover.gameObject.activeSelf)
        {
            m_heartBarFilled = 0;
            m_barChargeCurrent = 0;
            DataManager.Instance.SetSenpaiInteractionTimeStamp(m_senpaiIndex);
            m_state = State.LOVEMODE_RUBBING;
        }

    }
    private void _AddSenpaiCG()
    {
        if (m_CGblush == null)
        {
            // The illustration blush is cached on first use and starts hidden; _RubbingAnimations
            // shows it when the bar overfills.
            m_CGblush = m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/blush");
        }
        UtilityLib.SafeSetActive(m_CGblush, false);

        // Loads the illustration and eyes-closed sprites for the character; several characters
        // also move the blush. An index outside 0 to 27 keeps the sprites already held, which are
        // null on the first call.
        switch (m_senpaiIndex)
        {
            case 0:
                m_CG = ResourceLoader.GetResource(SpriteID.NERD_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.NERD_Interaction_CG_Eyes);
                break;
            case 1:
                m_CG = ResourceLoader.GetResource(SpriteID.YOUNG_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.YOUNG_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(5f, 240f, 0f);
                break;
            case 2:
                m_CG = ResourceLoader.GetResource(SpriteID.LAZY_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.LAZY_Interaction_CG_Eyes);
                break;
            case 3:
                m_CG = ResourceLoader.GetResource(SpriteID.ART_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.ART_Interaction_CG_Eyes);
                break;
            case 4:
                m_CG = ResourceLoader.GetResource(SpriteID.FESTIVAL_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.FESTIVAL_Interaction_CG_Eyes);
                break;
            case 5:
                m_CG = ResourceLoader.GetResource(SpriteID.SCIENCE_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.SCIENCE_Interaction_CG_Eyes);
                break;
            case 6:
                m_CG = ResourceLoader.GetResource(SpriteID.GAMER_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.GAMER_Interaction_CG_Eyes);
                break;
            case 7:
                m_CG = ResourceLoader.GetResource(SpriteID.GOURMET_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.GOURMET_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(15f, 250f, 0f);
                break;
            case 8:
                m_CG = ResourceLoader.GetResource(SpriteID.DELINQUENT_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.DELINQUENT_Interaction_CG_Eyes);
                break;
            case 9:
                m_CG = ResourceLoader.GetResource(SpriteID.BASKETBALL_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.BASKETBALL_Interaction_CG_Eyes);
                break;
            case 10:
                m_CG = ResourceLoader.GetResource(SpriteID.DRAMA_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.DRAMA_Interaction_CG_Eyes);
                break;
            case 11:
                m_CG = ResourceLoader.GetResource(SpriteID.GOAT_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.GOAT_Interaction_CG_Eyes);
                break;
            case 12:
                m_CG = ResourceLoader.GetResource(SpriteID.CALLIGRAPHY_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.CALLIGRAPHY_Interaction_CG_Eyes);
                break;
            case 13:
                m_CG = ResourceLoader.GetResource(SpriteID.BUTLER_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.BUTLER_Interaction_CG_Eyes);
                break;
            case 14:
                m_CG = ResourceLoader.GetResource(SpriteID.COUNCIL_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.COUNCIL_Interaction_CG_Eyes);
                break;
            case 15:
                m_CG = ResourceLoader.GetResource(SpriteID.CRAMMER_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.CRAMMER_Interaction_CG_Eyes);
                break;
            case 16:
                m_CG = ResourceLoader.GetResource(SpriteID.IDOL_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.IDOL_Interaction_CG_Eyes);
                break;
            case 17:
                m_CG = ResourceLoader.GetResource(SpriteID.ROCKER_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.ROCKER_Interaction_CG_Eyes);
                break;
            case 18:
                m_CG = ResourceLoader.GetResource(SpriteID.SENSEI_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.SENSEI_Interaction_CG_Eyes);
                break;
            case 19:
                m_CG = ResourceLoader.GetResource(SpriteID.CHILDHOOD_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.CHILDHOOD_Interaction_CG_Eyes);
                break;
            case 20:
                m_CG = ResourceLoader.GetResource(SpriteID.DOCSENSEI_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.DOCSENSEI_Interaction_CG_Eyes);
                break;
            case 21:
                m_CG = ResourceLoader.GetResource(SpriteID.PLAYBOY_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.PLAYBOY_Interaction_CG_Eyes);
                break;
            case 22:
                m_CG = ResourceLoader.GetResource(SpriteID.CUPID_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.CUPID_Interaction_CG_Eyes);
                break;
            case 23:
                m_CG = ResourceLoader.GetResource(SpriteID.TEA_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.TEA_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(0f, 250f, 0f);
                break;
            case 24:
                m_CG = ResourceLoader.GetResource(SpriteID.ARCHERY_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.ARCHERY_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(0f, 250f, 0f);
                break;
            case 25:
                m_CG = ResourceLoader.GetResource(SpriteID.NINJA_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.NINJA_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(0f, 250f, 0f);
                break;
            case 26:
                m_CG = ResourceLoader.GetResource(SpriteID.PARTTIME_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.PARTTIME_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(0f, 250f, 0f);
                break;
            case 27:
                m_CG = ResourceLoader.GetResource(SpriteID.SWIMMER_Interaction_CG);
                m_CGEyes = ResourceLoader.GetResource(SpriteID.SWIMMER_Interaction_CG_Eyes);
                m_CGblush.localPosition = new Vector3(0f, 260f, 0f);
                break;
        }

        m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot").GetComponent<SpriteRenderer>().sprite =
            m_CG;
        m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").GetComponent<SpriteRenderer>().sprite =
            m_CGEyes;
        // The eyes-closed overlay starts hidden and only shows while a touch rubs inside a rub
        // box.
        UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject, false);
    }

    private void _UpdateInput(float dt)
    {
        if (m_swipeSoundTimer > 0f)
        {
            m_swipeSoundTimer -= dt;
        }
        // Only the first touch is read.
        if (TapHandler.TouchCount > 0)
        {
            m_touch = TapHandler.GetTouch(0);
            // Stationary touches skip everything here, so charging in every mode needs the finger
            // to move.
            if (m_touch.deltaPosition.sqrMagnitude != 0)
            {
                if (b_isDragging)
                {
                    // While dragging, the cake also moves by the touch delta in local units, in
                    // addition to _CakeDrag placing it at the touch point.
                    m_cakeButton.transform.localPosition = new Vector3(m_cakeButton.transform.localPosition.x + m_touch.deltaPosition.x,
                        m_cakeButton.transform.localPosition.y + m_touch.deltaPosition.y, 0f);
                }
                if ((m_state == State.MINIGAME_TAPPING) ||
                    (m_state == State.TUTORIAL_START))
                {
                    // The tap-heart rubbing runs only in the tapping and tutorial-start states.
                    _OnRubbingHearts(dt, Camera.main.ScreenToWorldPoint(m_touch.position));
                }
                if (m_state == State.LOVEMODE_RUBBING)
                {
                    // Rub boxes as fractions of Screen.width and Screen.height, compared with the
                    // touch position in pixels. On a 1080×1920 screen the eyes box spans x 84 to
                    // 802 with y below 423, and the heart box x 211 to 633 with y below 887. The
                    // eyes box is tested first.
                    float eyesRightLimit = 0.7421875f;
                    float eyesLeftLimit = 0.078125f;
                    float eyesBottomUpperLimit = 0.22007042f;
                    float heartUpperRightLimit = 0.5859375f;
                    float heartLowerLeftLimit = 0.1953125f;
                    float heartBottomUpperLimit = 0.4621479f;

                    if ((m_touch.position.y < (eyesBottomUpperLimit * Screen.height)) &&
                        (m_touch.position.x < (eyesRightLimit * Screen.width)) &&
                        (m_touch.position.x > (eyesLeftLimit * Screen.width)))
                    {
                        if (m_barChargeCurrent == 0)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/bar_inner"), false);
                            m_barMoving.localScale = new Vector3(1f, 1.01f, 1f);
                            m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/colored_bars").GetChild(0)
                                .GetComponent<SVGRenderer>().sortingOrder = 891;
                        }
                        if (m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject.activeSelf == false)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject, true);
                        }
                        // Each second inside a box adds 75 / 5 = 15 charge, so 5 s of rubbing
                        // overfills the bar, and the love bar's x scale is 1 − charge/75.
                        m_barChargeCurrent += (m_barChargeMax / 5 * dt);
                        m_eyesClosedTimer = 1.0f;
                        float barScaleX = Mathf.Lerp(1f, 0f, m_barChargeCurrent / m_barChargeMax);
                        if (m_barMoveAnim != null)
                        {
                            m_barMoveAnim.Delete();
                        }
                        m_barMovingLoveMode.localScale = new Vector3(barScaleX, 1.015f, 1f);
                        m_rubTutorialDelay = 1.0f;
                        if (m_fingerGuide.gameObject.activeSelf)
                        {
                            UtilityLib.SafeSetActive(m_fingerGuide, false);
                        }
                    }
                    else if ((m_touch.position.y < (heartBottomUpperLimit * Screen.height)) &&
                            (m_touch.position.x < (heartUpperRightLimit * Screen.width)) &&
                            (m_touch.position.x > (heartLowerLeftLimit * Screen.width)))
                    {
                        if (m_barChargeCurrent == 0)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/bar_inner"), false);
                            m_barMoving.localScale = new Vector3(1f, 1.01f, 1f);
                            m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/colored_bars").GetChild(0)
                                .GetComponent<SVGRenderer>().sortingOrder = 891;
                        }
                        if (m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject.activeSelf == false)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject, true);
                        }
                        m_barChargeCurrent += (m_barChargeMax / 5 * dt);
                        m_eyesClosedTimer = 1.0f;
                        float barScaleX = Mathf.Lerp(1f, 0f, m_barChargeCurrent / m_barChargeMax);
                        if (m_barMoveAnim != null)
                        {
                            m_barMoveAnim.Delete();
                        }
                        m_barMovingLoveMode.localScale = new Vector3(barScaleX, 1.015f, 1f);
                        m_rubTutorialDelay = 1.0f;
                        if (m_fingerGuide.gameObject.activeSelf)
                        {
                            UtilityLib.SafeSetActive(m_fingerGuide, false);
                        }
                    }
                    else
                    {
                        // Outside both boxes the eyes stay closed for 1 s after the last in-box
                        // frame, then open.
                        if (m_eyesClosedTimer > 0f)
                        {
                            m_eyesClosedTimer -= dt;
                        }
                        else if (m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject.activeSelf)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject, false);
                        }
                    }
                }
            }

            if (m_touch.phase == TouchPhase.Ended)
            {
                switch (m_state)
                {
                    case State.LOVEMODE_INTRO:
                        break;
                    // On release, the exit check runs before the line check, so the release that
                    // overfills the bar can only show the line; leaving needs a later release once
                    // m_afterRubLock is below zero.
                    case State.LOVEMODE_RUBBING:
                        if (m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject.activeSelf)
                        {
                            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_CENTER/cg_spot/eyes_closed").gameObject, false);
                        }

                        if (m_textSpace.gameObject.activeSelf && (m_afterRubLock < 0))
                        {
                            // Returning players leave directly. The first time, the line area is
                            // swapped for the love-mode overlay drawn above a cover at 900, the
                            // key is written, and the next new touch in LOVEMODE_TEXT exits.
                            if (b_loveModeTutorialDone)
                            {
                                SceneManager.Instance.ExitCurrentScene();
                                if (b_isFromGameScene)
                                {
                                    SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
                                }
                            }
                            // Got to Love Mode for First Time 
                            else if (!PlayerPrefs.HasKey("FirstSLM" + m_senpaiIndex.ToString()))
                            {
                                if (m_textSpace.gameObject.activeSelf && (!m_SLMText.gameObject.activeSelf))
                                {
                                        UtilityLib.SafeSetActive(m_textSpace, false);
                                        UtilityLib.SafeSetActive(m_SLMText, true);
                                        UtilityLib.SafeSetActive(m_okButton, true);
                                        UtilityLib.SafeSetActive(m_okButtonPressed, true);
                                        UtilityLib.SafeSetActive(m_cover, true);
                                        m_cover.GetComponent<SpriteRenderer>().sortingOrder = 900;
                                        m_okButton.gameObject.GetComponent<SVGRenderer>().sortingOrder = 1010;
                                        m_okButton.FindChild("text").GetComponent<MeshRenderer>().sortingOrder = 1015;
                                        m_okButtonPressed.gameObject.GetComponent<SVGRenderer>().sortingOrder = 1005;

                                        PlayerPrefs.SetInt("FirstSLM" + m_senpaiIndex.ToString(), 1);
                                        m_state = State.LOVEMODE_TEXT;
                                }
                            }
                        }

                        // Text Display
                        if ((m_barChargeCurrent > m_barChargeMax) && (!m_textSpace.gameObject.activeSelf))
                        {
                            UtilityLib.SafeSetActive(m_textSpace, true);
                            UtilityLib.SafeSetActive(m_textSpace.FindChild("continue"), false);

                            // Setting Text
                            UIText textHint = new UIText(m_textSpace.FindChild("text"), UIText.AnimType.NONE);
                            // Range(3, 6) returns 3, 4 or 5, the long lines.
                            int lineIndex = UnityEngine.Random.Range(3, 6);
                            textHint.SetText(_GetLine(lineIndex));
                        }
                        break;
                }
            }

            if (m_touch.phase == TouchPhase.Began)
            {
                switch (m_state)
                {
                    case State.LOVEMODE_RUBBING:
                        break;
                    // In LOVEMODE_TEXT any new touch leaves the scene.
                    case State.LOVEMODE_TEXT:
                        SceneManager.Instance.ExitCurrentScene();
                        if (b_isFromGameScene)
                        {
                            SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
                        }
                        break;
                }
            }
        }
    }
    private void _RubbingTutorial(float dt)
    {
        // Once the line shows, the guide hides and this sweep stops.
        if (m_textSpace.gameObject.activeSelf)
        {
            UtilityLib.SafeSetActive(m_fingerGuide, false);
        }
        if (!m_fingerGuide.gameObject.activeSelf)
        {
            return;
        }
        // The guide moves in world units, x at 150 per second between 0 and 150 and y at 25 per
        // second between −200 and 0, turning back when it passes a bound.
        if (m_horizontalDirection > 0)
        {
            m_fingerGuide.position = new Vector3(m_fingerGuide.position.x + 150f * dt, m_fingerGuide.position.y, m_fingerGuide.position.z);
            if (m_fingerGuide.position.x > m_horizontalMax)
            {
                m_horizontalDirection = -1;
            }
        }
        else
        {
            m_fingerGuide.position = new Vector3(m_fingerGuide.position.x - 150f * dt, m_fingerGuide.position.y, m_fingerGuide.position.z);
            if (m_fingerGuide.position.x < m_horizontalMin)
            {
                m_horizontalDirection = 1;
            }
        }
        if (m_verticalDirection > 0)
        {
            m_fingerGuide.position = new Vector3(m_fingerGuide.position.x, m_fingerGuide.position.y + 25f * dt, m_fingerGuide.position.z);
            if (m_fingerGuide.position.y > m_verticalMax)
            {
                m_verticalDirection = -1;
            }
        }
        else
        {
            m_fingerGuide.position = new Vector3(m_fingerGuide.position.x, m_fingerGuide.position.y - 25f * dt, m_fingerGuide.position.z);
            if (m_fingerGuide.position.y < m_verticalMin)
            {
                m_verticalDirection = 1;
            }
        }
    }
    private void _RubbingAnimations(float dt)
    {
        // One second after the last rub the guide returns, as long as the bar is not full.
        if (m_rubTutorialDelay > 0)
        {
            m_rubTutorialDelay -= dt;
        }
        else if (m_barChargeCurrent <= m_barChargeMax)
        {
            UtilityLib.SafeSetActive(m_fingerGuide, true);
        }
        // Once charge passes 75, and until the line appears, the guide stays hidden, the blush,
        // sparkles and bar heart show and a timestamp is saved; m_afterRubLock counts down from
        // then on.
        if (m_barChargeCurrent > m_barChargeMax)
        {
            if (!m_textSpace.gameObject.activeSelf)
            {
                UtilityLib.SafeSetActive(m_fingerGuide, false);
                UtilityLib.SafeSetActive(m_CGblush, true);
                UtilityLib.SafeSetActive(m_heartsSparkles, true);
                AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 2f, 2.5f);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/headerLoveMode/bar/heart").GetChild(0), true);
                DataManager.Instance.SetSenpaiInteractionTimeStamp(m_senpaiIndex);
            }
            m_afterRubLock -= dt;
        }
    }
    private void _ShowFingerGuide(float dt)
    {
        // Runs only while the active heart is visible. The guide stays hidden for 1 s after each
        // rub.
        if (m_activeHeartToTap != null)
        {
            if (m_activeHeartToTap.gameObject.activeSelf)
            {
                if (m_fingerGuideDelay > 0)
                {
                    UtilityLib.SafeSetActive(m_fingerGuide, false);
                    m_fingerGuideDelay -= dt;
                }
                else
                {

                    if (!m_fingerGuide.gameObject.activeSelf)
                    {
                        UtilityLib.SafeSetActive(m_fingerGuide, true);
                        // The guide is placed on the heart and swept like the love-mode guide,
                        // bounded by m_rubbingSpace around it, with the lower bound raised by 20.
                        m_fingerGuide.position = m_activeHeartToTap.position;
                    }
                    if (m_fingerGuideHorizontalDirection > 0)
                    {
                        m_fingerGuide.position = new Vector3(m_fingerGuide.position.x + 150f * dt, m_fingerGuide.position.y,
                            m_fingerGuide.position.z);
                        if (m_fingerGuide.position.x > m_activeHeartToTap.position.x + m_rubbingSpace)
                        {
                            m_fingerGuideHorizontalDirection = -1;
                        }
                    }
                    else
                    {
                        m_fingerGuide.position = new Vector3(m_fingerGuide.position.x - 150f * dt, m_fingerGuide.position.y,
                            m_fingerGuide.position.z);
                        if (m_fingerGuide.position.x < m_activeHeartToTap.position.x - m_rubbingSpace)
                        {
                            m_fingerGuideHorizontalDirection = 1;
                        }
                    }
                    if (m_fingerGuideVerticalDirection > 0)
                    {
                        m_fingerGuide.position = new Vector3(m_fingerGuide.position.x, m_fingerGuide.position.y + 25f * dt,
                            m_fingerGuide.position.z);
                        if (m_fingerGuide.position.y > m_activeHeartToTap.position.y + m_rubbingSpace)
                        {
                            m_fingerGuideVerticalDirection = -1;
                        }
                    }
                    else
                    {
                        m_fingerGuide.position = new Vector3(m_fingerGuide.position.x, m_fingerGuide.position.y - 25f * dt,
                            m_fingerGuide.position.z);
                        if (m_fingerGuide.position.y < m_activeHeartToTap.position.y - m_rubbingSpace + 20f)
                        {
                            m_fingerGuideVerticalDirection = 1;
                        }
                    }
                }
            }
        }
    }
    private void _StarAnimation(float dt)
    {
        if (m_starRoot == null)
        {
            // The star group is looked up on the first call in TUTORIAL_FINISH.
            m_starRoot = m_tutorialComplete.FindChild("StarRoot");
        }

        // Delay Star Sparkle animation
        if (m_starDelay > 0f)
        {
            m_starDelay -= dt;
        }
        else if (!m_starRoot.gameObject.activeSelf)
        {
            m_starAnimTimer = 0f;
            m_starRoot.localScale = m_starAnimationMin;
            UtilityLib.SafeSetActive(m_starRoot, true);
        }

        // The stars grow from 1 to 1.3 over 1 s, hide for 0.5 s and repeat while the completion
        // popup is up.
        if (m_starRoot.gameObject.activeSelf)
        {
            m_starAnimTimer += dt;

            m_starRoot.localScale = Vector3.Lerp(m_starAnimationMin, m_starAnimationMax,
                (m_starAnimTimer / TIME_PER_HEARTRAY_PULSE));

            if (m_starAnimTimer >= 1.0f)
            {
                m_starAnimTimer = 0;
                m_starDelay = 0.5f;
                UtilityLib.SafeSetActive(m_starRoot, false);
            }
        }
    }
    private void _RubbingEffects(float dt)
    {
        // Uses the stored touch's phase. A spawn happens every 0.1 to 0.25 s while it is Moved,
        // unless the next slot is still fading; slots cycle 0 to 9.
        if (m_touch.phase == TouchPhase.Moved)
        {
            if ((m_draggingEffectDelay <= 0) && (!m_heartsForRubbing.GetChild(m_itemToAppearIndex).gameObject.activeSelf))
            {
                Transform newItem = m_heartsForRubbing.GetChild(m_itemToAppearIndex);
                newItem.position = Camera.main.ScreenToWorldPoint(m_touch.position);
                // The position is set in world space first, then offset in local space so the ±25
                // jitter is in the pool's units and z is fixed at 1.
                newItem.localPosition = new Vector3(newItem.localPosition.x + UnityEngine.Random.Range(-25f, 25f),
                    newItem.localPosition.y + UnityEngine.Random.Range(-25f, 25f), 1);
                UtilityLib.SafeSetActive(newItem.gameObject, true);
                m_draggingEffectDelay = UnityEngine.Random.Range(0.1f, DELAY_PER_HEARTRAY_PULSE);
                m_itemToAppearIndex++;
                if (m_itemToAppearIndex > 9)
                {
                    m_itemToAppearIndex = 0;
                }
            }
            if (m_swipeSoundTimer <= 0f)
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Swipe);
                }
                m_swipeSoundTimer = 0.5f;
            }

        }
        if (m_draggingEffectDelay > 0)
        {
            m_draggingEffectDelay -= dt;
            if (m_draggingEffectDelay < 0)
            {
                m_draggingEffectDelay = 0;
            }
        }
        // Absolute effects
        for (int i = 0; i < m_heartsForRubbing.childCount; ++i)
        {
            Transform existingItem = m_heartsForRubbing.GetChild(i);
            if (existingItem != null)
            {
                if (existingItem.gameObject.activeSelf)
                {
                    Color alphaColor = existingItem.GetComponent<SVGRenderer>().color;
                    // Each active heart loses 250/255 (about 0.98) alpha and gains 1 scale per
                    // second, so one that starts at alpha 1 lasts about a second.
                    alphaColor.a = alphaColor.a - (dt * (m_effectSpeed / 255f));
                    existingItem.GetComponent<SVGRenderer>().color = alphaColor;
                    existingItem.localScale = new Vector3(existingItem.localScale.x + dt, existingItem.localScale.y + dt,
                        existingItem.localScale.z);
                    // A faded heart is reset to scale 1.5 and alpha 1 before hiding, ready for its
                    // next spawn.
                    if (alphaColor.a < 0)
                    {
                        existingItem.localScale = new Vector3(1.5f, 1.5f, 1);
                        Color fullColor = existingItem.GetComponent<SVGRenderer>().color;
                        fullColor.a = 1f;
                        existingItem.GetComponent<SVGRenderer>().color = fullColor;
                        UtilityLib.SafeSetActive(existingItem.gameObject, false);
                    }
                }
            }
        }
    }
    private void _CreateInfoPanel(string title, string message)
    {
        // Looks the label up only if init left it null, then opens the panel with a confirm sound.
        if (m_infoText == null)
        {
            m_infoText = m_infoPopup.FindChild("popup/label").GetComponent<TextMeshPro>();
        }
        UtilityLib.SafeSetActive(m_infoPopup, true);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
        }
        m_infoText.text = message;
        // The title is written to both the text object and its text child.
        m_infoPopup.FindChild("popup/text").GetComponent<TextMeshPro>().text = title;
        m_infoPopup.FindChild("popup/text/text").GetComponent<TextMeshPro>().text = title;
    }
    private void _ShowInteractionInfoPopUp()
    {
        // Opening the help frame pauses _UpdateScene until it is closed.
        UtilityLib.SafeSetActive(m_senpaiIIFrame, true);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
        }
    }
    private void _SenpaiIIOKButton()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
        }

        // OK on page 1 flips to page 2; on page 2 it resets to page 1 and closes the frame, so
        // each opening starts on page 1.
        if (m_senpaiIIPageNumber == 1)
        {
            UtilityLib.SafeSetActive(m_senpaiIIpage1, false);
            UtilityLib.SafeSetActive(m_senpaiIIpage2, true);
            m_senpaiIIPageNumber = 2;
        }
        else
        {
            m_senpaiIIPageNumber = 1;
            UtilityLib.SafeSetActive(m_senpaiIIpage1, true);
            UtilityLib.SafeSetActive(m_senpaiIIpage2, false);
            UtilityLib.SafeSetActive(m_senpaiIIFrame, false);
        }
    }
    private void _ProceedToSenpaiPage()
    {
        // Opens the character scene as a non-tutorial child. When it returns, _UnpauseScene exits
        // this scene because the same end flag is set.
        _OnContinuePress(false);
    }

    //
    // Button Callbacks
    //

    private void _OnPressOk()
    {
        switch (m_state)
        {
            // REVISIT to HEARTS swaps the overlay to the one-a-day text with the looping fuchsia
            // fill.
            case State.TUTORIAL_REVISIT:
                UtilityLib.SafeSetActive(m_toContinueText, false);
                m_cover.GetComponent<SpriteRenderer>().sortingOrder = 830;
                UtilityLib.SafeSetActive(m_oneADayText, true);
                UtilityLib.SafeSetActive(m_fuschiaFill, true);
                UtilityLib.SafeSetActive(m_fuschiaFlash, false);
                UtilityLib.SafeSetActive(m_fuschiaFlash2, false);
                m_state = State.TUTORIAL_HEARTS;
                break;
            // HEARTS to HEARTBAR clears the overlay and shows the header; on the next frame
            // _HeaderTutorial sets up the next overlay.
            case State.TUTORIAL_HEARTS:
                UtilityLib.SafeSetActive(m_oneADayText, false);
                UtilityLib.SafeSetActive(m_okButton, false);
                UtilityLib.SafeSetActive(m_okButtonPressed, false);
                UtilityLib.SafeSetActive(m_cover, false);
                UtilityLib.SafeSetActive(m_fuschiaFill, false);
                // Show new header
                UtilityLib.SafeSetActive(m_heartHeader, true);
                m_state = State.TUTORIAL_HEARTBAR;
                break;
            // HEARTBAR to CAFESPECIAL hides the overlay, stops the badge animation and brings in
            // the buy button at half size for _BuyTutorial to grow.
            case State.TUTORIAL_HEARTBAR:
                UtilityLib.SafeSetActive(m_7HeartsText, false);
                UtilityLib.SafeSetActive(m_okButton, false);
                UtilityLib.SafeSetActive(m_okButtonPressed, false);
                UtilityLib.SafeSetActive(m_cover, false);
                // Time to show cake key
                UtilityLib.SafeSetActive(m_buyButton, true);
                m_buyButton.localScale = new Vector3(0.5f, 0.5f, 1f);
                // m_scaleLevelAnim exists at this point because _HeaderTutorial ran on the frame
                // after the previous OK press.
                m_scaleLevelAnim.Delete();
                m_barLevel.localScale = Vector3.one;
                m_state = State.TUTORIAL_CAFESPECIAL;
                break;
            // Any OK press during the love-mode intro or rubbing leaves the scene.
            case State.LOVEMODE_INTRO:
                SceneManager.Instance.ExitCurrentScene();
                if (b_isFromGameScene)
                {
                    SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
                }
                break;
            case State.LOVEMODE_RUBBING:
                SceneManager.Instance.ExitCurrentScene();
                if (b_isFromGameScene)
                {
                    SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
                }
                break;
        }
    }
    private void _OnHoverOk()
    {
        // Hiding the top art reveals the pressed object beneath while the finger is on it.
        UtilityLib.SafeSetActive(m_okButton, false);
    }
    private void _OnOffOk()
    {
        UtilityLib.SafeSetActive(m_okButton, true);
    }

    private void _OnRubbingHearts(float dt, Vector3 touchWorldPos)
    {
        // Only a touch inside the square of half-width m_rubbingSpace around the visible active
        // heart counts.
        if (m_activeHeartToTap == null)
        {
            return;
        }
        if (!m_activeHeartToTap.gameObject.activeSelf)
        {
            return;
        }
        if (touchWorldPos.x > m_activeHeartToTap.position.x + m_rubbingSpace)
        {
            return;
        }
        if (touchWorldPos.x < m_activeHeartToTap.position.x - m_rubbingSpace)
        {
            return;
        }
        if (touchWorldPos.y > m_activeHeartToTap.position.y + m_rubbingSpace)
        {
            return;
        }
        if (touchWorldPos.y < m_activeHeartToTap.position.y - m_rubbingSpace)
        {
            return;
        }
        // The swipe sound plays at most every 0.5 s.
        if (m_swipeSoundTimer <= 0f)
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlaySFX(SoundManager.SfxID.Swipe);
            }
            m_swipeSoundTimer = 0.5f;
        }

        // Change Bar of Charge after filling up first time
        if (m_barChargeCurrent == 0)
        {
            // The first charge on an empty bar swaps the static inner bar for the moving one and
            // lifts the first coloured segment to order 835, above the cover.
            UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/bar_inner"), false);
            m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/colored_bars").GetChild(0).GetComponent<SVGRenderer>().sortingOrder = 835;
        }

        // Each rubbing frame adds 2 × dt to both the heart and the bar. For example, a 0.5 s swipe
        // adds 1, growing the heart from 0.5 to 0.7.
        m_currentHeartCharge += (m_rubbingChargeRate * dt);
        m_barChargeCurrent += (m_rubbingChargeRate * dt);
        // Rubbing keeps the finger guide hidden for another second.
        m_fingerGuideDelay = 1.0f;
        // The bar scale is 1 − charge/75. On the last segment it is capped at 0.3: at charge 55
        // the raw 0.267 is kept, at 50 the raw 0.333 becomes 0.3.
        float barScaleX = Mathf.Lerp(1f, 0f, m_barChargeCurrent / m_barChargeMax);

        if (m_heartBarFilled == 2)
        {
            if (barScaleX > 0.3f)
            {
                barScaleX = 0.3f;
            }
        }

        m_barMoving.localScale = new Vector3(barScaleX, 1.0f, 1.0f);
        m_activeHeartToTap.localScale = Vector3.Lerp(m_baseHeartScale, m_maxHeartScale,
            m_currentHeartCharge / m_chargePerHeart);

        // HeartExplosion as soon as our heart fills
        if (m_currentHeartCharge >= m_chargePerHeart)
        {
            _HeartExplosion();
        }

        // Fill Heart when max charges surpassed
        if (m_barChargeCurrent >= m_barChargeTarget)
        {
            // Explode, then attach hearts, after attaching play heart bar
            _HeartExplosion();

            // Distinguishing when enough current charge is satisfied
            m_barChargeCurrent = m_barChargeTarget;
            b_canPlayBecauseNewVisit = false;

            // Tutorial extra condition
            if (m_state == State.TUTORIAL_START)
            {
                // In the tutorial, the flashes and first text give way to the blush text; normal
                // play just enters the blush state.
                m_state = State.TUTORIAL_BLUSH;
                UtilityLib.SafeSetActive(m_lightFlash, false);
                UtilityLib.SafeSetActive(m_darkFlash, false);
                UtilityLib.SafeSetActive(m_makeDokiText, false);
                UtilityLib.SafeSetActive(m_blushText, true);
            }
            else
            {
                m_state = State.MINIGAME_BLUSH;
            }

            UtilityLib.SafeSetActive(m_heartsSparkles, true);
            AnimationLib.AddSparkleAnimations(m_heartsSparkles.gameObject, 2f, 2.5f);

            // Segments count 1, 2, 3; the second one sets the bar to 0.3.
            m_heartBarFilled++;
            if (m_heartBarFilled == 2)
            {
                m_barMoving.localScale = new Vector3(0.3f, 1.0f, 1.0f);
            }
            Mathf.Clamp(m_heartBarFilled, 0, 4);

            // The third segment gains a level: the filled bubble, badge burst, both throbs and
            // label update, and, outside replay, the daily flag is saved.
            if (m_heartBarFilled >= 3)
            {
                UtilityLib.SafeSetActive(m_heartHeader.transform.FindChild("bar/bubble/filled"), true);
                _HeartExplosion2(m_barLevel);

                // Since value stacks, code would check again.
                m_filledHearts++;
                m_levelThrobTimer = 1.0f;
                m_heartThrobTimer = 1.0f;

                _UpdateLevelCount();

                if (!b_isReplayTutorial)
                {
                    DataManager.Instance.SetSenpaiInteractionHeart(m_senpaiIndex, true);
                }

                // The seventh level starts the same LOVEMODE_INTRO as the cake path, but the bar
                // is also reset here and the back button hidden until the transformation shows it
                // again.
                if (m_filledHearts >= 7)
                {

                    UtilityLib.SafeSetActive(m_buyButton, false);
                    UtilityLib.SafeSetActive(m_infoButton.transform, false);
                    UtilityLib.SafeSetActive(m_backButton, false);
                    // Crisp White Transition.
                    UtilityLib.SafeSetActive(m_whiteCover.gameObject, true);

                    DataManager.Instance.SetSenpaiHeartSegments(m_senpaiIndex, 21);
                    DataManager.Instance.SetSenpaiInteractionTimeStamp(m_senpaiIndex);

                    m_state = State.LOVEMODE_INTRO;

                    m_heartBarFilled = 0;
                    m_barChargeCurrent = 0;

                    UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("UPPER_CENTER/header/bar/bar_inner"), true);
                    m_barMoving.localScale = new Vector3(1f, 1.015f, 1f);
                }
                else
                {
                    // Display Restraint Mode
                    UtilityLib.SafeSetActive(m_textSpace, true);
                    // Below seven, a short line appears with the "continue" child hidden.
                    // _CheckExitScene reveals it once the blush ends and MINIGAME_TAPPING resumes,
                    // because three segments are now counted.
                    UtilityLib.SafeSetActive(m_textSpace.FindChild("continue"), false);
                    UtilityLib.SafeSetActive(m_buyButton, false);

                    // Setting Text
                    UIText textHint = new UIText(m_textSpace.FindChild("text"), UIText.AnimType.NONE);
                    // Range(0, 3) returns 0, 1 or 2. For m_senpaiIndex 2, the lookup index is 12,
                    // 13 or 14.
                    int lineIndex = UnityEngine.Random.Range(0, 3);
                    textHint.SetText(_GetLine(lineIndex));
                }
            }

            if (!b_isReplayTutorial)
            {
                // Saved as levels × 3 + segments. For example, 3 levels and a second segment saves
                // 11; a third segment wraps to 0 with the level already added, so 4 levels saves
                // 12. The visit number saved with it means the next segment needs a new visit.
                DataManager.Instance.SetSenpaiHeartSegments(m_senpaiIndex, (m_heartBarFilled % 3) + (m_filledHearts * 3));
                DataManager.Instance.SetSenpaiLastVisitNum(m_senpaiIndex, m_newVisitNum);
            }

            // Smile with blush and sound while the 2 s blush countdown runs.
            _SwitchFace(1, true, true);

            m_totalHeartPoints++;
            // The active heart, its button and its ray are hidden together, including the heart
            // the burst above just picked.
            m_activeHeartToTap.localScale = m_baseHeartScale;
            UtilityLib.SafeSetActive(m_activeHeartToTap, false);
            m_activeHeartButton.IsEnabled = false;
            UtilityLib.SafeSetActive(m_activeHeartRay, false);
            m_blushCountdown = 2.0f;
        }
    }
    private void _OnPressBuy()
    {
        // One handler serves both the header buy button and the popup's buy button, acting by
        // state. In the tutorial the first press opens a free popup and the second shows the cake.
        // In normal play the first press opens an 80-gem popup and the second buys.
        if (m_senpaiIIFrame.gameObject.activeSelf) return; // Prevent from working if Senpai Info panel is open.
        switch (m_state)
        {
            case State.TUTORIAL_CAFESPECIAL:
                UtilityLib.SafeSetActive(m_cafeSpecialText, false);
                UtilityLib.SafeSetActive(m_cover, false);
                UtilityLib.SafeSetActive(m_buyButton, false);
                UtilityLib.SafeSetActive(m_buyPopup, true);

                // The popup's button is wired to this same method once; the state set below
                // decides what its press does.
                m_buyPopupButton = m_buyPopup.FindChild("buy button");

                if (m_uiBuyPopup == null)
                {
                    m_uiBuyPopup = UILib.AddDefaultButton(m_buyPopupButton, _OnPressBuy);
                    m_uiBuyPopup.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedButtonPress));

                    Transform textTrans = m_buyPopupButton.FindChild("text");
                    MeshRenderer textRenderer = textTrans.GetComponent<MeshRenderer>();

                    // Callbacks
                    m_uiBuyPopup.HoverOffDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(35.2f, 5.02002f, 0f);
                        textRenderer.enabled = true;
                    };
                    m_uiBuyPopup.HoverOverDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(35.2f, -3.48f, 0f);
                        textRenderer.enabled = false;
                    };
                }

                // The tutorial popup shows a price of 0, and the gem and coin counters are shown
                // clamped for display.
                m_buyPopupButton.FindChild("text").GetComponent<TextMesh>().text = "0";
                m_buyPopupButton.FindChild("text/text").GetComponent<TextMesh>().text = "0";

                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, true);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, true);

                TextMesh gemText = m_rootObj.transform.FindChild("LOWER_LEFT/gem/text").GetComponent<TextMesh>();
                int gems = Mathf.Clamp((int)(SecureInt)DataManager.Instance.Get(DataManager.DataID.Gems), 0, GameParam.MAX_GEMS);
                gemText.text = gems.ToString();
                TextMesh coinText = m_rootObj.transform.FindChild("LOWER_LEFT/coin/text").GetComponent<TextMesh>();
                int coins = Mathf.Clamp((int)(SecureInt)DataManager.Instance.Get(DataManager.DataID.Coins), 0, GameParam.MAX_COINS);
                coinText.text = coins.ToString();

                m_state = State.TUTORIAL_CAFEBUY;
                if (m_cakeButton != null)
                {
                    m_cakeButton.transform.position = m_cakeButtonInitPos;
                }
                if (m_cakeToDrag != null)
                {
                    m_cakeToDrag.transform.position = m_cakeButtonInitPos;
                }
                UtilityLib.SafeSetActive(m_heartHeader, false);

                // The tutorial drop target sits 150 units above the head.
                Vector3 glowPos = m_senpaiTransform.transform.FindChild("torso/head").position;
                glowPos.y += 150f;

                m_headGlow.transform.position = glowPos;
                UtilityLib.SafeSetActive(m_headGlow, true);
                break;

            case State.TUTORIAL_CAFEBUY:
                UtilityLib.SafeSetActive(m_buyPopup, false);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, false);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, false);
                UtilityLib.SafeSetActive(m_cakeRoot, true);
                break;
            case State.MINIGAME_TAPPING:
                UtilityLib.SafeSetActive(m_cafeSpecialText, false);
                UtilityLib.SafeSetActive(m_cover, false);
                UtilityLib.SafeSetActive(m_buyButton, false);
                UtilityLib.SafeSetActive(m_buyPopup, true);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, true);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, true);
                // Opening the popup in normal play hides and disables the active heart so it
                // cannot be rubbed behind the popup.
                UtilityLib.SafeSetActive(m_activeHeartToTap, false);
                if (m_activeHeartButton != null)
                {
                    m_activeHeartButton.IsEnabled = false;
                }
                UtilityLib.SafeSetActive(m_activeHeartRay, false);

                m_buyPopupButton = m_buyPopup.FindChild("buy button");
                if (m_uiBuyPopup == null)
                {
                    m_uiBuyPopup = UILib.AddDefaultButton(m_buyPopupButton, _OnPressBuy);
                    m_uiBuyPopup.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null,
                        ResourceLoader.GetResource(SVGAssetID.RedButtonPress));

                    Transform textTrans = m_buyPopupButton.FindChild("text");
                    MeshRenderer textRenderer = textTrans.GetComponent<MeshRenderer>();

                    // Callbacks
                    m_uiBuyPopup.HoverOffDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(35.2f, 5.02002f, 0f);
                        textRenderer.enabled = true;
                    };
                    m_uiBuyPopup.HoverOverDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(35.2f, -3.48f, 0f);
                        textRenderer.enabled = false;
                    };
                }

                TextMeshPro buyPopupText = m_buyPopup.FindChild("popup/label").GetComponent<TextMeshPro>();
                // With fewer than 80 gems, the popup's buy button shows pressed and disabled, its
                // price text is hidden and the label is set for that case. Otherwise the label is
                // cleared and the price group shown.
                if ((SecureInt)DataManager.Instance.Get(DataManager.DataID.Gems) < 80)
                {
                    m_uiBuyPopup.SetPressedSprite();
                    m_uiBuyPopup.IsEnabled = false;
                    Transform buyText = m_buyPopupButton.FindChild("text");
                    MeshRenderer buyMsg = buyText.GetComponent<MeshRenderer>();
                    buyText.localPosition = new Vector3(35.2f, -3.48f, 0f);
                    buyMsg.enabled = false;
                    UtilityLib.SafeSetActive(m_buyTextGroup, false);
                    buyPopupText.text = "不足以購買";
                }
                else
                {
                    buyPopupText.text = string.Empty;
                    UtilityLib.SafeSetActive(m_buyTextGroup, true);
                }
                m_cancelPopupButton = m_buyPopup.FindChild("cancel button");
                if (m_uiClosePopup == null)
                {
                    // The cancel button is wired once, only on the normal-play path.
                    m_uiClosePopup = UILib.AddDefaultButton(m_cancelPopupButton, _OnPressCancel);
                    m_uiClosePopup.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null,
                        ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

                    Transform textTrans = m_cancelPopupButton.FindChild("text");
                    MeshRenderer textRenderer = textTrans.GetComponent<MeshRenderer>();

                    // Callbacks
                    m_uiClosePopup.HoverOffDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(0f, 5f, 0f);
                        textRenderer.enabled = true;
                    };
                    m_uiClosePopup.HoverOverDeleg = delegate ()
                    {
                        textTrans.localPosition = new Vector3(0f, -3.48f, 0f);
                        textRenderer.enabled = false;
                    };
                }

                m_buyPopupButton.FindChild("text").GetComponent<TextMesh>().text = "80";
                m_buyPopupButton.FindChild("text/text").GetComponent<TextMesh>().text = "80";

                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, true);
                UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, true);
                m_rootObj.transform.FindChild("LOWER_LEFT/gem/text").GetComponent<TextMesh>().text =
                    Mathf.Clamp((int)(SecureInt)DataManager.Instance.Get(DataManager.DataID.Gems), 0, GameParam.MAX_GEMS).ToString();
                m_rootObj.transform.FindChild("LOWER_LEFT/coin/text").GetComponent<TextMesh>().text =
                    Mathf.Clamp((int)(SecureInt)DataManager.Instance.Get(DataManager.DataID.Coins), 0, GameParam.MAX_COINS).ToString();

                m_state = State.MINIGAME_CAKEDRAG;
                if (m_cakeButton != null)
                {
                    m_cakeButton.transform.position = m_cakeButtonInitPos;
                }
                if (m_cakeToDrag != null)
                {
                    m_cakeToDrag.transform.position = m_cakeButtonInitPos;
                }
                UtilityLib.SafeSetActive(m_heartHeader, false);

                // The normal-play drop target is 150 above and 20 to the right of the head.
                Vector3 pos = m_senpaiTransform.transform.FindChild("torso/head").position;
                pos.y += 150f;
                pos.x += 20f;
                m_headGlow.transform.position = pos;
                UtilityLib.SafeSetActive(m_headGlow, true);
                break;

            case State.MINIGAME_CAKEDRAG:
                // Buying stores the cafe flag and deducts 80 gems, saved to the device before the
                // cake appears, so the purchase is kept even if the cake is never eaten. With
                // under 80 gems the press does nothing.
                if ((SecureInt)DataManager.Instance.Get(DataManager.DataID.Gems) >= 80)
                {
                    SoundManager.Instance.PlaySFX(SoundManager.SfxID.Buy);
                    DataManager.Instance.SetSenpaiInteractionCafe(m_senpaiIndex, true);
                    DataManager.Instance.DecreaseGems(80);
                    DataManager.Instance.SaveToDevice();

                    UtilityLib.SafeSetActive(m_buyPopup, false);
                    UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, false);
                    UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, false);
                    UtilityLib.SafeSetActive(m_cakeRoot, true);
                    UtilityLib.SafeSetActive(m_cakeAlpha, false);
                }
                break;
        }
    }
    private void _OnPressCancel()
    {
        // Closes the popup and restores the tapping view, showing the heart and ray only if this
        // visit's segment is still unearned.
        UtilityLib.SafeSetActive(m_buyButton, true);

        UtilityLib.SafeSetActive(m_buyPopup, false);
        UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/gem").gameObject, false);
        UtilityLib.SafeSetActive(m_rootObj.transform.FindChild("LOWER_LEFT/coin").gameObject, false);
        UtilityLib.SafeSetActive(m_activeHeartToTap, b_canPlayBecauseNewVisit);
        if (m_activeHeartButton != null)
        {
            m_activeHeartButton.IsEnabled = b_canPlayBecauseNewVisit;
        }
        UtilityLib.SafeSetActive(m_activeHeartRay, b_canPlayBecauseNewVisit);
        UtilityLib.SafeSetActive(m_heartHeader, true);
        UtilityLib.SafeSetActive(m_headGlow, false);
        m_state = State.MINIGAME_TAPPING;
    }

    private void _OnCakePress()
    {

    }

    private void _OnCakeOver()
    {
        // Moving onto the cake starts a drag, which ends when _CakeDrag sees the touch released.
        b_isDragging = true;
    }

    private void _OnCakeOff()
    {
    }

    private void _OnContinuePress(bool isTutorial = true)
    {
        if (SceneManager.Instance != null)
        {
            // After a black fade the root is hidden, the end flag is set and SenpaiScene is pushed
            // as a child with the character index and the given tutorial flag.
            TransitionAnimationManager.StartTransition(
                TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN,
                delegate ()
                {
                    Root.SetActive(false);
                    b_isTutorialEnd = true;
                    SceneManager.Instance.SetCurrentSceneChild<SenpaiScene>(m_senpaiIndex, isTutorial);
                }
            );
        }
    }
    private void _OnTutorialFinish()
    {
        // Leaves this scene, and the home scene too when entered from the game scene.
        SceneManager.Instance.ExitCurrentScene();
        if (b_isFromGameScene)
        {
            SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
        }
    }

    //
    // Public Callbacks
    //
    public override void OnDeviceBackButtonPress()
    {
        // The device back button takes the same path as the on-screen one.
        _OnPressBack();
    }

    //
    // Private Callbacks
    //

    // Back button
    private void _OnPressBack()
    {
        // Ignored during the first tutorial, which hides the back button.
        if (!b_isTutorial)
        {
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlaySFX(SoundManager.SfxID.Cancel);
            }
            SceneManager.Instance.ExitCurrentScene();
            if (b_isFromGameScene)
            {
                SceneManager.Instance.ExitCurrentScene(); // Exit home scene too
            }
        }
    }

    private void _OnCakeInfoPress()
    {
        // Opens the info panel with a fixed title and message for the cake.
        _CreateInfoPanel("咖啡廳特別餐", "買蛋糕先輩將獎勵你1整個心臟！蛋糕拖到他的嘴巴，學長可以有自己的蛋糕！");
    }
    private void _OnPressInfoOK()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
        }
        // Closing the panel plays the confirm sound and hides it.
        UtilityLib.SafeSetActive(m_infoPopup, false);
    }

    /// <summary>
    /// The character's line: short lines 0-2, long lines 3-5. Part-timer and Swimmer have no keys;
    /// their lines are only in the English tables.
    /// </summary>
    private string _GetLine(int lineIndex)
    {
        int keyIndex = m_senpaiIndex * 6 + lineIndex;
        if (keyIndex >= s_interactionKeys.Length)
        {
            string[][] texts = { s_smallText1, s_smallText2, s_smallText3, s_bigText1, s_bigText2, s_bigText3 };
            // The fallback needs m_senpaiIndex to be within the English tables.
            return texts[lineIndex][m_senpaiIndex];
        }
        // Only the second string of each entry is returned, never the English one at index 0.
        return s_interaction[s_interactionKeys[keyIndex]][1];
    }

    /// <summary>
    /// Keys for s_interaction, grouped per character as three short lines (S1–S3) followed by three
    /// long lines (B1–B3). The lookup index is m_senpaiIndex * 6 + lineIndex.
    /// </summary>
    static readonly string[] s_interactionKeys =
    {
        "NERDS1","NERDS2","NERDS3","NERDB1","NERDB2","NERDB3",
        "YOUNGS1","YOUNGS2","YOUNGS3","YOUNGB1","YOUNGB2","YOUNGB3",
        "LAZYS1","LAZYS2","LAZYS3","LAZYB1","LAZYB2","LAZYB3",
        "ARTS1","ARTS2","ARTS3","ARTB1","ARTB2","ARTB3",
        "MATSURIS1","MATSURIS2","MATSURIS3","MATSURIB1","MATSURIB2","MATSURIB3",
        "SCIENCES1","SCIENCES2","SCIENCES3","SCIENCEB1","SCIENCEB2","SCIENCEB3",
        "GAMERS1","GAMERS2","GAMERS3","GAMERB1","GAMERB2","GAMERB3", // Gamer
        "GOURMETS1","GOURMETS2","GOURMETS3","GOURMETB1","GOURMETB2","GOURMETB3", // Gourmet
        "DELINQUENTS1","DELINQUENTS2","DELINQUENTS3","DELINQUENTB1","DELINQUENTB2","DELINQUENTB3", // Delinquent
        "BASKETBALLS1","BASKETBALLS2","BASKETBALLS3","BASKETBALLB1","BASKETBALLB2","BASKETBALLB3", // Basketball
        "DRAMAS1","DRAMAS2","DRAMAS3","DRAMAB1","DRAMAB2","DRAMAB3",// Drama
        "GOATS1","GOATS2","GOATS3","GOATB1","GOATB2","GOATB3", // Goat
        "CALLIGRAPHYS1","CALLIGRAPHYS2","CALLIGRAPHYS3","CALLIGRAPHYB1","CALLIGRAPHYB2","CALLIGRAPHYB3", // Calligraphy
        "BUTLERS1","BUTLERS2","BUTLERS3","BUTLERB1","BUTLERB2","BUTLERB3", // Butler
        "COUNCILS1","COUNCILS2","COUNCILS3","COUNCILB1","COUNCILB2","COUNCILB3",// Council
        "CRAMMERS1","CRAMMERS2","CRAMMERS3","CRAMMERB1","CRAMMERB2","CRAMMERB3", // Crammer
        "IDOLS1","IDOLS2","IDOLS3","IDOLB1","IDOLB2","IDOLB3", // Idol
        "ROCKERS1","ROCKERS2","ROCKERS3","ROCKERB1","ROCKERB2","ROCKERB3",// Rocker
        "SENSEIS1","SENSEIS2","SENSEIS3","SENSEIB1","SENSEIB2","SENSEIB3",// Sensei
        "CHILDHOODS1","CHILDHOODS2","CHILDHOODS3","CHILDHOODB1","CHILDHOODB2","CHILDHOODB3",// Childhood
        "INFIRMARYS1","INFIRMARYS2","INFIRMARYS3","INFIRMARYB1","INFIRMARYB2","INFIRMARYB3",// Infirmary
        "PLAYBOYS1","PLAYBOYS2","PLAYBOYS3","PLAYBOYB1","PLAYBOYB2","PLAYBOYB3",// Playboy
        "CUPIDS1","CUPIDS2","CUPIDS3","CUPIDB1","CUPIDB2","CUPIDB3",// Cupid
        "TEACERS1","TEACERS2","TEACERS3","TEACERB1","TEACERB2","TEACERB3",// Tea
        "ARCHERYS1","ARCHERYS2","ARCHERYS3","ARCHERYB1","ARCHERYB2","ARCHERYB3", // Archery
        "NINJAS1","NINJAS2","NINJAS3","NINJAB1","NINJAB2","NINJAB3", // Ninja
    };

    /// <summary>
    /// Each value holds two strings: the English line at 0 and the displayed second-language line
    /// at 1.
    /// </summary>
    static readonly Dictionary<string, string[]> s_interaction = new Dictionary<string, string[]>()
    {
        { "NERDS1", new string[] { "Wah! That tickles! Haha!", "呀！好癢啊！哈哈！" } },
        { "NERDS2", new string[] { "That feels sort of nice :3", "這感覺還挺不錯的 :3" } },
        { "NERDS3", new string[] { "Why are you petting me? It's not because I'm cute, is it???", "爲什麽這樣撫摸我？不是因爲我可愛吧，是嗎？？？" } },
        { "NERDB1", new string[] { "You know people keep telling me I'm cute. But that's because they probably haven't seen you. You're the cutest person I know!", "你知道嗎，人人都説我很可愛。但那是因爲他們還沒遇到你。你是我認識最可愛的人！" } },
        { "NERDB2", new string[] { "I have all these stuffed animals to cuddle. But my favorite person to cuddle with is you! Your hugs are the best!", "我有這些玩偶可抱抱。但我最喜歡抱抱的是你！你的擁抱最好了！" } },
        { "NERDB3", new string[] { "I don't just go to the cafe because you bake my favorite sweets for me. I really really love spending time with you! I like soooo much!", "我來咖啡廳並不衹是因爲你常爲我做我喜歡的甜點。我是真的真的很喜歡與你相處的時間！我好喜歡好喜歡你！" } },

        { "YOUNGS1", new string[] { "Wah! That tickles! Haha!", "呀！好癢啊！哈哈！" } },
        { "YOUNGS2", new string[] { "That feels sort of nice :3", "這感覺還挺不錯的 :3" } },
        { "YOUNGS3", new string[] { "Why are you petting me? It's not because I'm cute, is it???", "爲什麽這樣撫摸我？不是因爲我可愛吧，是嗎？？？" } },
        { "YOUNGB1", new string[] { "You know people keep telling me I'm cute. But that's because they probably haven't seen you. You're the cutest person I know!", "你知道嗎，人人都説我很可愛。但那是因爲他們還沒遇到你。你是我認識最可愛的人！" } },
        { "YOUNGB2", new string[] { "I have all these stuffed animals to cuddle. But my favorite person to cuddle with is you! Your hugs are the best!", "我有這些玩偶可抱抱。但我最喜歡抱抱的是你！你的擁抱最好了！" } },
        { "YOUNGB3", new string[] { "I don't just go to the cafe because you bake my favorite sweets for me. I really really love spending time with you! I like soooo much!", "我來咖啡廳並不衹是因爲你常爲我做我喜歡的甜點。我是真的真的很喜歡與你相處的時間！我好喜歡好喜歡你！" } },

        { "LAZYS1", new string[] { "Hmn? Did you need something?", "嗯？你需要什麽嗎？" } },
        { "LAZYS2", new string[] { "Thanks for waking me up.", "謝謝你叫醒我。" } },
        { "LAZYS3", new string[] { "That feels so nice and relaxing.", "感覺真好，好舒服。" } },
        { "LAZYB1", new string[] { "I take the best naps when you're around. Your presence makes me feel so comfortable and at home. I might get addicted to this.", "有你在我睡得最熟。你的存在讓我的心情放鬆，讓我像是待在自家一樣自在。我可能會上癮。" } },
        { "LAZYB2", new string[] { "You ask why I look so tired? It's because recently I've been having trouble sleeping. I can't sleep when I'm not using you as a pillow.", "你問我爲什麽看起來這麽累？是因爲我這一陣子睡不好。你不在當我的枕頭時我就睡不著。" } },
        { "LAZYB3", new string[] { "I may look lazy. But if it's for you, I will do anything. Of course I'll help out the person I like. You know you can depend on me right?", "我可能看起來很懶。可是如果是爲了你，我什麽都做。我當然會幫助我喜歡的人。你知道你能依靠我的吧？" } },

        { "ARTS1", new string[] { "Hmn? Did you want to watch me paint?", "嗯？你想看我繪畫嗎？" } },
        { "ARTS2", new string[] { "Care to join me in making art?", "要不要跟我一起創作藝術？" } },
        { "ARTS3", new string[] { "You're so beautiful! Indeed a work of art!", "你好漂亮！真是個藝術！" } },
        { "ARTB1", new string[] { "Spending time with you always inspires me to make art! There's so many feelings I need to express. You are my greatest muse.", "與你在一起給我靈感創作藝術！好多情感我需要表達。你真是我的靈感女神。" } },
        { "ARTB2", new string[] { "I am grateful that I get to see a beautiful work of art everyday. Eh? Which artwork am I talking about? You of course!", "我很感謝每天能看到這麽美麗的藝術品。咦？我指的是哪個藝術品呢？當然是你！" } },
        { "ARTB3", new string[] { "You know I don't just hang around you because I think you look beautiful right? You also good heart. I think that's where your real beauty lies.", "你知道我喜歡跟你在一起的原因不衹是因爲我覺得你漂亮吧？你心地善良。我認爲你真正的美來自内在。" } },

        { "MATSURIS1", new string[] { "What is it? You wanna touch my biceps?", "什麽事？你想摸我的二頭肌嗎？" } },
        { "MATSURIS2", new string[] { "HAH! I feel so energized! Thanks!", "啊！我覺得好有活力！謝謝！" } },
        { "MATSURIS3", new string[] { "I'm on fire! AHHHH!", "我燃燒起來了！啊！" } },
        { "MATSURIB1", new string[] { "Knowing that I'll get to see you at school is what helps get up in the morning! Every day is a great day when I see you!", "知道能在學校看見你是我早上起床的動力！看到你的每一天都很美好！" } },
        { "MATSURIB2", new string[] { "My feelings for you burn hotter than a thousand suns! You are the fire in my soul! It feels great to be alive when I'm with you!", "我對你的情感燃燒的比一千個太陽還要炎熱！你是我心靈的火苗！有你在，活著的感覺真好。" } },
        { "MATSURIB3", new string[] { "My love for you is stronger than I am! I feel like nothing can bring me down when you're around! Thank you for being my inspiration to celebrate life!", "我對你的愛比我自己還强！我覺得有你在沒有什麽能擊倒我！謝謝你給我激勵我慶祝人生！" } },

        { "SCIENCES1", new string[] { "What? Is this an experiment?", "什麽？這是個實驗嗎？" } },
        { "SCIENCES2", new string[] { "Of course you'd trigger a reaction! It's only natural!", "你當然會引起反應嘍！這是自然的！" } },
        { "SCIENCES3", new string[] { "That feels quite nice. Thanks.", "這樣感覺很不錯。謝謝。" } },
        { "SCIENCEB1", new string[] { "Hmn. So this is what happens when you talk to someone you like eh? It is quite the interesting experience. What a rush of endorphins you have given me!", "嗯。這就是與你喜歡的人説話的感覺吧？是個很有趣的體驗。你帶給我的是一股多麽强烈的感覺！" } },
        { "SCIENCEB2", new string[] { "After some careful observation, I have come to the conclusion that one of the constants in my life is you. Thank you for always being here for me!", "經過仔細觀察后，我得出的結論是你是我生命中其中一個常數。謝謝你總是在我身旁！" } },
        { "SCIENCEB3", new string[] { "You know spending time with you makes me happier than finding out my latest experiment works! I really like you! That is one fact that I know to be true!", "與你相處比我發現最近的實驗成功給我帶來更大的喜樂！我真的很喜歡你！這是我知道的事實！" } },

        { "GAMERS1", new string[] { "I guess this is like essential otome game mechanics.", "我想這是少女游戲必要的機制吧。" } },
        { "GAMERS2", new string[] { "Hey! Wanna play video games with me?", "欸！要不要跟我一起玩電玩啊？" } },
        { "GAMERS3", new string[] { "Spending time with you is so much fun!", "與你相處真好玩！" } },
        { "GAMERB1", new string[] { "You're amazing, you know that? I'm really glad you're the person that I like. In this game of love, I'm happy you're my Player 2.", "你好了不起啊，你知道嗎？我好高興你是我喜歡的人。在這愛情的游戲，我很開心有你當我的第二玩家。" } },
        { "GAMERB2", new string[] { "I must admit, spending the day with you is as great as spending a day playing video games, if not better! We should go out more!", "我得承認，與你在一起的一天跟打電玩的一天一樣好玩，若不是更好玩！我們應該更常出去玩！" } },
        { "GAMERB3", new string[] { "Whoa! Did you just beat my high score in my favorite game? Guess I've got some serious competition here! I knew you were a keeper!", "哇！你打破了我最愛的游戲的記錄啊？我想我真的遇到勁敵了！我就知道你是我的一輩子！" } },

        { "GOURMETS1", new string[] { "You're so sweet to me!", "你對我好甜蜜啊！" } },
        { "GOURMETS2", new string[] { "Let me cook you for you!", "讓我爲你料理吧！" } },
        { "GOURMETS3", new string[] { "Hey! I made you bento!", "欸！這是我爲你做的便當！" } },
        { "GOURMETB1", new string[] { "You know, cooking meals with you combines two of my favorite things! Spending time with you and food! Let's do it again sometime!", "你知道嗎，跟你一起做料理組合了我最喜歡的兩件事！跟你在一起還有美食！找個時間再做一次！" } },
        { "GOURMETB2", new string[] { "Hey! When are you free? I wanna take you to my favorite restaurant! Getting to share the things you like with the person you like is the best feeling in the world.", "欸！你哪時有空？我想帶你去我最喜歡的餐廳！與喜歡的人分享你喜歡的事物是世界上最好的感覺！" } },
        { "GOURMETB3", new string[] { "Let me make you dinner! I've always wanted to serve you a full course meal! I'll make an amazing meal befitting someone as amazing as you!", "讓我爲你做晚餐！我一直很想爲你準備套餐！我會做出精彩的料理符合像你如此奇妙的人！" } },

        { "DELINQUENTS1", new string[] { "H-hey! Where are you touching?", "欸！你摸哪裡呀？" } },
        { "DELINQUENTS2", new string[] { "Yo! Wanna hang out?", "Yo！要不要去約會？" } },
        { "DELINQUENTS3", new string[] { "Ouch. Sorry, had a fight earlier. Just a bruise.", "哎呦。對不起，剛才打了一個架。不過是個瘀青。" } },
        { "DELINQUENTB1", new string[] { "Whoa. Slow down there. I'm trying to exercise some self control here. I want to show you that delinquents can be gentlemen too.", "哎呀，等等 等等。我正在訓練我的自製能力呢。我想讓你看看混混也能變成紳士。" } },
        { "DELINQUENTB2", new string[] { "I know I look like someone people tell you that you shouldn't hang out with. But somehow you still choose to spend time with me. It makes me happy, knowing that you chose me.", "我知道我的長像是人人所說不能在一起的人。但不知怎的你還是選擇跟我相處。知道你選擇了我讓我很開心。" } },
        { "DELINQUENTB3", new string[] { "If anybody causes you any trouble, don't hesitate to come to me! I'll show them what it means to mess with someone important to me!", "如果有人找你麻煩，不用怕儘管告訴我！我讓他們瞧瞧欺負對我很重要的人是什麽意思！" } },

        { "BASKETBALLS1", new string[] { "Hey! Catch ya later at the game?", "欸！待會兒在球賽上見？" } },
        { "BASKETBALLS2", new string[] { "Y-yo! Whatcha doin???", "Yo！在幹嘛？？？" } },
        { "BASKETBALLS3", new string[] { "Hey! How's my favorite cheerleader?", "欸！我最喜歡的啦啦隊員最近如何？" } },
        { "BASKETBALLB1", new string[] { "Thanks for attending all my matches! It really means a lot to me. I'm a really lucky guy to have you by my side. I'm glad you're the one I fell for.", "謝謝你參加我每一場球賽。我真幸運有你伴在我身旁。很高興我愛上的人是你。" } },
        { "BASKETBALLB2", new string[] { "Whenever I hear your voice, cheering for me from the stands, I feel so motivated! Even if I'm tired, I am able to carry on and do my best!", "每當我聽見你在場外爲我加油的聲音就覺得好有動力！即使累了，還是能繼續盡全力！" } },
        { "BASKETBALLB3", new string[] { "You're really supportive of me and my basketball dreams. I also want to support you in all the things that you do. I'm always here for you!", "你真的很支持我和我的籃球夢想。我也想要支持你做的每件事。我會一直在你身邊！" } },

        { "DRAMAS1", new string[] { "Hello there, my princess.", "嗨，我的公主。" } },
        { "DRAMAS2", new string[] { "Princess, I'm glad you are here with me.", "公主，真高興你在我身邊。" } },
        { "DRAMAS3", new string[] { "Princess, I reserved seats for you at the show!", "公主，演出上爲你保留座位哦！" } },
        { "DRAMAB1", new string[] { "No amount of gold or gems can surmount to what you mean to me. You are my greatest treasure, princess. Nothing in this world is more important.", "再多的金幣或寶石都無法超越你對我的意義。我的公主，你是我最寶貴的珍寶。世上沒有什麽還更重要的了。" } },
        { "DRAMAB2", new string[] { "I swear, by all my power as the rightful heir to the throne, I will make you the happiest girl alive. Please continue to be my one and only princess.", "我以王位繼承人的所有權力發誓，我會讓你成爲世界上活著最快樂的女孩。請繼續當我獨一無二的公主。" } },
        { "DRAMAB3", new string[] { "How lucky am I, as a prince, to have a princess who supports me and goes to every one of my plays? Clearly I am the luckiest man in all the kingdom!", "我是多麽幸運的王子啊，有你這麽支持我的公主，來看我的每一場演出。很顯然我是所有王國裡最幸運的男人！" } },

        { "GOATS1", new string[] { "Baa baa black sheep. Just kidding. Baaaa.", "咩咩 黑羊。開玩笑。咩{" } },
        { "GOATS2", new string[] { "Got any nice tea leaves I can chew on?", "有好的茶葉讓我咀嚼嗎？" } },
        { "GOATS3", new string[] { "Aren't you glad I'm human?", "難道你不開心我是個人類嗎？" } },
        { "GOATB1", new string[] { "Hey! Thanks for hanging out with me on the bleachers at the last game. Being a mascot on the sidelines gets lonely! I really appreciate it! Baaaaa!", "嘿！謝謝你上一場球賽陪我一起坐。在場邊當吉祥物很孤單！非常感激！咩~！" } },
        { "GOATB2", new string[] { "I'm thankful that you aren't bothered by the fact that people might think strangely of you for hanging out with me. You're a really cool person, you know that? Baaa.", "很感謝你不屑其他人的看法，願意跟我出去。你真的很酷，你知道嗎？" } },
        { "GOATB3", new string[] { "Hey! Wanna go out with me? Not to anything mascot or goat-related! Promise! Just a real nice, normal date! What do you say? Ba-- I mean, yep!", "嘿！要不要跟我約會？沒有任何有關吉祥物或羊的！我發誓！衹是個正常，好玩的約會！你説呢？咩- 哦，我是説耶！" } },

        { "CALLIGRAPHYS1", new string[] { "I-I'm getting quite flustered. Please refrain from doing that.", "我-我覺得很慌亂。請不要這麽做。" } },
        { "CALLIGRAPHYS2", new string[] { "Hello, my dear. How have you been?", "嗨，親愛的。最近如何？" } },
        { "CALLIGRAPHYS3", new string[] { "Hello! I've made you another painting!", "哈嘍！我又作了一幅畫！" } },
        { "CALLIGRAPHYB1", new string[] { "I've got a big gallery event soon. I would really appreciate it if you went. I want to show my most important person the work I'm proud of!", "我很快就會有個大畫廊。你能去的話我會很開心，很感激。我想獻出我感到驕傲的作品給我最重要的人！" } },
        { "CALLIGRAPHYB2", new string[] { "My dream is to be able to capture the same level of elegance and beauty in my work as you exude in the way you carry yourself . You are truly beautiful, my dear.", "我的夢想是能夠在我的畫裡捕捉和你散發出相等水平的優雅與美麗。你真的很漂亮，我親愛的。" } },
        { "CALLIGRAPHYB3", new string[] { "I've got a big family gathering soon. It's going to be a really entertaining event! I'd be glad if you'd be my date! I'll introduce you to everybody!", "我不久有個大家庭聚會。這會是個非常有趣的活動！很高興有你當我的伴侶！我會將你介紹給大家！" } },

        { "BUTLERS1", new string[] { "Yes, my lady? What is it?", "我的夫人。什麼事？" } },
        { "BUTLERS2", new string[] { "Do you require my services, my lady?", "夫人需要我的服務嗎？" } },
        { "BUTLERS3", new string[] { "My lady, I am glad to serve you.", "我的夫人，我很樂意地服務你。" } },
        { "BUTLERB1", new string[] { "P-pardon me for not being able to maintain proper butler behavior. My heart is beating so fast. Apparently, it's quite difficult to maintain a professional demeanor around you.", "請－請原諒我不能保持管家適當的行為。我的心跳加速。很顯然，在你身邊很難維持專業風範。" } },
        { "BUTLERB2", new string[] { "Whatever it is that you require of me, do not hesitate to ask for it. I only live to serve you, to treasure you. It is what you deserve, my lady.", "不管你需要什麼，請不要猶豫地告訴我。我活著就是為了要服務你，珍惜你。這是為你的，我的夫人。" } },
        { "BUTLERB3", new string[] { "Would you like it if we spend time together outside of school? As more than just a lady and her butler? I think I would also like that very much.", "你會想要在校外共處嗎？不僅以夫人管家的身份在一起？我想我也會非常喜歡的。" } },

        { "COUNCILS1", new string[] { "Uhm. May I ask what you think you're doing?", "嗯。我能問你是在幹嘛嗎？" } },
        { "COUNCILS2", new string[] { "W-what? I'm not blushing!", "什－什麼？我沒有臉紅！" } },
        { "COUNCILS3", new string[] { "P-please. I need to concentrate on my work.", "拜－拜託。我必須專心工作。" } },
        { "COUNCILB1", new string[] { "I'm always at the cafe because it's a nice and quiet place to work. What are you saying? I-I don't just go because I like you or anything! Although I do, that is, like you.", "我常在咖啡廳裡因為這裡環境好又安靜，適合工作。你在說什麼？我－我來不只是因為我喜歡你還是什麼的！雖然，是真的，我喜歡你。" } },
        { "COUNCILB2", new string[] { "Thank you for being a model student and a hardworker. Truly, I have made my choice wisely by falling for someone like you. I hope you find me satisfactory as well.", "謝謝你總是是個模範學生，工作勤奮。愛上你真的是個明智的選擇。希望你也對我滿意。" } },
        { "COUNCILB3", new string[] { "I know I'm always busy with my student council work. But please don't hesitate to come spend time with me. Your company truly makes me happy.", "我知道我總忙於學生會的工作。但請不要猶豫來找我。你的陪伴讓我真心開心。" } },

        { "CRAMMERS1", new string[] { "U-uhm. I'm trying to type my paper.", "呃。我正在試著打我的論文。" } },
        { "CRAMMERS2", new string[] { "Y-yeah. My thesis research is finally done!", "對呀。我的論文終於寫完了。" } },
        { "CRAMMERS3", new string[] { "Thanks for the tea!", "謝謝你的茶！" } },
        { "CRAMMERB1", new string[] { "Now that my thesis is completed, I have free time more or less. And I'd like to spend that free time with you, if it's okay? Just tell me when you have a day off and I can plan where we'll go.", "現在我的論文寫完了，我多多少少也有空檔了。我想把時間花在你身上，可以嗎？告訴我你哪時候有空，我可以計劃看要去哪裡。" } },
        { "CRAMMERB2", new string[] { "I think I was lucky that you were the one who ended up managing the cafe! Without you waking me up on time to write my thesis, I don't think I would've been able to finish it. You're the greatest!", "我想我真的很幸運有你經營咖啡廳。沒有你叫醒我寫論文的話，我應該沒有能夠完成它。你最好了！" } },
        { "CRAMMERB3", new string[] { "Despite my messy hair and clothes, you still talked to me and spent time with me. You never thought I was strange or creepy. I'm glad the person I like is a kind-hearted human being.", "即使我的頭髮和穿著打扮凌亂，你還是跟我說話，陪伴我。你不曾覺得我是個怪人。真開心我喜歡的人是個心地善良的人。" } },

        { "IDOLS1", new string[] { "You want my autograph?", "要我的簽名嗎？" } },
        { "IDOLS2", new string[] { "C-Careful!!! My fans might see us!", "小心！！！不要讓粉絲看到我們！" } },
        { "IDOLS3", new string[] { "Superstar Suzuki at your service!", "巨星鈴木為你服務！" } },
        { "IDOLB1", new string[] { "Hey! Hey! When are you free? Let's go out! I'll take you to anywhere in the world! Just tell me where you wanna go! But for me, anywhere is fine as long as I'm with you!", "喂！喂！你什麼時候有空？我們一起出去吧！我帶你到世界任何角落！告訴我你想去哪裡！對我而言，只要跟你在一起哪裡都好！" } },
        { "IDOLB2", new string[] { "I'm so fortunate to have someone like you. I don't have to be the perfect, amazing, celestial being that people expect me to be. I can be myself. Thank you for accepting me for who I am.", "我能有你真是幸運。我不用當那個人人期望完美無瑕，令人驚奇的偶像。我可以做自己。謝謝你接受真正的我。" } },
        { "IDOLB3", new string[] { "It's so nice just spending the day talking to you like this. These are my favorite moments. Just being able to hang out and get to know the person I like.", "能夠這樣跟你聊天度過一天真好。這是我最喜歡的時刻，能放輕鬆，和我喜歡的人共處更認識彼此。" } },

        { "ROCKERS1", new string[] { "You wanna hear my newest song?", "想聽我的新歌嗎？" } },
        { "ROCKERS2", new string[] { "H-Hey! W-watch it!", "喂！留意一點！" } },
        { "ROCKERS3", new string[] { "Careful! You're messing up my hair!", "小心點！你會把我頭髮弄亂！" } },
        { "ROCKERB1", new string[] { "You know, I've never really understood why people listened to all these love songs. But when I met you, all the love songs started to make sense.", "你知道嗎，我不曾真正了解為何大家都聽這些情歌。但遇見你後，這些情歌開始有了意義。" } },
        { "ROCKERB2", new string[] { "Oh? You liked my band's newest single? I'm happy to hear that. I knew I fell for a person with great taste in music! By the way, that song was written about you.", "哦？你喜歡我們樂團的新單曲？太好了。我就知道自己愛上了對音樂有好品味的人。對了，那首歌是想著你寫出來的。" } },
        { "ROCKERB3", new string[] { "Listening to my favorite records with you is definitely one of my favorite things to do. It's always a pleasure to be in good company while listening to good music. I hope we do this more often!", "與你一起聽我最喜歡的音樂絕對是我最喜歡做的事。有個好伴聽好音樂是最好的。希望我們可以更常這麼做。" } },

        { "SENSEIS1", new string[] { "Got to admit. That's pretty relaxing.", "我不得不承認，這真的很舒服。" } },
        { "SENSEIS2", new string[] { "W-what are you doing? We're in school!", "你－你在幹嘛？我們在學校耶！" } },
        { "SENSEIS3", new string[] { "H-Hey. You need help with school work again?", "喂。你課業上有需要幫忙的嗎？" } },
        { "SENSEIB1", new string[] { "Uhh, please don't do that in public.You know I'm a man, right? And I'm your teacher too. If you keep doing that, I won't be able to control myself. Gotta be a bit more careful!", "呃，請不要在公共場所這樣做。你知道我是個男人，對吧？我也是你的導師。你繼續這樣做的話，會害我克制不了自己的。要小心一點。" } },
        { "SENSEIB2", new string[] { "I have to wait three years until you graduate. Three years. But that's okay. For you, I can wait a lifetime. What do you mean you didn't think I was a romantic?", "我必須等三年，等到你畢業後。三年。但沒關係。為了你，我可以等一輩子。什麼意思？你沒想到我也很浪漫。" } },
        { "SENSEIB3", new string[] { "Meeting you was a little bit unexpected, and falling for you even more so. But no matter how complicated our situation is, I don't regret any second of it.", "遇見你有點出乎預料，愛上你更是如此。但無論我們的情況多複雜，我任何一秒都不後悔。" } },

        { "CHILDHOODS1", new string[] { "A-ah. Y-yes? What is it?", "啊。啥？什麼事啊？" } },
        { "CHILDHOODS2", new string[] { "H-here! Pet the teddy bear instead!", "這！撫摸泰迪熊吧！" } },
        { "CHILDHOODS3", new string[] { "It's always nice to see you!", "看見你真好。" } },
        { "CHILDHOODB1", new string[] { "H-hey! You can't keep acting like when we did when we were kids. It's different now that we're older. I don't dislike it but you should be more aware of your actions.", "喂！你不能再這像我們小時候這樣。現在不一樣，我們都長大了。不是我不喜歡，但你應該對你的舉止小心一點。" } },
        { "CHILDHOODB2", new string[] { "I can't believe I found you after all this time. When I saw you again, I remembered all the times we spent playing together as kids.I've really missed you, you know?", "我不敢相信這麼多年後還能找到你。我再遇見你時，記得我們小時候一起玩耍所有的記憶。我真的很想你，你知道嗎？" } },
        { "CHILDHOODB3", new string[] { "Know that I'm always here for you. Just as I was then, I forever will be from now on. I'll never leave your side again. You are my most important person.", "記住，我一直會在你身邊。就如往時，現在起到永遠，我永不離開你身旁。你是我心裡最重要的人。" } },

        { "INFIRMARYS1", new string[] { "Why, hello my dear!", "哦，嗨親愛的！" } },
        { "INFIRMARYS2", new string[] { "Do you need medical assistance?", "需要醫療援助嗎？" } },
        { "INFIRMARYS3", new string[] { "Don't push yourself too hard okay?", "不要累壞自己, 好嗎？" } },
        { "INFIRMARYB1", new string[] { "U-uhm. Y-you almost gave me a heart attack there. Please refrain from doing that in school. It's not appropriate behavior between doctor and patient.", "嗯。你－你差點讓我心臟病發。請不要在學校裡這樣做。這不是醫生病人之間適當的互動行為。" } },
        { "INFIRMARYB2", new string[] { "If you feel tired, you are always welcome to rest at the infirmary. You are very precious to me and I care about your well-being. So don't ever hesitate to depend on me.", "你如果累了，可以隨時來醫務室裡休息.你對我而言非常寶貴，我也很關心你。千萬不要猶豫地信賴我。" } },
        { "INFIRMARYB3", new string[] { "Darling, it would be my greatest joy to take care of you. Being able to give you strength would truly make me happy. And I'm not just saying that because you're my patient.", "親愛的，照顧你是我最大的喜樂。能夠給你力量讓我很開心。我也不是因為你是我的病人才這麼說的。" } },

        { "PLAYBOYS1", new string[] { "Hehe. I guess you like me.", "嘻嘻。我猜你喜歡我吧。" } },
        { "PLAYBOYS2", new string[] { "Hey, sweetheart. Care to join me for tea?", "甜心，要不要跟我喝杯茶？" } },
        { "PLAYBOYS3", new string[] { "Do you enjoy petting my silky smooth hair?", "你享受撫摸我光滑的頭髮嗎？" } },
        { "PLAYBOYB1", new string[] { "Hey. You know I've been trying to change my ways. I'm trying not to be overly forward with my actions. But if you keep doing that, I'll have a difficult time in keeping my promise.", "喂。你知道我一直試著改變我的行為吧。我試著不要太過主動。但是你繼續這樣子的話，我很難保持承諾喔。" } },
        { "PLAYBOYB2", new string[] { "You're really something special, you know that? I swear to you, you're my one and only. There's no one else I'd rather spend all my time with.", "你真的很特別，你知道嗎？我向你發誓，你是我的唯一。我不想把所有時間花在任何人上。" } },
        { "PLAYBOYB3", new string[] { "Hey. Will you go out on a date with me? I just want to talk to you over dinner and maybe catch a movie. I want to have the chance to show you that I'm serious about you.", "喂。你願意跟我出去約會嗎？我只想和你吃個晚飯聊聊天或是看個電影。我想要有個機會表現給你看我對你是認真的。" } },

        { "CUPIDS1", new string[] { "That was a shot to my heart!", "我的心臟被射中了！" } },
        { "CUPIDS2", new string[] { "Why yes, my wings are extra fluffy!", "哦，是的，我的翅膀真的很鬆軟！" } },
        { "CUPIDS3", new string[] { "Are you in love with me yet?", "你愛上我了沒?" } },
        { "CUPIDB1", new string[] { "So this is what it's like to have someone you love. Being with you is the best feeling in the world. Everyday is like Valentine's day when I'm with you!", "這就是戀愛的感覺啊。跟你在一起是世上最美好的感覺。跟你在一起的每一天像是情人節!" } },
        { "CUPIDB2", new string[] { "I can't wait for next Valentine's day! I can finally celebrate it with someone I like! l promise, you'll have the best Valentine's day ever! I'm an expert at celebrating it, you know!", "好期待下一個情人節！終於可以跟喜歡的人慶祝了！我發誓你會有個最好的情人節！我在這一方面是個專家呢，你知道的！" } },
        { "CUPIDB3", new string[] { "Do you believe in true love? Well, I do. It's the only thing that explains what I feel when I look at you.", "你相信真愛嗎？我相信。這是唯一能夠解釋每當我看你感受到的感覺。" } },

        { "TEACERS1", new string[] { "W-Wah! Y-you touched me.", "哇－哇！你－你摸我。" } },
        { "TEACERS2", new string[] { "Are you mine yet?", "你是我的了嗎?" } },
        { "TEACERS3", new string[] { "Want some home-brewed tea?", "要不要我釀的茶？" } },
        { "TEACERB1", new string[] { "I prepared this new brew of tea for you! N-no! It's not like the last one. I swear. There's nothing dubious mixed in it. I think. No, really!", "我為了你準備了新茶葉。不－不是像上次的那樣。我發誓。這沒有加了什麼可疑的東西。我想。不，是真的！" } },
        { "TEACERB2", new string[] { "I'm sorry if I come across as a bit possessive. I'm just not so comfortable with anyone else hanging around you. I'm scared that they might take you away from me.", "我如果表現得有點佔有慾太強，真的很抱歉。知是看到其他人與你在一起讓我覺得不舒服。我怕他們會把你搶走。" } },
        { "TEACERB3", new string[] { "I really like you, you know. I hope you feel the same way about me. I'd do anything for you to be mine and mine alone.", "我真的很喜歡你，你知道嗎。希望你對我的感覺一樣。只要能讓你成為我的，我什麼都做。" } },

        { "ARCHERYS1", new string[] { "Bullseye! Straight to my heart!", "靶心！直射我心裡！" } },
        { "ARCHERYS2", new string[] { "How are you, my dear?", "親愛的，你好嗎？" } },
        { "ARCHERYS3", new string[] { "W-well. This was a nice distraction.", "嗯。這樣分散注意力還挺不錯的。" } },
        { "ARCHERYB1", new string[] { "H-hey. Hold back a little. I'm getting quite flustered. Sorry, I can't seem to concentrate on anything else when you're around.", "喂喂。等等。我覺得很慌張。對不起，有你在，我似乎無法專心於任何事。" } },
        { "ARCHERYB2", new string[] { "Hey. Let's go out some time. We can sail the seas on our family yacht. I hope you don't mind that I'm a bit forward with my advances. I am, after all, aiming for your heart!", "喂。有空一起約會吧。我們可以用我們家的遊艇遊海。希望你不介意我進一步展開行動。我畢竟是以你的心瞄準為目標！" } },
        { "ARCHERYB3", new string[] { "Thank you for attending my last archery competition. It really meant a lot to me that you were there. I won that trophy to impress you! Did it work?", "謝謝你來看我的最近的射箭比賽。這對我來說意義重大。我是為了要打動你而贏獎盃的。有用嗎？" } },

        { "NINJAS1", new string[] { "Gems? Coins? My love?", "寶石？金幣？親愛的？" } },
        { "NINJAS2", new string[] { "Whoa! You found me!", "哇！你找到我了！" } },
        { "NINJAS3", new string[] { "Got any shurikens?", "有手裡劍嗎？" } },
        { "NINJAB1", new string[] { "D-do you want some extra coins and gems? W-what? No! I didn't hoard all of this loot just for you! W-what are you talking about? What do you mean no one else received anything today?", "要－要不要一些金幣寶石？什－什麼？不！我並沒有為你囤積這一切！你－你在說什麼？你說今天沒有其他人有收到任何東西是什麼意思？" } },
        { "NINJAB2", new string[] { "I am truly happy to be able to spend time with my master like this. Not all ninjas are able to have such a close, familiar relationship with the person they serve. I am grateful that you treat me as an equal.", "我打從心底地高興能夠與我的主人這麼共處。不是所有忍者都能與他們服務的人能有如此密切的關係。很感激你平等對待我。" } },
        { "NINJAB3", new string[] { "If you need anything from me, just say the word. I will do all that I can to be of service to you. You are my number one priority. Everything else is secondary.", "你有什麼需要的儘管說。為了你，我會全力以赴為你服務。你的需要是我的首要，其他事則都是次要。" } },
    };
}
