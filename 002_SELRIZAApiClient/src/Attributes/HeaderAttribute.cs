using System;

namespace SELRIZA.ApiClient.Attributes
{
    /// <summary>
    /// Marks a request member that Client sends as an HTTP header named like the member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class HeaderAttribute : Attribute
    {
    }
}
