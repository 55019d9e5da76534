using UnityEngine;
using System;
using System.Collections.Generic;
using AOT;

namespace TelnoTec
{
	public class Social : MonoBehaviour
	{
		public const int SUCCESS = 200; 

		public static string WXAppID = "YOUR_WECHAT_APP_ID";

		private static Social instance;

		private void Awake(){
			// A later load of the scene that holds this object brings a copy: the kept one stays.
			if (instance != null && instance != this) {
				Destroy (this.gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad (this.gameObject);
			AppFlyerInit ();
		}

		// 复制到剪切板
		public static int copyToClipboard(string text)
		{
			int result = 0;
			result = Call<int>("copyToClipboard", text);
			return result;
		}

		public static void OpenUrl(string url){
			#if UNITY_ANDROID
			Call("OpenUrl",url);

			#endif
		}

		public static void OpenSplash(){
		}

		private void AppFlyerInit(){
			AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.setIsDebug (true);
			AppsFlyer.setAppID("YOUR_APP_ID");
			#if UNITY_IOS
			AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");
			#elif UNITY_ANDROID
			AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");
			#endif
		}

		public void AFExaple(){
			Dictionary <string, string> eventValues = new Dictionary<string, string>();
			eventValues.Add("af_revenue","300");
			eventValues.Add("af_content_type","category_a");
			eventValues.Add("af_content_id","1234567");
			eventValues.Add("af_currency","USD");
			AppsFlyer.trackRichEvent ("af_purchase", eventValues);
		}

		public delegate void AuthHandler(Platform platform, int stCode, string key, string value);
		public delegate void AuthDelegate(string code,string appid);
		private static AuthDelegate authDelegate;
		private static ShareDelegate shareDelegate;


		private static Platform temPlat;
		private static AuthDelegate tempAuthDelegate;

		public const string S_MainPlayer = "com.unity3d.player.UnityPlayer";
		public const string S_MainAct = "currentActivity";
		public const string S_Listener = "com.lanberel.Util.AndroidListener";

		public static void Authorize (Platform platform, AuthDelegate callback = null)
		{
			authDelegate = callback;
			#if UNITY_ANDROID
			try {
				authDelegate = callback;
				UnityEngine.Debug.Log("Authorize android");
				Call("weiLogin");
			} 
			catch (AndroidJavaException e) {
				Debug.LogError (e.Message);
			}
			#endif
		}

		private static void RefreshToken(Platform platform, AuthDelegate callback = null)
		{

		}

		private static void ReAuthorize(Platform platform, int stCode, Dictionary<string, string> message)
		{
			Authorize (platform, tempAuthDelegate);
		}

		public static void CleanAuthorization(AuthDelegate callback = null)
		{
			DeleteAuthorization(Platform.WEIXIN, callback);
			DeleteAuthorization(Platform.QQ, callback);
			DeleteAuthorization(Platform.BYTEDANCE, callback);
		}

		public static void DeleteAuthorization(Platform platform, AuthDelegate callback = null)
		{
			PlayerPrefs.DeleteKey("WeChat_refresh_token");
		}

		public delegate void ShareDelegate(string stCode, string errorMsg);

		public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targeturl, ShareDelegate callback = null)
		{
			if (platforms == null)
			{
				UnityEngine.Debug.LogError("平台不能为空");
				return;
			}

			int num = platforms.Length;
			int[] array = new int[num];
			for (int i = 0; i < num; i++)
			{
				array[i] = (int)platforms[i];
			}
		}
			
		public static void DirectShare(Platform platform, string text, string imagePath, string title, string targeturl, ShareDelegate callback = null)
		{

			#if UNITY_ANDROID
			try {
				shareDelegate = callback;
				UnityEngine.Debug.Log("DirectShare android");
				Call("wechatShare",text,imagePath,title,targeturl);
			}
			catch (AndroidJavaException e) {
				Debug.LogError (e.Message);
			}
			#endif
		}

		[MonoPInvokeCallback(typeof(ShareDelegate))]
		private static void ShareCallback(string stCode, string msg)
		{
			if (shareDelegate != null)
			{
				shareDelegate(stCode, string.Empty);
			}
		}

		public static bool IsAuthorized(Platform platform)
		{
			return false;
		}
		public static String ObjectToString(System.Object obj)
		{
			return obj != null ? obj.ToString() : string.Empty;
		}

		public void LoginCallback(string code){
			Debug.Log ("LoginCallback");
			if (authDelegate != null) {
				Debug.Log ("authDelegate is not null");
				authDelegate(code,WXAppID);
			}
		}

		public void ShareCallback(string code){
			Debug.Log ("ShareCallback");
			if (shareDelegate != null) {
				Debug.Log ("shareDelegate is not null");
				shareDelegate(code,string.Empty);
			}
			
			
		}

		public static void Call (string methodName, params object[] param) {	
			using (AndroidJavaClass UnityPlayer = new AndroidJavaClass(S_MainPlayer)) {
				using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>(S_MainAct)) {
					if (param != null && param.Length > 0) {
						currentActivity.Call (methodName, param);
					} else {
						currentActivity.Call (methodName);
					}
				}
			}
		}

		public static T Call<T>(string methodName, params object[] param){	
			using (AndroidJavaClass UnityPlayer = new AndroidJavaClass(S_MainPlayer)) {
				using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>(S_MainAct)) {
					if (param != null && param.Length > 0) {
						return currentActivity.Call <T>(methodName, param);
					} else {
						return currentActivity.Call <T>(methodName);
					}
				}
			}
		}

		public static AndroidJavaObject CurrentAct(){
			return new AndroidJavaClass (S_MainPlayer).GetStatic<AndroidJavaObject>(S_MainAct);
		}
	}
}
