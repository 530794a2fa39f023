/*
 * The shared manager is built at type initialisation from PlayerPrefs, defaulting to a scale of 1
 * and the current screen mode. Setting safeZoneScale stores it and calls every registered
 * callback. Video changes apply through SetResolution, become the restore point on
 * SaveVideoSettings, and OnCancel reverts to that point.
 */
using System;
using UnityEngine;

public class vgSettings
{
	public static vgSettings manager = new vgSettings();

	const string safeZoneScaleKey = "SafeZoneScale";
	const string widthKey = "ScreenWidth";
	const string heightKey = "ScreenHeight";
	const string fullScreenKey = "FullScreen";

	private Action<float> onUpdate;
	private float _safeZoneScale;
	private int savedWidth;
	private int savedHeight;
	private bool savedFullScreen;

	public vgSettings()
	{
		_safeZoneScale = PlayerPrefs.HasKey(safeZoneScaleKey) ? PlayerPrefs.GetFloat(safeZoneScaleKey) : 1;
		savedWidth = PlayerPrefs.HasKey(widthKey) ? PlayerPrefs.GetInt(widthKey) : Screen.width;
		savedHeight = PlayerPrefs.HasKey(heightKey) ? PlayerPrefs.GetInt(heightKey) : Screen.height;
		// Full screen is stored as 1 or 0.
		savedFullScreen = PlayerPrefs.HasKey(fullScreenKey) ? PlayerPrefs.GetInt(fullScreenKey) == 1 : Screen.fullScreen;
	}

	public float safeZoneScale
	{
		get { return _safeZoneScale; }
		set
		{
			_safeZoneScale = value;
			PlayerPrefs.SetFloat(safeZoneScaleKey, value);
			// With no callbacks registered, the delegate is null.
			if (onUpdate != null)
				onUpdate(value);
		}
	}

	public void registerForUpdate(Action<float> callback)
	{
		onUpdate += callback;
	}

	public void unregisterForUpdate(Action<float> callback)
	{
		onUpdate -= callback;
	}

	public void SetResolution(Resolution resolution)
	{
		// Keeps the current full-screen state; only the size changes.
		Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
	}

	public void SaveVideoSettings()
	{
		savedWidth = Screen.width;
		savedHeight = Screen.height;
		savedFullScreen = Screen.fullScreen;
		PlayerPrefs.SetInt(widthKey, savedWidth);
		PlayerPrefs.SetInt(heightKey, savedHeight);
		PlayerPrefs.SetInt(fullScreenKey, savedFullScreen == true ? 1 : 0);
		// SetFloat alone doesn't flush the safe-zone scale; this Save call writes it along with
		// the video keys.
		PlayerPrefs.Save();
	}

	public void OnCancel()
	{
		Screen.SetResolution(savedWidth, savedHeight, savedFullScreen);
	}
}
