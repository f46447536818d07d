// Stand-in for the directory (sign-in) service of System.DirectoryServices.AccountManagement,
// which Mono does not ship. There is no directory here: the current principal has no DisplayName,
// so callers fall back to the account name as they would on a machine outside a domain.
namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal
    {
        public static UserPrincipal Current { get; } = new UserPrincipal();

        public string DisplayName { get; }
    }
}
