// Stand-in for System.DirectoryServices.AccountManagement, which Mono lacks. No directory service is
// reachable here, so the current user cannot be looked up, as on a machine outside a domain.
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal
    {
        public static UserPrincipal Current => throw new InvalidOperationException("No directory service is reachable.");
        public string UserPrincipalName { get; }
        public string Name { get; }
    }
}
