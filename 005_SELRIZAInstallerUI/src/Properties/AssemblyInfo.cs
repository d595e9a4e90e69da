using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SELRIZA.InstallerUI;

// WiX Burn creates the bootstrapper application named here.
[assembly: BootstrapperApplication(typeof(SELRIZAInstallerUI))]
