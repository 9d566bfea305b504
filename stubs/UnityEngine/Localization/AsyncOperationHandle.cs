// Stand-in for the resource manager's AsyncOperationHandle<T>: an operation that is already done.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        internal AsyncOperationHandle(TObject result) { Result = result; }

        public bool IsDone { get { return true; } }
        public TObject Result { get; }
    }
}
