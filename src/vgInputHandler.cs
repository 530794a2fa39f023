/*
 * Turns per-frame mouse and stick values into camera look and movement input. Update runs a fixed
 * pipeline each frame: mouse smoothing, stick filtering, camera axes with acceleration or
 * cinematic curves, target stickiness, and then the movement axes written into the axes
 * dictionary. The raw per-frame fields are read and then zeroed during Update, so callers must
 * write them before it runs in each frame. One instance is kept in the static Instance, and any
 * duplicate destroys itself in Awake. Player preferences loaded in Start override the values set
 * in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles all the input flow from our controllers into the pawns. Also handles adjustments
/// to raw axis input, such as sensitivity, axes inversion, deadzones, curves, and camera acceleration
/// </summary>
public class vgInputHandler : vgMonoBehaviour
{
	/// <summary>
	/// Recent mouse samples that CalculateSingleAxis reads, with First weighted most; this class
	/// only reads these lists and never adds or removes entries.
	/// </summary>
	public LinkedList<float> verticalMouseInput = new LinkedList<float>();
	public LinkedList<float> horizontalMouseInput = new LinkedList<float>();

	/// <summary>
	/// Raw input for the current frame; CalculateFilteredMouseLook zeroes the mouse pair and
	/// CalculateFilteredStickLook zeroes the stick pair on every Update.
	/// </summary>
	public float verticalMouseInputThisFrame = .0f;

	public float horizontalMouseInputThisFrame = .0f;

	public float verticalStickInputThisFrame = .0f;

	public float horizontalStickInputThisFrame = .0f;

	public float _filteredVerticalMouseInput;

	public float filteredSquareStickInputVertical { get; set; }
	
	public float filteredSquareStickInputHorizontal { get; set; }
	
	/// <summary>
	/// Recomputed on every Update from the raw stick fields; UpdateStickiness later scales this
	/// pair in place.
	/// </summary>
	public float filteredRoundStickInputVertical { get; set; }

	public float filteredRoundStickInputHorizontal { get; set; }

	public float _filteredHorizontalMouseInput;

	public float filteredVerticalMouseInput
	{
		get
		{
			return _filteredVerticalMouseInput;
		}
	}

	public float filteredHorizontalMouseInput
	{
		get
		{
			return _filteredHorizontalMouseInput;
		}
	}

	[Tooltip( "Turns on or off buffering" )]
	public bool enableMouseSmoothing;

	public int mouseFrameBufferSize;
	/// <summary>
	/// Weight that CalculateSingleAxis moves toward for older samples; the newest sample gets
	/// weight 1.
	/// </summary>
	public float mouseSmoothingFalloff;

	[Tooltip( "scalar multiple on player pref sensitivity for the camera" )]
	public float verticalMouseSensitivity;

	[Tooltip( "scalar multiple on player pref sensitivity for the camera" )]
	public float horizontalMouseSensitivity;

	[Tooltip( "Minimum mouse sensitivity" )]
	public float minMouseSensitivity;

	[Tooltip( "Maximum mouse sensitivity" )]
	public float maxMouseSensitivity;

	/// <summary>
	/// Interpolation factor between minMouseSensitivity and maxMouseSensitivity, read and written
	/// through the mouseSensitivity property.
	/// </summary>
	public float mouseSensitivityInterpolator = 0f;

	[Tooltip( "If true, the exponents below are used for mouse acceleration" )]
	public bool enableMouseAcceleration;

	[Tooltip( "The exponent we raise mouse input to. Simulates acceleration cheaply." )]
	public float verticalMouseExponent;

	[Tooltip( "The exponent we raise mouse input to. Simulates acceleration cheaply." )]
	public float horizontalMouseExponent;

	[Tooltip( "Use this curve to map horizontal stick input to output" )]
	public AnimationCurve lookStickCurveHorizontal;

	[Tooltip( "Use this curve to map vertical stick input to output" )]
	public AnimationCurve lookStickCurveVertical;

	[Tooltip( "scalar multiple on raw stick input for the camera" )]
	public float lookStickScalarVertical;

	[Tooltip( "scalar multiple on raw mouse input for the camera" )]
	public float lookStickScalarHorizontal;

	[Tooltip( "Total stick magnitude to count as pegged for acceleration" )]
	public float peggedLookStickThreshold;

	[Tooltip( "How long do we need to keep the stick pegged to start acceleration" )]
	public float timeUntilCameraAcceleration;

	[Tooltip( "How long do we need to keep the stick pegged until full speed" )]
	public float timeUntilMaxAcceleration;

	[Tooltip( "Given the current percent acceleration, how much to we scale the look stick vertical axis. Added to 1" )]
	public AnimationCurve stickCameraAccelerationScalarVertical;

	[Tooltip( "Given the current percent acceleration, how much to we scale the look stick horizontal axis. Added to 1" )]
	public AnimationCurve stickCameraAccelerationScalarHorizontal;

	/// <summary>
	/// Adds |vertical stick| × deltaTime while over peggedLookStickThreshold and resets to 0
	/// otherwise, so a stick at 0.8 builds 0.8 seconds per real second.
	/// </summary>
	public float timeAtFullStick = 0f;

	/// <summary>
	/// Our inverted y axis option. Should be exposed in options for control devices that use a
	/// stick to control the camera
	/// </summary>
	public bool invertLookY = false;
	public bool lookInputThisFrame = false;

	[Tooltip( "Threshold on the stick when in Keyboard mode to swap over" )]
	public float stickThresholdForSwitch = .75f;
	[Tooltip( "Threshold on the mouse when in Controller mode to swap over" )]
	public float mouseThresholdForSwitch;

	[System.NonSerialized]
	[HideInInspector]
	public vgPlayerTargeting targeting = null;

	[Tooltip( "At max range and perfectly centered, the scalar for our stick input for sticky targeting" )]
	public float maxStickiness = 3;

	[Tooltip( "Scale the stickiness vertically, since that is not as needed" )]
	public float verticalStickyScalar = 1;

	[Tooltip( "Given a sticky distance from 0 to 1, multiply base stickiness by this." )]
	public AnimationCurve stickinessByDistance;

	[Tooltip( "How far from player before we are full sticky" )]
	public float distanceForFullSticky = 30f;

	/// <summary>
	/// currentStickiness eases toward targetStickiness in UpdateStickiness at the grow or decay
	/// rate.
	/// </summary>
	public float currentStickiness = 0;
	public float targetStickiness = 0;

	[Tooltip( "if decreasing stickiness, rate of decay" )]
	public float stickinessDecayRate = 2;

	[Tooltip( "If increasing stickiness, rate of growth" )]
	public float stickinessGrowRate = 1;

	public static vgInputHandler Instance { get; set; }

	public bool mIsInCinematic = false;
	public bool showDebugOutput = false;
	/// <summary>
	/// Movement axis values keyed by name; CalculateGenericAxes writes "Horizontal" and "Vertical".
	/// </summary>
	public Dictionary<string, float> axes = new Dictionary<string, float>();

	public void SetAxis( string name, float value )
	{
		axes[name] = value;
	}

	public void LogAxis( string name, float value )
	{
		if (showDebugOutput == true)
			vgDebug.LogFormat( "{0}: {1}", name, value );
	}

	public float cameraHorizontalInput { get; set; }

	public float cameraVerticalInput { get; set; }

	public float genericHorizontalInput { get; set; }

	public float genericVerticalInput { get; set; }

	public float rawVerticalMouseInput
	{
		get
		{
			return this.verticalMouseInputThisFrame;
		}
	}

	public float rawHorizontalMouseInput
	{
		get
		{
			return this.horizontalMouseInputThisFrame;
		}
	}

	public float mouseSensitivity
	{
		get
		{
			// Mathf.Lerp clamps the interpolator, so reads stay within min..max even if the setter
			// stored a value outside 0..1.
			return Mathf.Lerp( this.minMouseSensitivity, this.maxMouseSensitivity, this.mouseSensitivityInterpolator );
		}

		set
		{
			// Inverse of the getter without clamping: with min 1 and max 5, setting 3 stores 0.5.
			// Min and max must differ for a finite result.
			this.mouseSensitivityInterpolator = (value - this.minMouseSensitivity) /
				(this.maxMouseSensitivity - this.minMouseSensitivity);
		}
	}

	#region MonoBehaviour

	public void Awake()
	{
		// Keeps the first instance; a later one logs an error and removes itself at once.
		if (Instance != null)
		{
			vgDebug.LogError( "Duplicate input handler detected.. destroying this one." );
			DestroyImmediate( this );
		}
		else
		{
			Instance = this;
		}
	}

	public void OnDestroy()
	{
		// Only the registered instance clears Instance, so destroying a duplicate leaves the live
		// one in place.
		if (Instance == this)
			Instance = null;
	}

	public void Start()
	{
		// Each preference applies only if it was saved, and otherwise the inspector value stands;
		// the boolean preferences are stored as ints, with 1 meaning on.
		if (PlayerPrefs.HasKey( vgStatic.invertLookYPlayerPrefKey ) == true)
			this.invertLookY = (PlayerPrefs.GetInt( vgStatic.invertLookYPlayerPrefKey, 0 ) == 1);
		if (PlayerPrefs.HasKey( vgStatic.mouseSensitivityPlayerPrefKey ) == true)
			this.mouseSensitivity = PlayerPrefs.GetFloat( vgStatic.mouseSensitivityPlayerPrefKey, 0 );
		if (PlayerPrefs.HasKey( vgStatic.enableMouseAccelPlayerPrefKey ) == true)
			this.enableMouseAcceleration = (PlayerPrefs.GetInt( vgStatic.enableMouseAccelPlayerPrefKey, 0 ) == 1);
		// One saved gamepad sensitivity sets both look stick scalars.
		if (PlayerPrefs.HasKey( vgStatic.gamepadSensitivityPlayerPrefKey) == true)
			this.lookStickScalarVertical = this.lookStickScalarHorizontal = PlayerPrefs.GetFloat( vgStatic.gamepadSensitivityPlayerPrefKey, 0 );
	}

	#endregion

	#region Static Accessors

	public void SetInvertY( bool value )
	{
		this.invertLookY = value;
	}

	public void SetMouseSensitivity( float value )
	{
		this.mouseSensitivity = value;
	}

	public void SetMouseAcceleration( bool value )
	{
		this.enableMouseAcceleration = value;
	}

	#endregion

	#region VG Response

	#region Look Input

	public void LookVerticalMouse( float axisValue )
	{
		// Inversion is applied here, so only input routed through these Look methods is flipped;
		// the cinematic branch of CalculateCameraAxes writes the camera fields directly and is not
		// flipped.
		if (this.invertLookY)
			axisValue = -axisValue;

		LogAxis( "LookVerticalMouse", axisValue );

		this.cameraHorizontalInput = axisValue;
	}

	public void LookHorizontalMouse( float axisValue )
	{
		LogAxis( "LookHorizontalMouse", axisValue );

		cameraVerticalInput = axisValue;
	}

	public void LookVerticalStick( float axisValue )
	{
		if (this.invertLookY)
			axisValue = -axisValue;

		LogAxis( "LookVerticalStick", axisValue );

		cameraHorizontalInput = axisValue;
	}

	public void LookHorizontalStick( float axisValue )
	{
		LogAxis( "LookHorizontalStick", axisValue );

		this.cameraVerticalInput = axisValue;
	}

	#endregion

	#region Movement Input

	/// <summary>
	/// The mouse and stick movement handlers write the same two fields, so whichever is called last
	/// in a frame wins.
	/// </summary>
	public void VerticalMouse( float axisValue )
	{
		LogAxis( "MoveVerticalMouse", axisValue );

		genericHorizontalInput = axisValue;
	}

	public void HorizontalMouse( float axisValue )
	{
		LogAxis( "MoveHorizontalMouse", axisValue );

		genericVerticalInput = axisValue;
	}

	public void VerticalStick( float axisValue )
	{
		LogAxis( "MoveVerticalStick", axisValue );

		genericHorizontalInput = axisValue;
	}

	public void HorizontalStick( float axisValue )
	{
		LogAxis( "MoveHorizontalStick", axisValue );

		genericVerticalInput = axisValue;
	}

	#endregion

	#endregion

	public void Update()
	{
		// The filter steps run first because CalculateCameraAxes reads their results, and each
		// filter step zeroes its raw inputs once it has read them.
		CalculateFilteredMouseLook();
		CalculateFilteredStickLook();
		CalculateCameraAxes();
		UpdateStickiness();
		CalculateGenericAxes();
	}

	public void CalculateFilteredMouseLook()
	{
		_filteredVerticalMouseInput = CalculateSingleAxis( verticalMouseInput );
		_filteredHorizontalMouseInput = CalculateSingleAxis( horizontalMouseInput );

		// Zeroed so that a frame with no new mouse input reads 0 instead of the last value.
		verticalMouseInputThisFrame = horizontalMouseInputThisFrame = 0f;
	}

	public void CalculateFilteredStickLook()
	{
		// The argument order swaps between the paired calls: each axis is passed the other axis
		// first and then itself.
		filteredSquareStickInputHorizontal = InputUtils.SquareInput( verticalStickInputThisFrame, horizontalStickInputThisFrame, 0f );
		filteredSquareStickInputVertical = InputUtils.SquareInput( horizontalStickInputThisFrame, verticalStickInputThisFrame, 0f );

		filteredRoundStickInputHorizontal = InputUtils.RoundInput( verticalStickInputThisFrame, horizontalStickInputThisFrame, 0f, 0f );
		filteredRoundStickInputVertical = InputUtils.RoundInput( horizontalStickInputThisFrame, verticalStickInputThisFrame, 0f, 0f );

		verticalStickInputThisFrame = horizontalStickInputThisFrame = 0f;
	}


	/// <summary>
	/// Calculates the camera axes from the filtered stick input, applying
	/// acceleration when the stick is held pegged.
	/// </summary>
	public void CalculateCameraAxes()
	{
		float stickInputThisFrame;

		#region Acceleration

		// Outside cinematics, controller input gets acceleration and keyboard input goes through
		// RoundInput; for any other device the camera inputs keep their last values.
		if (false == mIsInCinematic)
		{
			float outputAccelScalar = 0;

			switch (vgPlayerInput.Instance.currentInputDevice)
			{
				case InputDevice.ControllerWarrior:
				case InputDevice.ControllerMage:

					// Only the vertical stick adds to acceleration time.
					if (Mathf.Abs( filteredRoundStickInputVertical ) > this.peggedLookStickThreshold)
						this.timeAtFullStick += Mathf.Abs( filteredRoundStickInputVertical ) * Time.deltaTime;
					else
						this.timeAtFullStick = 0f;

					// Example: with acceleration starting at 0.5, max at 1.5 and timeAtFullStick
					// 1.0, InverseLerp gives 0.5, so both curves are evaluated at 0.5; before the
					// start time they are evaluated at 0.
					if (this.timeAtFullStick > this.timeUntilCameraAcceleration)
					{
						// remap from total pegged length to percentage pegged with a clamp
						outputAccelScalar = Mathf.Clamp01( Mathf.InverseLerp( this.timeUntilCameraAcceleration,
							this.timeUntilMaxAcceleration, this.timeAtFullStick ) );
					} 

					// Look value = filtered stick × scalar × curve value, for example 0.8 × 2 ×
					// 1.5 = 2.4.
					float verticalInput = this.filteredRoundStickInputVertical * 
							this.lookStickScalarVertical *
							this.stickCameraAccelerationScalarVertical.Evaluate(outputAccelScalar);

					LookVerticalStick( verticalInput );

					// Horizontal input is clamped to ±90 before scaling and is never inverted.
					LookHorizontalStick( Mathf.Clamp(this.filteredRoundStickInputHorizontal, -90.0f, 90.0f) *
							 this.lookStickScalarHorizontal *
							 this.stickCameraAccelerationScalarHorizontal.Evaluate( outputAccelScalar ) );
					break;

				case InputDevice.Keyboard:
					LookVerticalStick( InputUtils.RoundInput( 0f, filteredRoundStickInputVertical, 0f, 0f ) );
					LookHorizontalStick( InputUtils.RoundInput( filteredRoundStickInputHorizontal, 0f, 0f, 0f ) );
					break;
			}
		}

		#endregion Acceleration

		#region CameraInput

		// This block runs only in cinematics, where the acceleration block above is skipped.
		if (mIsInCinematic)
			switch (vgPlayerInput.Instance.currentInputDevice)
			{			
				// In cinematics, acceleration and the scalars are skipped: the stick magnitude is
				// mapped through the curve and its sign restored, and a value within 0.001 of zero
				// gives 0.
				case InputDevice.ControllerWarrior:
				case InputDevice.ControllerMage:
					// if barely moving, don't set them
					if (vgMathUtil.Aprox( filteredRoundStickInputVertical, 0, 0.001f ))
						stickInputThisFrame = 0f;
					else
						stickInputThisFrame = lookStickCurveVertical.Evaluate( Mathf.Abs( filteredRoundStickInputVertical ) ) * Mathf.Sign( filteredRoundStickInputVertical );

					cameraHorizontalInput = stickInputThisFrame;

					// if barely moving, don't set them
					if (vgMathUtil.Aprox( filteredRoundStickInputHorizontal, 0, 0.001f ))
						stickInputThisFrame = 0.0f;
					else
						stickInputThisFrame = lookStickCurveHorizontal.Evaluate( Mathf.Abs( filteredRoundStickInputHorizontal ) ) * Mathf.Sign( filteredRoundStickInputHorizontal );

					cameraVerticalInput = stickInputThisFrame;
					break;

				// Same mapping as the keyboard case outside cinematics, but the fields are set
				// directly, so invertLookY has no effect.
				case InputDevice.Keyboard:
					cameraHorizontalInput = InputUtils.RoundInput( 0f, filteredRoundStickInputVertical, 0f, 0f );
					this.cameraVerticalInput = InputUtils.RoundInput( filteredRoundStickInputHorizontal, 0f, 0f, 0f );
					break;
			}

		#endregion CameraInput
	}

	/// <summary>
	/// Calculates how sensitive we should be to targeting when camera input is
	/// applied. Stickiness is dependant on distance to a valid target.
	/// </summary>
	public void UpdateStickiness()
	{
		float distance;
		// With no targeting or no best target, the target stickiness is 0.
		if (null == targeting || null == targeting.bestTarget)
		{
			this.targetStickiness = 0f;
			distance = distanceForFullSticky;
		}
		else
		{
			distance = (targeting.bestTarget.gameObject.transform.position -
				this.gameObject.transform.position).magnitude;

			// Full stickiness at or inside distanceForFullSticky, falling linearly to 0 at twice
			// that distance: with 30, a target at 45 gives 1 − 0.5 = 0.5, and a target at 60 or
			// more gives 0.
			this.targetStickiness = 1f -
				Mathf.Clamp01( distance / distanceForFullSticky - 1 );
		}

		// Example: a rate of 2 and a deltaTime of 0.016 close 3.2% of the gap this frame; if rate
		// × deltaTime is 1 or more, Lerp clamps and jumps straight to the target.
		if (targetStickiness > currentStickiness)
		{
			currentStickiness = Mathf.Lerp( currentStickiness, targetStickiness,
				stickinessGrowRate * Time.deltaTime );
		} 
		else
		{
			currentStickiness = Mathf.Lerp( currentStickiness, targetStickiness,
				stickinessDecayRate * Time.deltaTime );
		}

		// The curve turns current stickiness into a multiplier: with maxStickiness 3 and a curve
		// value of 0.5, horizontal input is scaled by 2.5; vertical input uses
		// verticalStickyScalar instead.
		float distBasedStickiness = stickinessByDistance.Evaluate(currentStickiness);

		filteredRoundStickInputHorizontal = filteredRoundStickInputHorizontal *
			(1f + (maxStickiness * distBasedStickiness));
		filteredRoundStickInputVertical = filteredRoundStickInputVertical *
			(1f + (verticalStickyScalar * distBasedStickiness));
	}
	
	/// <summary>
	/// Handles our generic horizontal and vertical input.
	/// </summary>
	public void CalculateGenericAxes()
	{
		// In cinematics the axes dictionary keeps its previous values.
		if (mIsInCinematic)
		{
			return;
		}

		this.SetAxis( "Horizontal", this.genericHorizontalInput );
		this.SetAxis( "Vertical", this.genericVerticalInput );
	}

	public float CalculateSingleAxis( LinkedList<float> axisData )
	{
		float averageInput = 0;
		float totalWeight = 0;

		var node = axisData.First;
		for (int index = 0; index < axisData.Count && node != null; index++, node = node.Next)
		{
			// Weights fall linearly from 1 toward the falloff without reaching it: with four
			// samples and a falloff of 0 they are 1, 0.75, 0.5 and 0.25 (total 2.5), so samples 4,
			// 0, 0, 0 give 1.6.
			float weight = Mathf.Lerp( 1, mouseSmoothingFalloff, index / (float)axisData.Count );
			averageInput += weight * node.Value;
			totalWeight += weight;
		}

		// An empty list, or weights that sum to zero (possible with a negative falloff), returns 0
		// rather than dividing by zero.
		if (Mathf.Approximately( totalWeight, 0f ))
			return 0f;

		return averageInput / totalWeight;
	}
}
