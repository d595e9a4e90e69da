/*
 * Event arguments carrying an API call's OperationResult; SubscriptionsPopupViewModel sends a
 * failed one with CloseRequest.
 */
using System;
using SELRIZA.ApiClient;

namespace SELRIZA.Models
{
    public class OperationResultEventArgs : EventArgs
    {
        public OperationResultEventArgs(OperationResult result)
        {
            Result = result;
        }

        public OperationResult Result { get; }
    }
}
