using System;

namespace SELRIZA.ApiClient
{
    /// <summary>
    /// Outcome of an API call: a success, or the exception it failed with.
    /// </summary>
    public class OperationResult
    {
        protected OperationResult()
        {
        }

        public OperationResult(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool IsSuccess => Exception == null;
    }
}
