using System.Security.Principal;

namespace LibHTTP
{
    public static class ClassUser
    {
        public static bool IsAdministrator()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static string GetName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }
    }
}
