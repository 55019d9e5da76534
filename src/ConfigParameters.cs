/// <summary>
/// Lazily created single shared object holding the app version and channel strings.
/// </summary>
public class ConfigParameters {
	static ConfigParameters _instance;
	public string CurAppVersion = "101";
	public string CurChannel = "channel_1";
	public static ConfigParameters instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ConfigParameters();
			}
			return _instance;
		}
	}
}
