// Stand-in for Unity's UnityEngine.ISerializationCallbackReceiver: JsonUtility calls these around
// writing and reading an object.

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
