/*
 * Adds a native handle to the disposable base. The constructors default it to IntPtr.Zero with
 * disposal enabled, and disposing clears the handle before the base marks the object disposed.
 */
using System;

namespace OpenCVForUnity
{
    public abstract class DisposableOpenCVObject : DisposableObject
    {
        /// <summary>
        /// Set by the constructors and reset to zero when the object is disposed.
        /// </summary>
        internal IntPtr nativeObj;

        protected DisposableOpenCVObject() : this(true)
        {
        }

        protected DisposableOpenCVObject(IntPtr ptr) : this(ptr, true)
        {
        }

        protected DisposableOpenCVObject(bool isEnabledDispose) : this(IntPtr.Zero, isEnabledDispose)
        {
        }

        protected DisposableOpenCVObject(IntPtr ptr, bool isEnabledDispose) : base(isEnabledDispose)
        {
            nativeObj = ptr;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                nativeObj = IntPtr.Zero;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
