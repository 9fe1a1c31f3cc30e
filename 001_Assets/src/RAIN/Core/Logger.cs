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
