// Stand-in for UnityEngine's JsonUtility, handing on to Newtonsoft.Json with Unity's rules: only
// fields are read, the public ones and those marked [SerializeField] (no properties,
// no static, readonly or [NonSerialized] fields); JSON members with no such field are ignored.
using System;
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        /// <summary>Serializes the fields Unity serializes, and nothing else.</summary>
        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(ObjectCloner.SerializedFields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
