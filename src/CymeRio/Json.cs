/*
 * The game's JSON helper, over Newtonsoft.Json. ToObject gives null (default) for empty or bad
 * text instead of throwing. ToJson writes public fields and properties, enums as numbers, and
 * leaves out delegates (such as EmployeeData.callBack), which cannot be saved.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CymeRio
{
    public static class Json
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new NoDelegateResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        public static T ToObject<T>(string json)
        {
            if (string.IsNullOrEmpty(json) || json.Trim().Length == 0)
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        private class NoDelegateResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (typeof(Delegate).IsAssignableFrom(property.PropertyType))
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
