using UnityEngine;

namespace Hive
{
	/// <summary>
	/// Base of the foundation component; it creates the foundation and the services' components.
	/// </summary>
	public abstract class FoundationBase : MonoBehaviour
	{
		private static string FOUNDATION_NAME = "HiveFoundation";
		private static FoundationBase _instance;

		public abstract LogLevel LogLevel { get; set; }

		public virtual string InternalStoragePath
		{
			get { return null; }
		}

		public virtual string ExternalStoragePath
		{
			get { return null; }
		}

		/// <summary>
		/// Creates the foundation's game object on first use; later calls return the same component.
		/// </summary>
		public static T GetFoundationInstance<T>() where T : FoundationBase
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject(FOUNDATION_NAME);
				DontDestroyOnLoad(gameObject);
				_instance = gameObject.AddComponent<T>();
			}

			return (T)_instance;
		}

		/// <summary>
		/// Creates a service's game object with its component, kept across scenes.
		/// </summary>
		public static T GetExtensionComponentInstance<T>(string name) where T : MonoBehaviour
		{
			GameObject gameObject = new GameObject(name);
			DontDestroyOnLoad(gameObject);
			return gameObject.AddComponent<T>();
		}
	}
}
