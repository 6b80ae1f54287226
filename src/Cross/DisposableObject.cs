using System;

namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// The base of the classes that hold resources: Dispose releases the managed resources,
    /// then the unmanaged ones, once.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public abstract class DisposableObject : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            ReleaseManagedResources();
            ReleaseUnmanagedResources();
            GC.SuppressFinalize(this);
        }

        protected virtual void ReleaseManagedResources()
        {
        }

        protected virtual void ReleaseUnmanagedResources()
        {
        }
    }
}
