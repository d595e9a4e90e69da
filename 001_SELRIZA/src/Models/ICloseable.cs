using System;

namespace SELRIZA.Models
{
    /// <summary>
    /// A view model that asks its window to close.
    /// </summary>
    public interface ICloseable
    {
        event EventHandler CloseRequest;
    }
}
