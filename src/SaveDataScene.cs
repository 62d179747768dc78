/*
 * A Unity scene that backs up and restores save data through a Google Drive manager.
 * Initialization loads the options prefab, wires its buttons and hides every panel except the
 * start panel. Restore or back-up opens a shared confirm panel. Confirming hides the start panel
 * and back button, records the operation in m_isDownloadData, shows a loading screen and starts
 * the manager request. _GoogleDriveCallback then shows the success or failure panel, whose OK
 * button either returns to the start panel, leaves the scene, or reloads level 0 after a restore.
 */
using UnityEngine;
using System.Collections;

using PRIRORA.UI;

public class SaveDataScene : Scene
{
	// Private variable(s)
	private GameObject m_rootObj;

	/// <summary>
	/// Start panel (child "0") that holds the restore and back-up buttons; hidden while a request
	/// runs or a result shows.
	/// </summary>
	private Transform m_startTrans;
	private Transform m_recoverTrans;
	/// <summary>
	/// "recover" and "backup" children are kept hidden until a result arrives; the callback then
	/// shows the one that matches the operation.
	/// </summary>
	private Transform m_backupTrans;
	/// <summary>
	/// Result panels: child "2" for success and child "1" for failure.
	/// </summary>
	private Transform m_successTrans;
	private Transform m_failTrans;
	private Transform m_backTrans;

	private TMPro.TextMeshPro m_successText;
	private TMPro.TextMeshPro m_failText;

	/// <summary>
	/// Confirm panel (child "3"), shared by restore and back-up; its title, info text and OK target
	/// are rewritten each time it opens.
	/// </summary>
	private Transform m_confirmTrans;
	private TMPro.TextMeshPro m_confirmTitle;
	private TMPro.TextMeshPro m_confirmInfo;

	/// <summary>
	/// True when the last confirmed request was a restore (download), false for a back-up; the
	/// callback and the success button read it to pick text and the exit path.
	/// </summary>
	private bool m_isDownloadData;
	/// <summary>
	/// Set only after a successful restore; while true, OnDeviceBackButtonPress does nothing.
	/// </summary>
	private bool m_willRestart;


