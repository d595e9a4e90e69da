/*
 * Exception raised when a callback response fails a consistency check, such as a state mismatch.
 */
using System;

namespace SELRIZA.Utils.OAuth2.Common
{
    public class ResponseException : Exception
    {
        public ResponseException(string message) : base(message)
        {
        }
    }
}
