// Stand-in for Unity's assets and web access (UnityEngine): Resources reads the files copied beside
// the program; JsonUtility follows Unity's rule (public and [SerializeField] fields) through
// Newtonsoft.Json; WWW makes a real HTTP POST, through the proxy that http_proxy names, if any.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			// Only TextAssets come back here: any other T gives null, unlike Unity, which loads
			// assets of any type; a missing Resources folder throws DirectoryNotFoundException.
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
		}
	}

	public static class JsonUtility
	{
		private class UnityFields : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
					.Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				property.Readable = property.Writable = true;
				return property;
			}
		}

		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };

		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>A POST request that a coroutine yields on until it is done.</summary>
	public class WWW : IEnumerator
	{
		private volatile bool isDone;
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			Task.Run(async () => {
				try
				{
					var proxy = Environment.GetEnvironmentVariable("http_proxy");
					var handler = new HttpClientHandler { Proxy = proxy == null ? null : new WebProxy(proxy), UseProxy = proxy != null };
					using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
					{
						var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				isDone = true;
			});
		}

		public object Current { get { return null; } }
		public bool MoveNext() { return !isDone; }
		public void Reset() { throw new NotSupportedException(); }
	}
}
