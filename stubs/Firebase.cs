// Stand-ins for the Firebase plug-ins. Auth and Messaging are plain (a sign-in service isn't
// rebuilt): sign-in with an e-mail always succeeds, with a user id derived from the e-mail.
// The Realtime Database is a server, so it gets a small working replacement: a JSON tree kept in
// the file that FIREBASE_DATABASE_FILE names (database.json in the saved-data folder by default).
// Extensions runs a task's continuation on the engine's loop, as on Unity's main thread.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase
{
	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
	}
}

namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl) { }
	}
}

namespace Firebase.Extensions
{
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
		{
			return task.ContinueWith(continuation, EngineHost.scheduler);
		}
	}
}

namespace Firebase.Auth
{
	public class FirebaseUser
	{
		public string UserId { get; internal set; }
		public string DisplayName { get; internal set; }
	}

	public class FirebaseAuth
	{
		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public FirebaseUser CurrentUser { get; internal set; }

		public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
		{
			// The password is ignored and any e-mail signs in here, while Firebase fails the task
			// for a wrong password or an unknown account.
			var hash = SHA1.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()));
			CurrentUser = new FirebaseUser { UserId = Convert.ToHexString(hash).Substring(0, 28), DisplayName = email.Split('@')[0] };
			return Task.FromResult(CurrentUser);
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public string From { get; internal set; }
	}

	public class TokenReceivedEventArgs : EventArgs { }

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; internal set; }
	}

	public static class FirebaseMessaging
	{
		/// <summary>
		/// These events are never raised in this stub, while Firebase raises them when a token or
		/// message arrives.
		/// </summary>
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}

namespace Firebase.Database
{
	public class DataSnapshot
	{
		private readonly JToken value;

		internal DataSnapshot(JToken value) { this.value = value; }

		public string GetRawJsonValue() { return value?.ToString(Newtonsoft.Json.Formatting.None); }
	}

	public class DatabaseReference
	{
		private readonly string[] path;

		internal DatabaseReference(string[] path) { this.path = path; }

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(path.Concat(pathString.Split('/')).ToArray());
		}

		public Task<DataSnapshot> GetValueAsync()
		{
			JToken node = FirebaseDatabase.Read();
			foreach (var key in path)
				node = node?[key];
			return Task.FromResult(new DataSnapshot(node));
		}

		public Task SetRawJsonValueAsync(string jsonValue)
		{
			var root = FirebaseDatabase.Read();
			var node = root;
			foreach (var key in path.Take(path.Length - 1))
				node = (JObject)(node[key] is JObject child ? child : node[key] = new JObject());
			// Keys are stored as given in this stub, while Firebase rejects keys that contain .,
			// #, $, [ or ].
			node[path.Last()] = JToken.Parse(jsonValue);
			Directory.CreateDirectory(Path.GetDirectoryName(FirebaseDatabase.FilePath));
			File.WriteAllText(FirebaseDatabase.FilePath, root.ToString());
			return Task.CompletedTask;
		}
	}

	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

		internal static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("FIREBASE_DATABASE_FILE") ?? Path.Combine(Application.persistentDataPath, "database.json"); }
		}

		internal static JObject Read()
		{
			return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
		}

		public DatabaseReference GetReference(string path) { return new DatabaseReference(path.Split('/')); }
	}
}
