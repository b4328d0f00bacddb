using UnityEngine;

namespace Hive
{
	/// <summary>
	/// Base of the services' components that the foundation creates.
	/// </summary>
	public abstract class MonoBehaviourWrapper : MonoBehaviour
	{
	}
}
