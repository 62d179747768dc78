/*
 * Builds a birthday card for one character in one of two modes chosen by the caller: a countdown
 * card that hides the cake and shows how many days remain, or the birthday card itself.
 * _InitializeScene takes the character index and an optional countdown flag, instantiates the
 * card, places the character's animated prefab on it and shows one of three ribbons. _UpdateScene
 * first caches the ribbon and OK label transforms, then rewrites their text on later frames.
 * Pressing OK exits the scene and, in birthday mode only, unlocks and opens that character's
 * birthday CG.
 */
using UnityEngine;
using PRIRORA.UI;

public class BirthdayScene : Scene
{
    private GameObject m_rootObj;
    /// <summary>
    /// Stays false unless a second parameter is passed; it picks which ribbon is shown and whether
    /// OK unlocks the birthday CG.
    /// </summary>
    private bool m_isCountdown = false;
    /// <summary>
    /// Set from the first parameter; the same index selects the character, its idle animation name
    /// and its entry in GameParam.s_cgBirthdayText.
    /// </summary>
    private int m_charIndex = -1;
    private int m_daysBeforeBday = -1;
    /// <summary>
    /// Null until _UpdateScene finds them; while any of the three stays null, each frame searches
    /// again instead of writing text.
    /// </summary>
    private Transform m_ribbonTextTrans, m_okTextTrans, m_okTextTrans2;

