/*
 * Exception raised when the OAuth callback carries an error value; its message is that value.
 */
using System;

namespace SELRIZA.Utils.OAuth2.Common
{
    public class NetException : Exception
    {
        public NetException(string message) : base(message)
        {
        }
    }
}
