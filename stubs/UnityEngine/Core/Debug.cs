// Stand-in for the Unity engine's API (Unity is not on this machine): Debug, which writes to the host's log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Host.WriteLog(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Host.WriteLog("Warning: " + message); }
		public static void LogError(object message) { Host.WriteLog("Error: " + message); }
		public static void LogException(Exception exception) { Host.WriteLog("Exception: " + exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
