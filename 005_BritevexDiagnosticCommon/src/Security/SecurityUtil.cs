/*
 * Declares only an empty parameterless constructor and no other members.
 */
using System.Security.AccessControl;
using System.Security.Principal;

namespace Britevex.Diagnostic.Common.Security
{
    public class SecurityUtil
    {
        public SecurityUtil()
        {
        }
    }
}
