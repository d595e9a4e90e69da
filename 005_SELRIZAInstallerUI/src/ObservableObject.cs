/*
 * Base for bindable objects. RaisePropertyChanged forwards to the overridable OnPropertyChanged,
 * which raises PropertyChanged with the given name. VerifyPropertyName is a debug-only name check.
 */
using System;
using System.ComponentModel; // INotifyPropertyChanged

namespace SELRIZA.InstallerUI
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public virtual void VerifyPropertyName(string propertyName)
        {
            // Calls are compiled in only for DEBUG builds. An unknown name throws only if
            // ThrowOnInvalidPropertyName is true, and its private setter is never called here.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                var msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        public virtual void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local first stops a handler removed between the null check and the call
            // from causing a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
