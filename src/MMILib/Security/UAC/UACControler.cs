/*
 * Reports whether the current Windows user is in the built-in Administrators role. It wraps the
 * current identity in a WindowsPrincipal and tests IsInRole.
 */
namespace MMILib.Security.UAC
{
    public class UACControler
    {
        public static bool IsAdministrator()
        {
            System.Security.Principal.WindowsIdentity i
                = System.Security.Principal.WindowsIdentity.GetCurrent();
            System.Security.Principal.WindowsPrincipal p
                = new System.Security.Principal.WindowsPrincipal(i);

            return p.IsInRole(
                System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }
}
