/*
 * XAML markup extension that turns a string name into a one-way binding on the shared
 * TranslationSource. The binding is indexed by a resource manager's base name plus that string
 * name. The manager comes from the attached Translation.ResourceManager property, searched on the
 * target, then the XAML root, then the templated parent. Each manager found is registered with
 * TranslationSource.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xaml;

namespace SELRIZA.Utils
{
    public class LocExtension : MarkupExtension
    {
        public string StringName { get; }

        public LocExtension(string stringName)
        {
            this.StringName = stringName;
        }

        private ResourceManager GetResourceManager(object control)
        {
            if (control is DependencyObject dependencyObject)
            {
                // ReadLocalValue sees only a value set directly on this object, not inherited or
                // styled ones. A null or non-DependencyObject control gives null.
                object value = dependencyObject.ReadLocalValue(Translation.ResourceManagerProperty);
                if (value != DependencyProperty.UnsetValue && value is ResourceManager rm)
                {
                    // Add resource manager
                    TranslationSource.Instance.AddResourceManager(rm);
                    // Return resource manager
                    return rm;
                }
            }
            return null;
        }

        /// <summary>
        /// Example: base name "App.Strings" and StringName "Title" give the path
        /// "[App.Strings.Title]". If no manager is found, the path becomes "[.Title]", and the
        /// fallback shows "Title".
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Get target object
            object targetObject = (serviceProvider as IProvideValueTarget)?.TargetObject;
            // Inside a template the target is a SharedDp: the extension itself is returned, so it is
            // provided again for each element the template builds.
            if (targetObject.GetType().Name == "SharedDp") return this;

            // Get resource manager
            string baseName = this.GetResourceManager(targetObject)?.BaseName ?? string.Empty;
            // The root is searched only when the target carries no manager of its own.
            if (string.IsNullOrEmpty(baseName))
            {
                object root = (serviceProvider as IRootObjectProvider)?.RootObject;
                baseName = this.GetResourceManager(root)?.BaseName ?? string.Empty;
            }
            // Outside a template TemplatedParent is null, so this last lookup yields an empty
            // name.
            if (string.IsNullOrEmpty(baseName) && targetObject is FrameworkElement frameworkElement)
            {
                baseName = this.GetResourceManager(frameworkElement.TemplatedParent)?.BaseName ?? string.Empty;
            }

            // Return binding
            return new Binding()
            {
                Mode = BindingMode.OneWay,
                Path = new PropertyPath("[" + baseName + "." + this.StringName + "]"),
                Source = TranslationSource.Instance,
                FallbackValue = this.StringName
            }.ProvideValue(serviceProvider);
        }
    }

    public class Translation : DependencyObject
    {
        /// <summary>
        /// Attached, so XAML can set it on any element; LocExtension reads it back with
        /// ReadLocalValue.
        /// </summary>
        public static readonly DependencyProperty ResourceManagerProperty = DependencyProperty.RegisterAttached("ResourceManager", typeof(ResourceManager), typeof(Translation));
        public static ResourceManager GetResourceManager(DependencyObject dependencyObject) { return (ResourceManager)dependencyObject.GetValue(ResourceManagerProperty); }
        public static void SetResourceManager(DependencyObject dependencyObject, ResourceManager value) { dependencyObject.SetValue(ResourceManagerProperty, value); }
    }
}
