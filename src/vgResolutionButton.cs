/*
 * One entry in the resolution list: Initialize fills its text fields with a resolution's size and
 * reduced aspect ratio and marks whether it matches the current screen, and selecting it hands
 * that resolution to the list controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class vgResolutionButton : vgMonoBehaviour
{
	public TextMeshProUGUI heightDisplay;
	public TextMeshProUGUI widthDisplay;
	public TextMeshProUGUI aspectHeightDisplay;
	public TextMeshProUGUI aspectWidthDisplay;

	public Resolution sourceResolution;
	public vgResolutionListController controller;

	[Tooltip("Enabled if native")]
	public GameObject nativeIndicator;

	public void Initialize(Resolution source, vgResolutionListController controller)
	{
		sourceResolution = source;
		// A null controller keeps whichever one is already assigned.
		if(controller != null)
			this.controller = controller;

		heightDisplay.SetText("{0}", source.height);
		widthDisplay.SetText("{0}", source.width);

		// Dividing both sides by their greatest common divisor reduces the ratio, e.g. 1920x1080
		// has divisor 120, giving 16:9.
		int aspectRatioGreatestCommonDivisor = (int)vgMath.GetGreatestCommonDivisor(source.width, source.height);

		aspectHeightDisplay.SetText("{0}", source.height / aspectRatioGreatestCommonDivisor);
		aspectWidthDisplay.SetText("{0}", source.width / aspectRatioGreatestCommonDivisor);

		nativeIndicator.SetActive(IsNative(source));
	}

	public bool IsNative(Resolution source)
	{
		if (source.width == Screen.currentResolution.width)
			if (source.height == Screen.currentResolution.height)
				return true;

		return false;
	}

	public void OnSelected()
	{
		controller.SetSelectedResolution(sourceResolution);
	}
}
