/*
 * Scales this RectTransform uniformly by the safe-zone scale from vgSettings, applying it at Start
 * and again on each settings update callback, and unregisters that callback on destroy.
 */
using System;
using UnityEngine;

public class vgSafeZoner : vgMonoBehaviour
{
	public RectTransform _cachedTransform;
	public Canvas _cachedCanvas;
	
	[Range(.85f, 1)]
	public float SafeZoneScale;
	public float _prefSafeZoneScale;

	public void Start()
	{
		// Keeps the inspector value before the settings value replaces it.
		_prefSafeZoneScale = SafeZoneScale;
		vgSettings.manager.registerForUpdate(OnSafeZoneScaleChanged);
		OnSafeZoneScaleChanged(vgSettings.manager.safeZoneScale);
	}

	public void OnDestroy()
	{
		vgSettings.manager.unregisterForUpdate(OnSafeZoneScaleChanged);
	}

	public void OnSafeZoneScaleChanged(float value)
	{
		SafeZoneScale = value;
		UpdateSafeZone();
	}

	public void UpdateSafeZone()
	{
		if (_cachedTransform == null)
			_cachedTransform = GetComponent<RectTransform>();

		if (_cachedTransform != null)
		{
			_cachedTransform.localScale = Vector3.one * SafeZoneScale;
		}
	}
}
