/*
 * WPF user control base that merges the shared style and image resource dictionaries into its own
 * resources when constructed, so XAML in derived controls can reference their keys.
 */
using System;
using System.Windows.Controls;

namespace SELRIZA.InstallerUI
{
    public class InstallationStep : UserControl
    {
        /// <summary>
        /// Added in array order; on a key clash, the later dictionary's entry wins lookups.
        /// </summary>
        private string[] ResourcePaths = new[] {
            "/SELRIZA.InstallerUI;component/Resources/BaseStyles.xaml",
            "/SELRIZA.InstallerUI;component/Resources/Images.xaml",
        };

        public InstallationStep()
        {
            foreach (var resourcePath in ResourcePaths)
            {
                var stylesDictionary = new System.Windows.ResourceDictionary();
                stylesDictionary.Source =
                    new System.Uri(resourcePath, System.UriKind.RelativeOrAbsolute);
                this.Resources.MergedDictionaries.Add(stylesDictionary);
            }
        }
    }
}
