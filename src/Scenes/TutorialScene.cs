using UnityEngine;
using PRIRORA.UI;
using TMPro;

/// <summary>
/// The first-run tutorial's steps, shown on the tutorial root that GameScene passes: (GameObject tutorialRoot).
/// GameScene opens it at START_ANIMATION, PART_ANIMATION1, PART_ANIMATION2 and FINAL; a tap shows the
/// next text, and after the step's last text the state moves on and the scene closes:
/// START_ANIMATION to SHOW_FIRST_TEXT, PART_ANIMATION1 to WAIT_GO_TO_SHOP, PART_ANIMATION2 to FINAL
/// (whose texts follow), FINAL ends the tutorial.
/// </summary>
public class TutorialScene : Scene
{
	private GameObject m_tutorialObj;

	private TextMeshPro m_titleMesh;
	private TextMeshPro m_textMesh;

	/// <summary>
	/// The texts still to show in this step, title then text key (null for no text).
	/// </summary>
	private string[] m_texts;
	private int m_textIndex;

	protected override void _InitializeScene( params object[] param )
	{
		m_tutorialObj = param[0] as GameObject;
		m_tutorialObj.SetActive( true );
		UtilityLib.SetLossyScale( m_tutorialObj.transform.FindChild( "bg" ),
			new Vector3( Screen.width, Screen.height, 1 ) );
		UILib.AddDefaultButton( m_tutorialObj.transform.FindChild( "bg" ), _OnTap );

		m_titleMesh = m_tutorialObj.transform.FindChild( "MIDDLE_CENTER/title" ).GetComponent<TextMeshPro>();
		m_textMesh = m_tutorialObj.transform.FindChild( "MIDDLE_CENTER/text" ).GetComponent<TextMeshPro>();

		_SetStepTexts();
		UIManager.IsActive = true;
	}

	/// <summary>
	/// The tutorial cannot be left with the back button.
	/// </summary>
	public override void OnDeviceBackButtonPress()
	{
	}

	private void _SetStepTexts()
	{
		switch( GameParam.CurrentTutorialState )
		{
		case GameParam.TutorialState.START_ANIMATION:
			m_texts = new string[] { "TUTORIAL9", null };
			break;
		case GameParam.TutorialState.PART_ANIMATION1:
			m_texts = new string[] { "TUTORIAL10", "TUTORIAL11" };
			break;
		case GameParam.TutorialState.PART_ANIMATION2:
			m_texts = new string[] { "TUTORIAL14", "TUTORIAL18" };
			break;
		default: // FINAL
			m_texts = new string[] { "TUTORIAL19", "TUTORIAL20" };
			break;
		}
		m_textIndex = 0;
		_ShowText();
	}

	private void _ShowText()
	{
		UtilityLib.ChangeText( m_titleMesh, _Text( m_texts[m_textIndex] ) );
		UtilityLib.ChangeText( m_textMesh, _Text( m_texts[m_textIndex + 1] ) );
	}

	private void _OnTap()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}

		m_textIndex += 2;
		if( m_textIndex < m_texts.Length )
		{
			_ShowText();
			return;
		}

		switch( GameParam.CurrentTutorialState )
		{
		case GameParam.TutorialState.START_ANIMATION:
			GameParam.CurrentTutorialState = GameParam.TutorialState.SHOW_FIRST_TEXT;
			break;
		case GameParam.TutorialState.PART_ANIMATION1:
			GameParam.CurrentTutorialState = GameParam.TutorialState.WAIT_GO_TO_SHOP;
			break;
		case GameParam.TutorialState.PART_ANIMATION2:
			// The hint of the final step follows at once.
			GameParam.CurrentTutorialState = GameParam.TutorialState.FINAL;
			_SetStepTexts();
			return;
		default: // FINAL: the cafe asks for the names and gives the starter pack when it comes back
			DataManager.Instance.Save( DataManager.DataID.HasDoneTutorial, true );
			DataManager.Instance.SaveToDevice();
			GameParam.IsNewDayNews = true;
			GameParam.WillShowName = true;
			GameParam.WillGiveStarterPack = true;
			break;
		}

		m_tutorialObj.SetActive( false );
		SceneManager.Instance.ExitCurrentScene();
	}

	private static string _Text( string key )
	{
		return key == null ? string.Empty : LocalizationText.s_main[key][1];
	}
}
