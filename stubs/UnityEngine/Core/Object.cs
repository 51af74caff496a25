// Stand-in for Unity's UnityEngine.Object: names, false-null after Destroy, Instantiate as a deep copy of the
// hierarchy (references inside the copy point into the copy), deferred Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        readonly int m_InstanceID = ++s_NextId;
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public int GetInstanceID() => m_InstanceID;
        public override int GetHashCode() => m_InstanceID;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Clone(original, null, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            // A non-scene object comes back as a shallow member-wise copy with a new instance ID,
            // its old name and shared references to any lists or objects it holds. Unity instead
            // copies its serialized data and appends "(Clone)" to the name.
            if (source == null) return original.MemberwiseCloneObject();
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CopyHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (position.HasValue) { t.localPosition = position.Value; t.localRotation = rotation.Value; }
            else { t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; }
            if (parent != null)
            {
                if (position.HasValue) t.SetParentSilently(parent, true);
                else t.SetParentSilently(parent, worldStays);
            }
            else copy.AssignScene();
            Lifecycle.Activate(copy);
            return map[original];
        }

        internal virtual Object MemberwiseCloneObject()
        {
            var o = (Object)MemberwiseClone();
            typeof(Object).GetField("m_InstanceID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(o, ++s_NextId);
            return o;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Lifecycle.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Lifecycle.Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Lifecycle.Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                // Only components are gathered here, so FindObjectsOfType<GameObject>() gives an
                // empty array in this stub. Unity's version returns the active GameObjects, and
                // FindObjectOfType above can still match a GameObject.
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }
}
