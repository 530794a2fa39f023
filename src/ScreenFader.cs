/*
 * Moves alpha toward targetAlpha at a constant speed each frame. main points at the most recently
 * awakened fader.
 */
using UnityEngine;

public class ScreenFader : vgMonoBehaviour
{
	public static ScreenFader main;

	public float alpha;
	public float targetAlpha;
	public float speed;

	public void Awake()
	{
		main = this;
	}

	public void OnDestroy()
	{
		if (main == this)
			main = null;
	}

	public void Fade(float target, float duration)
	{
		targetAlpha = target;
		// The speed covers the gap in the given duration: alpha 0.2 to 1 over 0.5 s gives 1.6 per
		// second, which is 0.032 per 0.02 s frame.
		speed = Mathf.Abs(target - alpha) / duration;
	}

	public void Update()
	{
		float step = speed * Time.deltaTime;
		// Min or Max stops each step at the target, so Update does not pass it, and an alpha equal
		// to the target stays there.
		alpha = alpha < targetAlpha ? Mathf.Min(alpha + step, targetAlpha) : Mathf.Max(alpha - step, targetAlpha);
	}
}
