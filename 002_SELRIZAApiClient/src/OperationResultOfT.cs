using System;

namespace SELRIZA.ApiClient
{
    /// <summary>
    /// Outcome of an API call that answers with a model: Result on success.
    /// </summary>
    public class OperationResult<T> : OperationResult
    {
        public OperationResult(T result)
        {
            Result = result;
        }

        public OperationResult(Exception exception) : base(exception)
        {
        }

        public T Result { get; }
    }
}