    protected override void _InitializeScene(params object [] param)
    {
        // Without a character index nothing is built, so m_rootObj stays null and
        // _HasInitializeScene keeps returning false.
        if(param == null || param.Length < 1)
        {
            return;
        }

        GameParam.WillCloseMenu = true;
        // param[0] must be a boxed int. The countdown flag is read only when exactly two
        // parameters are passed, and must then be a boxed bool.
        m_charIndex = (int)param[0];
        if(param.Length == 2)
        {
            m_isCountdown = (bool)param[1];   
        }

        m_rootObj = Resources.Load("Prefabs/Birthday Root") as GameObject;
        if(m_rootObj != null)
        {
            // The loaded asset is replaced by its instance, so from here m_rootObj refers to the
            // copy parented under Root, not the prefab.
            m_rootObj = GameObject.Instantiate(m_rootObj) as GameObject;
            m_rootObj.transform.localScale = Main.Instance.AspectScale;
            m_rootObj.transform.parent = Root.transform;
        }

        // Position objects to be centered
        UILib.AutoPositionOnScreen(m_rootObj);

        Transform bgTrans = m_rootObj.transform.FindChild("bg");
        Transform middleCenterTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER");

        if(middleCenterTrans == null)
        {
            return;
        }

        Transform cakeTrans = middleCenterTrans.FindChild("cake");
        Transform buttonTrans = middleCenterTrans.FindChild("ok button");
        Transform ribbonTextTrans = middleCenterTrans.FindChild("ribbon/text");
        Transform ribbonText = middleCenterTrans.FindChild("ribbon/text/text");
        Transform ribbon = middleCenterTrans.FindChild("ribbon");
        Transform ribbon2 = middleCenterTrans.FindChild("ribbon2");
        Transform ribbon3 = middleCenterTrans.FindChild("ribbon3");

        // Make sure all are set to inactive before use
        UtilityLib.SafeSetActive(ribbon, false);
        UtilityLib.SafeSetActive(ribbon2, false);
        UtilityLib.SafeSetActive(ribbon3, false);

        // Get character prefab
        Character character = CharacterManager.Instance.GetCharacterFromIndex(m_charIndex);
        PrefabID characterPrefabID = character.GetCharacterPrefabID();
        GameObject charPrefab = ResourceLoader.GetResource(characterPrefabID, true);
        if(charPrefab != null)
        {
            charPrefab.transform.parent = middleCenterTrans;
            charPrefab.transform.localPosition = Vector3.zero;
            // The character sits at the centre of the card at half size.
            charPrefab.transform.localScale = Vector3.one * 0.5f;

            // Correct the sortingOrder and layer of the svgrenderer, so that it will show on the card
            SVGImporter.SVGRenderer[] spriteObjs = charPrefab.GetComponentsInChildren<SVGImporter.SVGRenderer>();
            if(spriteObjs != null)
            {
                int uiLayerIndex = LayerMask.NameToLayer("UI");
                for(int i = 0; i < spriteObjs.Length; ++i)
                {
                    if(spriteObjs[i] != null)
                    {
                        spriteObjs[i].sortingOrder += 1000; // Add 1000 so that it shows on top of everything else in UI
                        spriteObjs[i].gameObject.layer = uiLayerIndex;
                    }
                }
            }

            // Play the animation
            Animator anim = charPrefab.GetComponent<Animator>();
            if(anim != null)
            {
                // The idle animation name is looked up by the same index as the character.
                anim.Play(CharacterManager.m_characterIdleAnimation[m_charIndex]);
            }
        }

        if(character != null)
        {

            if(m_isCountdown)
            {
                // Countdown mode hides the cake and picks the ribbon by day count. For example, 3
                // days left shows the numbered ribbon with "3" in both its text meshes, while 0
                // shows ribbon2, which gets no number.
                cakeTrans.gameObject.SetActive(false);

                int daysBeforeBday = character.DaysBeforeBday;

                if(daysBeforeBday == 0)
                {
                    UtilityLib.SafeSetActive( ribbon2, true);
                }
                else
                {
                    UtilityLib.SafeSetActive(ribbon,true);
                    UtilityLib.ChangeText(ribbonTextTrans , daysBeforeBday.ToString());
                    UtilityLib.ChangeText(ribbonText, daysBeforeBday.ToString());
                }
            }
            else
            {
                // Birthday mode keeps the cake visible and shows ribbon3.
                UtilityLib.SafeSetActive(ribbon3, true);
            }
        }

        // Setup background size
        if(bgTrans != null)
        {
            // Scales the background to the screen size in pixels so it covers the whole view.
            UtilityLib.SetLossyScale(bgTrans , new Vector3(Screen.width,Screen.height, 1));
        }

        // Setup cake button
        if(buttonTrans != null)
        {
            // The pressed sprite is swapped in by the button; the hover delegates move the label
            // from y 5 to y -3.48 and hide it while hovered, then restore both when hover ends.
            UIButton buttonScript = UILib.AddDefaultButton(buttonTrans , _OnOkButtonPress );

            buttonScript.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));
            Transform textTrans = buttonTrans.FindChild("text");
            MeshRenderer textMesh = textTrans.GetComponent<MeshRenderer>();
            buttonScript.HoverOffDeleg = delegate{textTrans.localPosition= new Vector3(0f,5,0); textMesh.enabled= true;};
            buttonScript.HoverOverDeleg = delegate{textTrans.localPosition= new Vector3(0,-3.48f,0); textMesh.enabled=false;};
        }
    }

    protected override bool _HasInitializeScene()
    {
        if(m_rootObj == null)
            return false;

        return true;
    }

    protected override void _UpdateScene (float dt)
    {
        if(m_rootObj != null)
        {
            // m_daysBeforeBday starts at -1 as a "not read yet" marker, so the day count is fetched once and
            // then reused every frame.
            if(m_daysBeforeBday < 0)
            {
                Character character = CharacterManager.Instance.GetCharacterFromIndex(m_charIndex);
                m_daysBeforeBday = character.DaysBeforeBday;
            }

            // Lookup and text writes sit in separate branches, so text is first written one frame
            // after the transforms are found.
            if(m_ribbonTextTrans == null || m_okTextTrans == null || m_okTextTrans2 == null )
            {
                Transform middleCenterTrans = m_rootObj.transform.FindChild("MIDDLE_CENTER");
                m_okTextTrans = middleCenterTrans.FindChild("ok button/text");
                m_okTextTrans2 = middleCenterTrans.FindChild("ok button/text/text");
                m_ribbonTextTrans = middleCenterTrans.FindChild("ribbon/text");
            }
            else
            {
                // Only ribbon/text is rewritten here, with the count cached in m_daysBeforeBday;
                // both OK labels get a fixed string.
                UtilityLib.ChangeText( m_ribbonTextTrans , m_daysBeforeBday.ToString());
                UtilityLib.ChangeText(m_okTextTrans, "Ok");
                UtilityLib.ChangeText(m_okTextTrans2, "Ok");
            }
        }
    }

    /// <summary>
    /// Exits this scene first, then, in birthday mode, marks the birthday CG as viewable and opens
    /// CGEventScene with the index and two fixed values when the character has birthday text, or a
    /// one-button notice when that text is empty. Countdown mode just closes.
    /// </summary>
    private void _OnOkButtonPress()
    {
        // Without a SceneManager the press does nothing, not even the sound.
        if(SceneManager.Instance == null)
        {
            return;
        }

        if(SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
        }

        SceneManager.Instance.ExitCurrentScene();

        if(!m_isCountdown)
        {
            DatabaseManager.Instance.SetCanSeeBdayCG(m_charIndex, true);
            // Open the bday CG of a character 
            if(GameParam.s_cgBirthdayText[m_charIndex].Length > 0)
            {
                SceneManager.Instance.SetCurrentSceneChild< CGEventScene>(new object[] {m_charIndex, 0, 1});
            }
            else
            {
                SceneManager.Instance.SetCurrentSceneChild<GenericScene>(new object[] { GenericScene.SetupType.GENERIC_ONE, "需要更新", "當你有最新的版本，你可以查看此CG 。" });
            }
        }
    }
}
