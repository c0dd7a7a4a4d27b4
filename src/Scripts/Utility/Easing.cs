using UnityEngine;

/// <summary>
/// Easing curves for tweens: each gives the value between start and end at a progress from 0 to 1.
/// </summary>
public static class Easing
{
	/// <summary>Eases in and out (smoothstep).</summary>
	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	/// <summary>Eases out along a quarter sine.</summary>
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>Overshoots the end and settles back on it, like a spring.</summary>
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1.0f - value, 2.2f) + value) * (1.0f + (1.2f * (1.0f - value)));
		return start + (end - start) * value;
	}

	/// <summary>A bounce of that height that dies away to 0 as the progress goes to 1.</summary>
	public static float Bounce(float value, float height)
	{
		return height * Mathf.Abs(Mathf.Sin(6.28f * (value + 1.0f) * (value + 1.0f)) * (1.0f - value));
	}
}
