using UnityEngine;

/// <summary>
/// The game's logging, handed on to the engine's Debug.
/// </summary>
public static class vgDebug
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogFormat(string format, params object[] args)
	{
		Debug.LogFormat(format, args);
	}

	public static void LogWarningFormat(string format, params object[] args)
	{
		Debug.LogWarning(string.Format(format, args));
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
