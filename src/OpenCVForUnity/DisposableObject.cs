/*
 * Base for disposable wrappers. The public Dispose and the finalizer both go through the virtual
 * Dispose(bool), which sets IsDisposed the first time and does nothing after. ThrowIfDisposed
 * turns later use into an ObjectDisposedException.
 */
namespace OpenCVForUnity
{
    public abstract class DisposableObject : System.IDisposable
    {
        public bool IsDisposed { get; protected set; }
        public bool IsEnabledDispose { get; set; }

        protected DisposableObject() : this(true)
        {
        }

        protected DisposableObject(bool isEnabledDispose)
        {
            IsEnabledDispose = isEnabledDispose;
            IsDisposed = false;
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose keeps the finalizer from running
            // Dispose(false) a second time.
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
            }
        }

        ~DisposableObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Throws an exception if the object is disposed.
        /// </summary>
        public void ThrowIfDisposed()
        {
            if (IsDisposed)
                throw new System.ObjectDisposedException(GetType().FullName);
        }
    }
}
