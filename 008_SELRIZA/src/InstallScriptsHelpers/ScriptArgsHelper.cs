/*
 * Reports whether any argument equals "/uninstall", matched exactly and case-sensitively, which
 * picks the uninstall path.
 */
namespace SELRIZA.InstallScriptsHelpers
{
    public static class ScriptArgsHelper
    {
        public static bool IsUninstall(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg == "/uninstall")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
