/*
 * Runs the collection progress screen: three progress bars for visited characters, unlocked CGs
 * and notes, a cafe star rating and the cafe name, plus buttons that open the matching detail
 * scenes, open the name-change prompt, exit, or share a screenshot. _UpdateData computes every
 * count and slides each bar's clip along a fixed x range; it runs at start and again on every
 * unpause, while _PauseScene and _UnpauseScene hide and show the clips kept in m_clipObjs.
 * Navigation goes through a black fade-in whose callback changes scene. Sharing first captures a
 * screenshot asynchronously, then drives login, upload and posting through the callbacks
 * registered with the Twitter and Facebook managers at start.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIRORA.UI;

public class CollectionScene : Scene
{
    private GameObject m_rootObj = null;
    /// <summary>
    /// Null until the first share press; the capture callback sets it and nothing clears it, so
    /// later presses skip capture. Only whether it is null is checked here; uploads read
    /// UICamera.Instance.Screenshot.
    /// </summary>
    private Texture2D m_screenShot = null;

    /// <summary>
    /// Slot 0 holds the senpai clip, 1 the CG clip and 2 the notes clip; a slot whose clip was not
    /// found stays null.
    /// </summary>
    private GameObject[] m_clipObjs = null;
    /// <summary>
    /// A bar at 0% puts its clip at local x 38 and at 100% at 324, so each percent moves it by
    /// 2.86.
    /// </summary>
    private const float CLIP_MIN_LOCAL_XPOS = 38;
    private const float CLIP_MAX_LOCAL_XPOS = 324;

    protected override void _InitializeScene(params object[] param)
    {
        // Each initialization logs a screen view.
        if(GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogScreen("Collections/Progress Screen");
        }

        // Ger Root Object
        m_rootObj = ResourceLoader.GetResource(PrefabID.CollectionRoot, true);
        // If the prefab fails to load, nothing else is built and _HasInitializeScene keeps
        // reporting false.
        if(m_rootObj == null)
        {
            return;
        }

        // Position objects to be centered
        UILib.AutoPositionOnScreen( m_rootObj.transform );

        Transform bgTrans = m_rootObj.transform.FindChild("bg");

        // Setup background size
        UtilityLib.SetLossyScale( bgTrans , new Vector3(Screen.width,Screen.height, 1));

        // Allocated here because _UpdateData, called below, fills it.
        m_clipObjs = new GameObject[3];

        // Back Button
        Transform backButtonTrans = m_rootObj.transform.FindChild( "UPPER_LEFT/back button" );
        if(backButtonTrans != null)
        {
            UIButton buttonScript = UILib.AddDefaultButton(backButtonTrans, _OnExitScene);
            buttonScript.SetAnimation( UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BackButtonPress));
        }
        
        // Twitter Button
        Transform twitButtonTrans = m_rootObj.transform.FindChild( "LOWER_CENTER/twitter button" );
        if(twitButtonTrans != null)
        {
            UIButton buttonScript = UILib.AddDefaultButton( twitButtonTrans , _OnTwitterButtonPress );
            buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.TwitterButtonPress));
        }

        // FB Button
        Transform fbButtonTrans = m_rootObj.transform.FindChild( "LOWER_CENTER/fb button" );
        if(fbButtonTrans != null)
        {
            UIButton buttonScript = UILib.AddDefaultButton( fbButtonTrans , _OnFBButtonPress );
            buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.FBButtonPress));
        }

        // Change button
        Transform changeButtonTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER/change button" );
        if(changeButtonTrans != null)
        {
            UIButton buttonScript = UILib.AddDefaultButton( changeButtonTrans , _OnShowChangeNameButtonPress );
            buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.ChangeButtonPress));
        }

        Transform senpaiContainerTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/senpai");
        if(senpaiContainerTrans != null)
        {
            Transform buttonTrans = senpaiContainerTrans.FindChild("info button");
            if(buttonTrans != null)
            {
                UIButton buttonScript = UILib.AddDefaultButton(buttonTrans , _OnShowSenpaiInfoButtonPress );
                buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.CollectionViewButtonPress));
            }
        }

        // The senpai info button is wired once above, but the CG and notes info buttons are wired
        // inside _UpdateData, which runs again on every unpause.
        _UpdateData();

        if(FacebookManager.Instance != null)
        {
            // Registering these handlers sends login, upload and post results from either service
            // back to this scene.
            FacebookManager.Instance.SetFBDelegate(_FBCallback);
        }

        if(TwitterManager.Instance != null)
        {
            TwitterManager.Instance.SetTwitterCallback( _TwitterCallback);
        }
    }

    protected override bool _HasInitializeScene()
    {
        if(UtilityLib.CheckIfOneIsNull(m_rootObj))
            return false;

        // Once the root exists, the scene reports ready and starts the fade-out that reveals it.
        TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT);

        return true;
    }

    protected override void _UpdateScene (float dt)
    {

    }

    /// <summary>
    /// Besides the scene framework, both share buttons call this directly just before the loading
    /// screen, which hides the clips during sharing.
    /// </summary>
    protected override void _PauseScene()
    {
        if(m_clipObjs != null)
        {
            foreach(GameObject clipObj in m_clipObjs)
            {
                clipObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Restores the clips, recomputes every count in case a child scene changed progress or the
    /// cafe name, and re-enables the UI. The fade-out runs only when the last transition was a
    /// fade-in, as after a detail button or exit.
    /// </summary>
    protected override void _UnpauseScene()
    {
        if(m_clipObjs != null)
        {
            foreach(GameObject clipObj in m_clipObjs)
            {
                clipObj.SetActive(true);
            }
        }

        _UpdateData();

        UIManager.IsActive = true;

        if(TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN)
        {
            TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT);
        }
    }

    private void _UpdateData()
    {
        // Data will start on this container object, Senpai first, then CG, then Notes
        // For each container object, find the cound object, and the clip object

        // Senpai
        Transform senpaiContainerTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/senpai");
        if(senpaiContainerTrans != null)
        {
            // Counted as a float so the division below gives a fraction rather than a truncated
            // integer.
            float unlockedCount = 0;
            foreach(Character character in CharacterManager.Instance.CharacterList)
            {
                if(character != null && character.CharacterIndex < 26 && character.VisitCount > 0)
                {
                    ++unlockedCount;
                }
            }

            // 26 is the fixed character total (the part-timer and the swimmer, 26 and 27, have no
            // note or CG to collect and are not counted). For example, 13 visited gives 0.5, and the clip
            // sits at (324 - 38) * 0.5 + 38 = 181.
            float percent = unlockedCount / 26f;

            // For example, 7 visited characters show "7/26".
            UtilityLib.ChangeText( senpaiContainerTrans.FindChild("count") , ((int)unlockedCount).ToString() + "/" + 26.ToString() ); 

            float clipXPos = (CLIP_MAX_LOCAL_XPOS - CLIP_MIN_LOCAL_XPOS)* percent + CLIP_MIN_LOCAL_XPOS;

            Transform clipTrans = senpaiContainerTrans.FindChild("clip");
            if(clipTrans != null)
            {
                clipTrans.gameObject.SetActive(true);

                // Change Sorting order of clip
                MeshRenderer meshScript = clipTrans.GetComponent<MeshRenderer>();
                meshScript.sortingLayerName = "Default";
                meshScript.sortingOrder = 150;

                // Only x follows progress; y -23.9 and z -1 are the same for every clip.
                clipTrans.localPosition = new Vector3(clipXPos, -23.9f,-1);
                m_clipObjs[0] = clipTrans.gameObject;
            }
        }

        // CG
        Transform cgContainerTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/cg");
        if(cgContainerTrans != null)
        {
            Transform buttonTrans = cgContainerTrans.FindChild("info button");
            if(buttonTrans != null)
            {
                UIButton buttonScript = UILib.AddDefaultButton(buttonTrans , _OnShowCGButtonPress );
                buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.CollectionViewButtonPress));
            }

            float unlockedCount = 0;
            float maxCount = 0;
            // Unlike the other loops, this one reads CharacterList by position 0 to 25 instead of
            // checking CharacterIndex.
            for(int i = 0; i < 26; ++i)
            {
                // Each character adds 1 to the maximum when CGNum is 1 and 2 for any other value,
                // plus 1 more for a second-visit illustration. For example, index 3 with CGNum 2,
                // both CGs and its second-visit one unlocked, adds 3 to the unlocked count and 3
                // to the maximum.
                Character character = CharacterManager.Instance.CharacterList[i];

                // Count every CG that is unlocked from every character
                if(character != null)
                {
                    // Max Collection count
                    if(character.CGNum == 1)
                    {
                        if(character.IsCGUnlocked(0))
                        {
                            ++unlockedCount;
                        }

                        ++maxCount;
                    }
                    else
                    {
                        if(character.IsCGUnlocked(0))
                        {
                            ++unlockedCount;
                        }

                        if(character.IsCGUnlocked(1))
                        {
                            ++unlockedCount;
                        }

                        maxCount += 2;
                    }

                    // Characters at index 3, 9, 19 and above 22 also have a second-visit
                    // illustration, counted in the maximum and, once unlocked, in the unlocked count.
                    if(i > 22 || i == 3 || i == 9 || i == 19)
                    {
                        if(character.IsSecondCGUnlocked(0))
                        {
                            ++unlockedCount;
                        }
                        ++maxCount;
                    }
                }
            }

            // For example, with a maximum of 58, 29 unlocked gives 0.5 and a clip x of 181.
            float percent = unlockedCount  / maxCount;
            // maxCount only ever holds whole numbers, so rounding just converts it to an int for
            // display.
            UtilityLib.ChangeText(cgContainerTrans.FindChild("count") , ((int)unlockedCount).ToString() + "/" + Mathf.RoundToInt(maxCount).ToString());

            float clipXPos = (CLIP_MAX_LOCAL_XPOS - CLIP_MIN_LOCAL_XPOS)* percent + CLIP_MIN_LOCAL_XPOS;

            Transform clipTrans = cgContainerTrans.FindChild("clip");
            if(clipTrans != null)
            {
                clipTrans.gameObject.SetActive(true);

                // Change Sorting order of clip
                MeshRenderer meshScript = clipTrans.GetComponent<MeshRenderer>();
                meshScript.sortingLayerName = "Default";
                meshScript.sortingOrder = 150;

                clipTrans.localPosition = new Vector3(clipXPos, -23.9f,-1); 
                m_clipObjs[1] = clipTrans.gameObject;
            }       
        }

        // Notes
        Transform notesContainerTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/notes");
        if(notesContainerTrans != null)
        {
            Transform buttonTrans = notesContainerTrans.FindChild("info button");
            if(buttonTrans != null)
            {
                UIButton buttonScript = UILib.AddDefaultButton(buttonTrans , _OnShowNotesButtonPress );
                buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.CollectionViewButtonPress));
            }

            float unlockedCount = 0;
            foreach(Character character in CharacterManager.Instance.CharacterList)
            {
                // A character's note counts as collected once InterestLevel is above 1.
                if(character != null && character.CharacterIndex < 26 && character.InterestLevel > 1)
                {
                    ++unlockedCount;
                }
            }

            float percent = unlockedCount / 26f;

            UtilityLib.ChangeText( notesContainerTrans.FindChild("count") , ((int)unlockedCount).ToString() + "/" + 26.ToString() ); 

            float clipXPos = (CLIP_MAX_LOCAL_XPOS - CLIP_MIN_LOCAL_XPOS)* percent + CLIP_MIN_LOCAL_XPOS;

            Transform clipTrans = notesContainerTrans.FindChild("clip");
            if(clipTrans != null)
            {
                clipTrans.gameObject.SetActive(true);

                // Change Sorting order of clip
                MeshRenderer meshScript = clipTrans.GetComponent<MeshRenderer>();
                meshScript.sortingLayerName = "Default";
                meshScript.sortingOrder = 150;

                clipTrans.localPosition = new Vector3(clipXPos, -23.9f,-1);
                m_clipObjs[2] = clipTrans.gameObject;
            }    
        }

        // Get all the visited characters up to their
        Transform starRootTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER/star root");
        if(starRootTrans != null)
        {
            float starLevel = 0;
            foreach(Character character in CharacterManager.Instance.CharacterList)
            {
                if(character != null)
                {
                    // Each non-null character adds InterestLevel + 1 with no index limit, so
                    // characters past 25 count too while the divisor stays 26. For example, a
                    // total of 60 gives 2.31 and rounds to 2 stars; 70 gives 2.69 and rounds to 3.
                    starLevel += (character.InterestLevel + 1);
                }
            }

            int cafeStarLevel = Mathf.RoundToInt(starLevel/26.0f);

            // Star children are named 0 to 4; star i shows when i is below the rating, so a rating
            // of 3 lights stars 0, 1 and 2, and 5 or more lights all five.
            for(int i = 0; i < 5; ++i)
            {
                UtilityLib.SafeSetActive( starRootTrans.FindChild(i.ToString()) , i < cafeStarLevel);
            }
        }

        // The saved cafe name is shown with a fixed suffix appended.
        UtilityLib.ChangeText( m_rootObj.transform.FindChild("MIDDLE_CENTER/cafe name textMesh"), DataManager.Instance.Get(DataManager.DataID.CafeName).ToString() + " 咖啡廳");
    }

    /// <summary>
    /// Opens the name-change prompt as a child scene with no result delegate.
    /// </summary>
    private void _OnShowChangeNameButtonPress()
    {
        if(SceneManager.Instance != null)
        {
            // Show the generic scene, and put the nametextbox inside
            SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.NAME_CHANGE, "角色名稱", "請輸入你的名字：", null});
        }
    }

    private void _OnShowSenpaiInfoButtonPress()
    {
        // Not screenshot-able
        UIManager.IsActive = false;

        // Input is disabled, then the scene change waits for the fade-in to finish. This path
        // exits the collection scene before opening SenpaiScene, while the CG and notes buttons
        // open their scene without exiting.
        TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate {
            
            if(SceneManager.Instance != null)
            {
                GameParam.IsFromCollections = true; // To make sure that you can properly access collection
                GameParam.WillCloseMenu = true; // When you click a senpai to visit, will leave this scene
                SceneManager.Instance.ExitCurrentScene();
                SceneManager.Instance.SetCurrentSceneChild<SenpaiScene>();
            }


        });
    }

    private void _OnShowCGButtonPress()
    {
        // Not screenshot-able
        UIManager.IsActive = false;

        TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate {
            
            if(SceneManager.Instance != null)
            {
                SceneManager.Instance.SetCurrentSceneChild<CGScene>();
            }


        });
    }

    private void _OnShowNotesButtonPress()
    {
        // Not screenshot-able
        UIManager.IsActive = false;

        TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate {
            
            if(SceneManager.Instance != null)
            {
                SceneManager.Instance.SetCurrentSceneChild<NotesScene>();
            }


        });
    }


    /// <summary>
    /// The device back button takes the same path as the on-screen back button.
    /// </summary>
    public override void OnDeviceBackButtonPress()
    {
        _OnExitScene();
    }

    private void _OnExitScene()
    {
        // Not screenshot-able
        UIManager.IsActive = false;

        // The exit waits for the fade-in callback. The cancel sound plays right away.
        TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, delegate {

            if(SceneManager.Instance != null)
            {
                SceneManager.Instance.ExitCurrentScene();
            }

        });

        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Cancel);
        }
    }

    /// <summary>
    /// Receives the text typed into the Twitter login popup, passes it to the manager's login and
    /// covers the wait with a loading screen.
    /// </summary>
    private void _PopupResult(string result)
    {	
        if(TwitterManager.Instance != null)
        {
            TwitterManager.Instance.CallTwitterLogin(result);

            TransitionAnimationManager.CreateLoadingScreen();
        }
    }

    /// <summary>
    /// The first press captures a screenshot asynchronously and returns; the capture callback
    /// stores it and calls this method again, which now passes the null check. The UI flag is set
    /// back only after that second call returns.
    /// </summary>
    private void _OnTwitterButtonPress()
    {
        if(m_screenShot == null)
        {
            // Not screenshot-able
            UIManager.IsActive = false;

            UILib.CreateScreenshot( delegate(Texture2D texture) {
                m_screenShot = texture;
                _OnTwitterButtonPress();

                // Reset ui manager active flag
                UIManager.IsActive = true;
            });

            return;
        }

        if(TwitterManager.Instance == null)
        {
            return;
        }

        if(DataManager.Instance != null)
        {
            // Hands any stored credentials to the manager, so a user who logged in earlier can
            // upload without logging in again.
            TwitterManager.Instance.LoadTwitterUserInfo(DataManager.Instance.Get(DataManager.DataID.TwitUserID).ToString(),
                DataManager.Instance.Get(DataManager.DataID.TwitScreenName).ToString(),
                DataManager.Instance.Get(DataManager.DataID.TwitToken).ToString(),
                DataManager.Instance.Get(DataManager.DataID.TwitTokenSecret).ToString());
        }

        // Need to check if there are any user info to determine if can upload pic and tweet, or
        // need to login first before posting the photo
        if(TwitterManager.Instance.HasTwitterUserInfo())
        {
            TwitterManager.Instance.CallUploadMedia(UICamera.Instance.Screenshot.EncodeToPNG());
        }
        else
        {
            // The SHOW_AUTH_POPUP case in _TwitterCallback shows the popup whose input reaches
            // _PopupResult.
            TwitterManager.Instance.CallTwitterAuthentication();
        }

        // Both paths hide the clips and show a loading screen while the request runs.
        _PauseScene();
        TransitionAnimationManager.CreateLoadingScreen();
    }

    /// <summary>
    /// Runs the rest of the Twitter chain: the login popup feeds _PopupResult, a PIN login saves
    /// credentials and uploads the screenshot, the upload reply yields a media id that is tweeted,
    /// and the tweet shows a success notice. A FAILED state of any type replaces the message with a
    /// fixed error, shows it and stops.
    /// </summary>
    private void _TwitterCallback(Twitter.TwitterCallbackType type, Twitter.TwitterCallbackState state, string message)
    {
        if(state == Twitter.TwitterCallbackState.FAILED)
        {
            message = "請檢查您的互聯網連接，然後再試一次。";
            if(SceneManager.Instance != null)
            {
                SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.GENERIC_ONE, "錯誤", message});
            }
            Debug.LogError(message);
            return;
        }

        switch(type)
        {
            case Twitter.TwitterCallbackType.LOGIN_USING_PIN:

                // Save into data
                if(DataManager.Instance != null)
                {
                    // Saved credentials are loaded by the next share in _OnTwitterButtonPress,
                    // letting it skip login.
                    DataManager.Instance.Save(DataManager.DataID.TwitUserID, TwitterManager.Instance.UserID);
                    DataManager.Instance.Save(DataManager.DataID.TwitScreenName, TwitterManager.Instance.ScreenName);
                    DataManager.Instance.Save(DataManager.DataID.TwitToken, TwitterManager.Instance.Token);
                    DataManager.Instance.Save(DataManager.DataID.TwitTokenSecret, TwitterManager.Instance.TokenSecret);
                }

                TwitterManager.Instance.CallUploadMedia(UICamera.Instance.Screenshot.EncodeToPNG());
                TransitionAnimationManager.CreateLoadingScreen();
                break;

            case Twitter.TwitterCallbackType.SHOW_AUTH_POPUP:

                if(SceneManager.Instance != null)
                {
                    // Show the generic scene, and put the nametextbox inside
                    SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.TWITTER_LOGIN, "登入推特", "請輸入推特提供的密碼：", new GenericScene.ResultDeleg(_PopupResult)});
                }

                break;

            case Twitter.TwitterCallbackType.TWEET:
                if(SceneManager.Instance != null)
                {
                    SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.GENERIC_ONE, "成功", "Tweet 成功!"});
                }
                break;

            case Twitter.TwitterCallbackType.UPLOAD_MEDIA:

                // The reply is parsed as a JSON object; if it is not one, or has no
                // media_id_string key, no tweet is posted. The loop stops at the first match,
                // whose value must be a string.
                Dictionary<string, object> jsonDic = Facebook.MiniJSON.Json.Deserialize(message) as Dictionary<string, object>;
                if(jsonDic != null)
                {
                    foreach(string key in jsonDic.Keys)
                    {
                        if(key == null)
                        {
                            continue;
                        }

                        if(key == "media_id_string")
                        {
                            TwitterManager.Instance.CallPostTweet("Look at my progress! #NoticeMeSenpai! https://play.google.com/store/apps/details?id=com.solrario.NoticeMeSenpai", (string)jsonDic[key]);
                            break;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Any state other than SUCCESS shows a fixed error and stops. A LOGIN result goes straight on
    /// to publishing the screenshot, PUBLISH_POST shows a success notice, and other types are
    /// ignored.
    /// </summary>
    private void _FBCallback(FBCallbackType type, FBCallbackState state, string message)
    {
        if(state != FBCallbackState.SUCCESS)
        {
            // Show the translations only as an error
            message = "請檢查您的互聯網連接，然後再試一次。";

            if(SceneManager.Instance != null)
            {
                SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.GENERIC_ONE, "錯誤", message});
            }

            Debug.Log(message);
            return;
        }

        switch(type)
        {
            case FBCallbackType.LOGIN:
                FacebookManager.Instance.CallFBPublishWithScreenshot( UICamera.Instance.Screenshot );
                break;

            case FBCallbackType.PUBLISH_POST:
                if(SceneManager.Instance != null)
                {
                    SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.GENERIC_ONE, "成功", "照片貼！"});
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Captures the screenshot the same way as the Twitter button before continuing.
    /// </summary>
    private void _OnFBButtonPress()
    {
        if(m_screenShot == null)
        {
            // Not screenshot-able
            UIManager.IsActive = false;

            UILib.CreateScreenshot( delegate(Texture2D texture) {
                m_screenShot = texture;
                _OnFBButtonPress();

                // Reset ui manager active flag
                UIManager.IsActive = true;
            });

            return;
        }

        // Check if there is screenshot, then requests permission, if it doesn't have one
        if(FacebookManager.Instance == null)
        {
            return;
        }

        // Check for login
        if(FB.IsInitialized && FB.IsLoggedIn)
        {
            // Already logged in: publish at once, hiding the clips under a loading screen.
            FacebookManager.Instance.CallFBPublishWithScreenshot(UICamera.Instance.Screenshot);
            _PauseScene();
            TransitionAnimationManager.CreateLoadingScreen();
        }
        else
        {
            // Show generic scene informing user he is not logged in yet, asking permission and login
            if(SceneManager.Instance != null)
            {
                // The popup's result delegate ignores the typed string and starts a Facebook login
                // with a fixed permission list; a successful LOGIN callback then publishes the
                // screenshot. This path does not call _PauseScene.
                SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.FACEBOOK_LOGIN, "錯誤", "你沒登入臉書", new GenericScene.ResultDeleg(delegate (string st) {
                    FacebookManager.Instance.CallFBLogin("publish_actions, user_friends, email, public_profile", false);
                    TransitionAnimationManager.CreateLoadingScreen();
                    })});
            }
        }
    }
}
