/*
 * Thin static wrappers that pass game analytics events and page timings to Umeng's Analytics API.
 * The component survives scene loads and starts the SDK once, in Start, with the channel taken
 * from ConfigParameters; the static methods assume that start has happened.
 */
using UnityEngine;
using System.Collections.Generic;
using Umeng;

namespace TelnoTec
{
    public class UmengGame : MonoBehaviour
    {
        private static UmengGame instance;

        void Awake()
        {
            // Keeping the object across scene loads means the SDK is started only by the first
            // scene that contains this component; the copy a later load of that scene brings is
            // removed at once, before its Start.
            if (instance != null && instance != this)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            Debug.Log("start init UMeng " + ConfigParameters.instance.CurChannel);
            Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", ConfigParameters.instance.CurChannel);
            Analytics.SetLogEnabled(true);
        }


        public static void Event(string eventId)
        {
            Analytics.Event(eventId);
        }

        /* 
         * <param name="eventId"> 自定义的事件名称 </param>
        * <param name="label"> 分类标签。不同的标签会分别进行统计，方便同一事件的不同标签的对比,为null或空字符串时后台会生成和eventId同名的标签。 </param>
        */
        public static void Event(string eventId, string label)
        {
            Analytics.Event(eventId, label);
        }

        /* 
         * <param name="eventId"> 自定义的事件名称 </param>
        * <param name="attributes"> Dictionary对象，这里限制population的Key、Value都不能超过100 </param>
        */
        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Analytics.Event(eventId, attributes);
        }
        /// <summary>
        /// Builds a one-entry attribute dictionary so a single key/value pair can be sent through
        /// the dictionary overload.
        /// </summary>
        public static void Event(string eventId, string key, string value)
        {
            Dictionary<string, string> p = new Dictionary<string, string>();
            p[key] = value;
            Analytics.Event(eventId, p);
        }

        public new static void PageBegin(string pageName)
        {
            Analytics.PageBegin(pageName);
        }

        public new static void PageEnd(string pageName)
        {
            Analytics.PageEnd(pageName);
        }

        /// <summary>
        /// Converts the integer user id to a string before passing it on.
        /// </summary>
        public static void setLoginId(int uid)
        {
            GA.ProfileSignIn(uid.ToString());
        }
    }
}
