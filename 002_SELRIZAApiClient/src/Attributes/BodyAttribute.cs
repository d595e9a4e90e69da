using System;

namespace SELRIZA.ApiClient.Attributes
{
    /// <summary>
    /// Marks the request member that Client sends as the JSON body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BodyAttribute : Attribute
    {
    }
}
