/*
 * Builds one button per resolution the screen reports and runs a timed confirmation popup after
 * each resolution or fullscreen change. Selecting a button applies the resolution at once through
 * vgSettings.manager and opens the popup. Update counts popUpTimeRemaining down and at zero
 * cancels through the settings manager just as the cancel button does, while OK saves the video
 * settings. Disabling the controller hides the popup.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class vgResolutionListController : vgMonoBehaviour
{
	[Tooltip("Prefab to use for resolution buttons.")]
	public GameObject buttonTemplate;

	[Tooltip("Parent of all resolution buttons.")]
	public GameObject listParent;

	public List<vgResolutionButton> resolutionButtons;

	//Confirmation popup
	[Tooltip("Canvas that we use for a resolution confirmation popup")]
	public CanvasGroup popUp;
	[Tooltip("Seconds to display resolution popup for")]
	public float popUpTimer = 5;

	[Tooltip("Default button to select in popup")]
	public Button defaultPopUpButton;

	public Resolution temporaryResolution;
	public bool temporaryFullscreen;

	/// <summary>
	/// Above zero only while the popup is open; ActivatePopUp sets it to popUpTimer on open and
	/// zero on close.
	/// </summary>
	public float popUpTimeRemaining;
	[Tooltip("Where we display the time remaining for resolution choice.")]
	public TextMeshProUGUI timerDisplay;

	public bool initialized;

	public void Awake()
	{
	}

	public void Start()
	{
		BuildList();
	}

	public void OnDisable()
	{
		ActivatePopUp(false);
	}

	public void Update()
	{
		if(popUpTimeRemaining > 0)
		{
			popUpTimeRemaining -= vgTime.deltaTime;
			// The (int) cast truncates, so 4.7 seconds left shows as "4s".
			timerDisplay.SetText(String.Format("{0}s", (int)popUpTimeRemaining));

			if (popUpTimeRemaining <= 0)
				OnPopUpTimeout();
		}
	}

	public void BuildList()
	{
		// The flag makes the list build only once, even if BuildList is called again.
		if (initialized == true)
			return;
		else
			initialized = true;

		Resolution[] resolutions = Screen.resolutions;
		Debug.Log(resolutions.Length);
		foreach (Resolution resolution in resolutions)
		{
			GameObject newResolutionButton = GameObject.Instantiate(buttonTemplate);
			newResolutionButton.transform.SetParent(listParent.transform, false);
			newResolutionButton.SetActive(true);

			vgResolutionButton resolutionButton = newResolutionButton.GetComponent<vgResolutionButton>();
			resolutionButtons.Add(resolutionButton);
			resolutionButton.Initialize(resolution, this);
		}

		// Runs once, after the buttons are added to the list.
		popUp.transform.position = vgMathPlus.ClampPositionOnScreen(popUp.GetComponent<RectTransform>(), popUp.transform);
	}

	public void ActivatePopUp(bool isActive)
	{
		popUp.alpha = isActive ? 1 :0;
		popUp.interactable = isActive;
		popUp.blocksRaycasts = isActive;

		vgInputManager.GameInputManager.DisableInput();

		if (isActive == true)
		{
			popUpTimeRemaining = popUpTimer;
			defaultPopUpButton.Select();
		}
		else
		{
			// Zeroing the timer stops Update counting, so the timeout cannot fire after the popup
			// closes.
			popUpTimeRemaining = 0;

			vgInputManager.GameInputManager.PushInput(false);
			vgInputManager.GameInputManager.PopInput();
		}
	}

	public void SetSelectedResolution(Resolution desiredResolution)
	{
		temporaryResolution = desiredResolution;
		// The resolution takes effect before confirmation; OK keeps it by saving, while cancel or
		// timeout go through OnCancel.
		vgSettings.manager.SetResolution(temporaryResolution);
		vgHUDManager.Instance.ChangeFullScreen();

		ActivatePopUp(true);
	}

	public void ChangeFullscreen(bool newFullscreen)
	{
		temporaryFullscreen = newFullscreen;
		Screen.fullScreen = temporaryFullscreen;
		vgHUDManager.Instance.ChangeFullScreen();
		ActivatePopUp(true);
	}

	public void OnPopUpOk()
	{
		vgSettings.manager.SaveVideoSettings();
		ActivatePopUp(false);
	}

	public void OnPopUpCancel()
	{
		vgSettings.manager.OnCancel();
		ActivatePopUp(false);
	}

	/// <summary>
	/// A timeout is handled exactly like pressing cancel.
	/// </summary>
	public void OnPopUpTimeout()
	{
		vgSettings.manager.OnCancel();
		ActivatePopUp(false);
	}
}
