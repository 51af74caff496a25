// Stand-in for Unity's UnityEngine.Android.Permission. The host is a desktop, not Android: there is no
// runtime permission system, so every permission counts as granted and a request changes nothing.
using System;

namespace UnityEngine.Android
{
    public struct Permission
    {
        public static bool HasUserAuthorizedPermission(string permission)
        {
            if (permission == null) throw new ArgumentNullException(nameof(permission));
            return true;
        }

        public static void RequestUserPermission(string permission)
        {
            if (permission == null) throw new ArgumentNullException(nameof(permission));
        }
    }
}
