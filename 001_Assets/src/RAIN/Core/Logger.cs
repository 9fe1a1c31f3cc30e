// RAIN{indie} 1.x class written from its callers: the library's log (Logger.Instance.Log).
namespace RAIN.Core
{
	public class Logger
	{
		private static Logger instance;

		public static Logger Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Logger();
				}
				return instance;
			}
		}

		public void Log(string message)
		{
			UnityEngine.Debug.Log("[RAIN] " + message);
		}
	}
}
