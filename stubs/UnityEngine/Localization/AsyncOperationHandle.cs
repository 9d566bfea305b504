// Stand-in for the resource manager's AsyncOperationHandle<T>: an operation that is already done.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        public bool IsDone { get { return true; } }
    }
}
