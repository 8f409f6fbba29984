using UnityEngine;

public static class DCUtility
{
	/// <summary>
	/// Plays a sound effect by name; this build has no audio, so it does nothing.
	/// </summary>
	public static void soundPopAtOrigin(string soundName, bool loop)
	{
	}

	/// <summary>
	/// Shortens a number with K or M: 12500 gives "12.5K" with oneDecimal, "12K" without; below
	/// 1000 the number is shown whole.
	/// </summary>
	public static string intToSimple(int num, bool oneDecimal)
	{
		if(num < 1000)
			return num.ToString();

		float value = num >= 1000000 ? num / 1000000f : num / 1000f;
		value = oneDecimal ? Mathf.Floor(value * 10f) / 10f : Mathf.Floor(value);
		return value.ToString("0.#") + (num >= 1000000 ? "M" : "K");
	}
}
