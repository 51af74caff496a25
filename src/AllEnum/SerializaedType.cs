/*
 * Serialization formats: Binary, which is zero and the default, or Json.
 */
using UnityEngine.Events;

namespace AllEnum
{
	public enum SerializaedType
	{
		Binary,
		Json
	}
}
