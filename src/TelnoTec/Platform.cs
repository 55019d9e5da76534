namespace TelnoTec
{
	// The social platforms that Social.cs authorizes and shares to; the native side takes them as ints.
	public enum Platform
	{
		WEIXIN,
		QQ,
		BYTEDANCE
	}
}
