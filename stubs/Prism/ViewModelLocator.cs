// Stand-in for Prism's ViewModelLocator (Prism is not served by any registry here): the
// AutoWireViewModel attached property sets a view's DataContext to a new instance of its view
// model, found by Prism's naming rule: SELRIZA.Views.X -> SELRIZA.ViewModels.XViewModel.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, AutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && d is FrameworkElement view)
            {
                var viewType = view.GetType();
                var viewModelName = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
                view.DataContext = Activator.CreateInstance(viewType.Assembly.GetType(viewModelName, true));
            }
        }
    }
}
