/// <summary>
/// Passes messages to Unity's Debug log at three severities, but only while the static LOG_LEVEL
/// flag, false by default, is true.
/// </summary>
public class DevLog {


		public static bool LOG_LEVEL = false;
		
		public static void Log (string msg) 
		{
			if(!LOG_LEVEL) return;
			UnityEngine.Debug.Log(msg);
		}
		public static void LogWarning (string msg) 
		{
			if(!LOG_LEVEL) return;
			UnityEngine.Debug.LogWarning(msg);
		}
		
		public static void LogError (string msg) 
		{
			if(!LOG_LEVEL) return;
			UnityEngine.Debug.LogError(msg);
		}

}