    /// <OVERRIDE_FROM_Scene>
    protected override void _InitializeScene(params object[] param)
    {
		// Cleared on entry; _OnExitScene and the restore reload set it back to true before
		// leaving.
		GameParam.WillReset = false;

		// On a null result initialization stops here, and _HasInitializeScene then reports false.
		m_rootObj = ResourceLoader.GetResource(PrefabID.OptionsSaveData, true);
		if (m_rootObj == null)
		{
			return;
		}

		UILib.AutoPositionOnScreen(m_rootObj.transform);

		Transform tmp_bgTrans = m_rootObj.transform.FindChild("bg");
		// Stretches the background to the full screen size in pixels.
		UtilityLib.SetLossyScale(tmp_bgTrans, new Vector3(Screen.width, Screen.height, 1.0f));

		// Back button manager
		m_backTrans = m_rootObj.transform.FindChild("UPPER_LEFT/back button");
		if (m_backTrans != null)
		{
			UIButton btn = UILib.AddDefaultButton(m_backTrans, _OnExitScene);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BackButtonPress));
		}

		// This button sits under the start panel's path but is looked up from the root; pressing
		// it revokes the Drive authorization.
		Transform tmp_removeTrans = m_rootObj.transform.FindChild("0/UPPER_RIGHT/remove button");
		if (tmp_removeTrans != null)
		{
			UIButton btn = UILib.AddDefaultButton(tmp_removeTrans, _OnRemoveAccountPress);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.MenuLongButtonPress));
		}

		m_startTrans = m_rootObj.transform.FindChild("0");
		if (m_startTrans != null)
		{
			UILib.AutoPositionOnScreen(m_startTrans);

			// Download Manager
			Transform tmp_buttonTrans = m_startTrans.FindChild("recover/buy button");
			if (tmp_buttonTrans != null)
			{
				UIButton btn = UILib.AddDefaultButton(tmp_buttonTrans, _OnDownloadButtonPress);
				btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

				Transform textTrans = tmp_buttonTrans.FindChild("text");
				Renderer textMesh = textTrans.GetComponent<Renderer>();
				// Hover pattern used on every button here: hovering moves the label to y -3.48 and
				// hides its renderer, and hovering off puts it back at y 5 and shows it again.
				btn.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
					textMesh.enabled = true;
				};
				btn.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
					textMesh.enabled = false;
				};
			}

			// Upload Manager
			tmp_buttonTrans = m_startTrans.FindChild("back up/buy button");
			if (tmp_buttonTrans != null)
			{
				UIButton btn = UILib.AddDefaultButton(tmp_buttonTrans, _OnUploadButtonPress);
				btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedButtonPress));

				Transform textTrans = tmp_buttonTrans.FindChild("text");
				Renderer textMesh = textTrans.GetComponent<Renderer>();
				btn.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
					textMesh.enabled = true;
				};
				btn.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
					textMesh.enabled = false;
				};
			}
		}

		m_recoverTrans = m_rootObj.transform.FindChild("recover");
		m_backupTrans = m_rootObj.transform.FindChild("backup");
		// Hidden until _GoogleDriveCallback shows the one that matches the operation.
		UtilityLib.SafeSetActive(m_recoverTrans, false);
		UtilityLib.SafeSetActive(m_backupTrans, false);

		m_failTrans = m_rootObj.transform.FindChild("1");
		if (m_failTrans != null)
		{
			m_failText = m_failTrans.FindChild("text").GetComponent<TMPro.TextMeshPro>();
			// The failure panel stays hidden until a failed request reports its message.
			m_failTrans.gameObject.SetActive(false);

			Transform btnTrans = m_failTrans.FindChild("ok button");
			if (btnTrans != null)
			{
				UIButton btn = UILib.AddDefaultButton(btnTrans, _OnFailButtonPress);
				btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

				Transform textTrans = btnTrans.FindChild("text");
				Renderer textMesh = textTrans.GetComponent<Renderer>();
				btn.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
					textMesh.enabled = true;
				};
				btn.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
					textMesh.enabled = false;
				};
			}
		}

		m_successTrans = m_rootObj.transform.FindChild("2");
		if (m_successTrans != null)
		{
			m_successText = m_successTrans.FindChild("text").GetComponent<TMPro.TextMeshPro>();
			// The success panel stays hidden until a request succeeds.
			m_successTrans.gameObject.SetActive(false);

			Transform btnTrans = m_successTrans.FindChild("ok button");
			if (btnTrans != null)
			{
				UIButton btn = UILib.AddDefaultButton(btnTrans, _OnSuccessButtonPress);
				btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

				Transform textTrans = btnTrans.FindChild("text");
				Renderer textMesh = textTrans.GetComponent<Renderer>();
				btn.HoverOffDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
					textMesh.enabled = true;
				};
				btn.HoverOverDeleg = () =>
				{
					textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
					textMesh.enabled = false;
				};
			}
		}

		// The confirm panel's buttons are wired only when it opens, in _OnDownloadButtonPress and
		// _OnUploadButtonPress, because the OK target depends on the operation.
		m_confirmTrans = m_rootObj.transform.FindChild("3");
		if (m_confirmTrans != null)
		{
			m_confirmTitle = m_confirmTrans.FindChild("text").GetComponent<TMPro.TextMeshPro>();
			m_confirmInfo = m_confirmTrans.FindChild("info").GetComponent<TMPro.TextMeshPro>();

			Transform tmp_transform = m_confirmTrans.FindChild("bg2");
			// The confirm panel's own backdrop is stretched to full screen like the main
			// background.
			UtilityLib.SetLossyScale(tmp_transform, new Vector3(Screen.width, Screen.height, 1.0f));
		}

		UtilityLib.SafeSetActive(m_confirmTrans, false);

		// Without a drive manager neither operation can run, so the scene leaves at once. The
		// prefab is already loaded, so _HasInitializeScene still returns true.
		if (GoogleDriveManager.Instance == null)
		{
			_OnExitScene();
			return;
		}

		// Fades out from black only when no earlier transition is recorded.
		if (TransitionAnimationManager.PreviousAnimation == TransitionAnimationManager.TransitionTypes.NONE)
		{
			TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_OUT, null);
		}
    }

    protected override bool _HasInitializeScene()
    {
        // Initialization counts as done exactly when the prefab was loaded.
        if (m_rootObj == null)
        {
            return false;
        }

        return true;
    }


    public override void OnDeviceBackButtonPress()
    {
		// After a successful restore the scene must not be left through the normal exit, since the
		// reload in _OnSuccessButtonPress has to run; nor while the back button is hidden (a request
		// is running or its result shows), as the button cannot be pressed then either.
		if (m_willRestart || (m_backTrans != null && !m_backTrans.gameObject.activeSelf))
		{
			return;
		}

		// _OnExitScene plays the cancel sound.
		_OnExitScene();
    }





    /// 函式：_OnExitScene
	/// <summary>
	/// 離開這個場景。
	/// </summary>
    private void _OnExitScene()
	{
		// UIManager is turned off before the fade. The scene itself is left only in the fade-in
		// completion callback, so the exit happens after the screen has gone black.
		GameParam.WillReset = true;
		UIManager.IsActive = false;

		TransitionAnimationManager.StartTransition(TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
		{
			if (SceneManager.Instance != null)
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		});

        if (SoundManager.Instance != null)
        {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Cancel);
		}
	}





	/// remove account
	private void _OnRemoveAccountPress()
	{
		// The loading screen blocks the view while the revoke runs; UnauthorizeDrive closes it
		// when done.
		TransitionAnimationManager.CreateLoadingScreen(null, false, "加載");
		TransitionAnimationManager.IsBarActive = false;

		// The coroutine runs on Main.Instance, not on this scene.
		Main.Instance.StartCoroutine(UnauthorizeDrive());
	}

	private IEnumerator UnauthorizeDrive()
	{
		// A fresh GoogleDrive object is used only to revoke the stored authorization; the
		// manager's own state is reset afterwards.
		GoogleDrive googleDrive = new GoogleDrive();
		googleDrive.ClientID = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
		googleDrive.ClientSecret = string.Empty;

		// Waits for the revoke to finish before resetting the manager and closing the loading
		// screen.
		yield return Main.Instance.StartCoroutine(googleDrive.Unauthorize());

		if (GoogleDriveManager.Instance != null)
		{
			GoogleDriveManager.Instance.ResetGoogleDrive();
		}

		TransitionAnimationManager.CloseLoadingScreen();
	}





	/// download drive
	private void _OnDownloadButtonPress()
	{
		// Opening the panel for a restore rebinds its OK button to _OnDownloadConfirmPress.
		// Opening it for a back-up later rebinds the same button to _OnUploadConfirmPress.
		UtilityLib.SafeSetActive(m_confirmTrans, true);
		m_confirmTitle.text = "恢復";
		m_confirmInfo.text = "你確定要加載？\n警告：\n當前遊戲進度將會丟失。";

		Transform tmp_btnTrans = m_confirmTrans.FindChild("ok button");
		if (tmp_btnTrans != null)
		{
			UIButton btn = UILib.AddDefaultButton(tmp_btnTrans, _OnDownloadConfirmPress);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

			Transform textTrans = tmp_btnTrans.FindChild("text");
			Renderer textMesh = textTrans.GetComponent<Renderer>();
			btn.HoverOffDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
				textMesh.enabled = true;
			};
			btn.HoverOverDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
				textMesh.enabled = false;
			};
		}

		Transform tmp_cancelBtnTrans = m_confirmTrans.FindChild("cancel button");
		if (tmp_cancelBtnTrans != null)
		{
			// Cancel only hides the confirm panel (see _OnConfirmCancel).
			UIButton btn = UILib.AddDefaultButton(tmp_cancelBtnTrans, _OnConfirmCancel);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedButtonPress));

			Transform textTrans = tmp_cancelBtnTrans.FindChild("text");
			Renderer textMesh = textTrans.GetComponent<Renderer>();
			btn.HoverOffDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
				textMesh.enabled = true;
			};
			btn.HoverOverDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
				textMesh.enabled = false;
			};
		}
	}

	private void _OnDownloadConfirmPress()
	{
		// Hides everything the user could press, including the back button. With the back button
		// hidden, the device back key is ignored too.
		UtilityLib.SafeSetActive(m_confirmTrans, false);
		UtilityLib.SafeSetActive(m_startTrans, false);
		UtilityLib.SafeSetActive(m_backTrans, false);

		if (SoundManager.Instance != null)
        {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
		}

		if (GoogleDriveManager.Instance != null)
		{
			// Set before the request so the callback and the success button treat the result as a
			// restore.
			m_isDownloadData = true;

			TransitionAnimationManager.CreateLoadingScreen(null, false, "加載");
			TransitionAnimationManager.IsBarActive = false;

			// The outcome arrives in _GoogleDriveCallback as a success flag and a message.
			GoogleDriveManager.Instance.DownloadData(_GoogleDriveCallback);
		}
	}





	/// Upload drive
	private void _OnUploadButtonPress()
	{
		UtilityLib.SafeSetActive(m_confirmTrans, true);
		m_confirmTitle.text = "備份";
		m_confirmInfo.text = "你確定要保存？\n警告：\n以前保存的數據將被替換。";

		Transform tmp_btnTrans = m_confirmTrans.FindChild("ok button");
		if (tmp_btnTrans != null)
		{
			// Same shared OK button as the restore path, now pointed at the upload handler.
			UIButton btn = UILib.AddDefaultButton(tmp_btnTrans, _OnUploadConfirmPress);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.BlueButtonPress));

			Transform textTrans = tmp_btnTrans.FindChild("text");
			Renderer textMesh = textTrans.GetComponent<Renderer>();
			btn.HoverOffDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
				textMesh.enabled = true;
			};
			btn.HoverOverDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
				textMesh.enabled = false;
			};
		}

		Transform tmp_cancelBtnTrans = m_confirmTrans.FindChild("cancel button");
		if (tmp_cancelBtnTrans != null)
		{
			UIButton btn = UILib.AddDefaultButton(tmp_cancelBtnTrans, _OnConfirmCancel);
			btn.SetAnimation(UIButton.HoverAnimTypes.SPRITE_SWAP, null, ResourceLoader.GetResource(SVGAssetID.RedButtonPress));

			Transform textTrans = tmp_cancelBtnTrans.FindChild("text");
			Renderer textMesh = textTrans.GetComponent<Renderer>();
			btn.HoverOffDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
				textMesh.enabled = true;
			};
			btn.HoverOverDeleg = () =>
			{
				textTrans.localPosition = new Vector3(0.0f, -3.48f, 0.0f);
				textMesh.enabled = false;
			};
		}
	}

	private void _OnUploadConfirmPress()
	{
		UtilityLib.SafeSetActive(m_confirmTrans, false);
		UtilityLib.SafeSetActive(m_startTrans, false);
		UtilityLib.SafeSetActive(m_backTrans, false);

		if (SoundManager.Instance != null)
        {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
		}

		if (GoogleDriveManager.Instance != null)
		{
			// False marks a back-up, so success exits normally instead of reloading.
			m_isDownloadData = false;

			TransitionAnimationManager.CreateLoadingScreen(null, false, " 保存");
			TransitionAnimationManager.IsBarActive = false;

			GoogleDriveManager.Instance.UploadData(_GoogleDriveCallback);
		}
	}





	/// cancel button press
	private void _OnConfirmCancel()
	{
		// Only the confirm panel closes; the start panel and back button stay as they were.
		UtilityLib.SafeSetActive(m_confirmTrans, false);
	}





	/// fail button press
	private void _OnFailButtonPress()
	{
		// Returns to the start state: the start panel and back button are visible again, and all
		// result panels are hidden.
		UtilityLib.SafeSetActive(m_startTrans, true);
		UtilityLib.SafeSetActive(m_failTrans, false);
		UtilityLib.SafeSetActive(m_backTrans, true);
		UtilityLib.SafeSetActive(m_backupTrans, false);
		UtilityLib.SafeSetActive(m_recoverTrans, false);

		if (SoundManager.Instance != null)
        {
			SoundManager.Instance.PlaySFX(SoundManager.SfxID.Confirm);
		}
	}





	/// success button press
	private void _OnSuccessButtonPress()
	{
		// A restore reloads build index 0 with WillReset set, instead of taking the normal exit. A
		// back-up leaves through _OnExitScene, which also plays the cancel sound.
		if (m_isDownloadData)
		{
			GameParam.WillReset = true;

			Application.LoadLevel(0);
		}
		else
		{
			_OnExitScene();
		}
	}





	/// google drive callback
	private void _GoogleDriveCallback(bool isSuccess, string message)
	{
		// Shows the child that matches the operation. Example: with m_isDownloadData true,
		// "recover" is shown and "backup" is hidden.
		UtilityLib.SafeSetActive(m_backupTrans, !m_isDownloadData);
		UtilityLib.SafeSetActive(m_recoverTrans, m_isDownloadData);
		TransitionAnimationManager.CloseLoadingScreen();

		// When SceneManager.Instance is null, only the loading screen closes and no result panel
		// appears.
		if (SceneManager.Instance != null)
		{
			if (isSuccess)
			{
				UtilityLib.SafeSetActive(m_successTrans, true);

				if (m_isDownloadData)
				{
					UtilityLib.ChangeText(m_successText, "保存資料恢復成功! 該應用程序現在將重新啟動");

					// Blocks the device back key, so the success button's reload is the only way
					// out.
					m_willRestart = true;
				}
				else
				{
					UtilityLib.ChangeText(m_successText, "保存資料備份成功!");
				}
			}
			else
			{
				// A failure plays the error sound and shows the manager's message unchanged on the
				// failure panel.
				if (SoundManager.Instance != null)
		        {
					SoundManager.Instance.PlaySFX(SoundManager.SfxID.Error);
				}

				UtilityLib.SafeSetActive(m_failTrans, true);
				if (m_failText != null)
                {
					m_failText.text = message;
				}
			}
		}
	}
}
