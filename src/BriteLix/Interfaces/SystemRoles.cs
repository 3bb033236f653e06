/*
 * String forms of the six roles. Each value equals the name of the matching Roles member, so
 * Roles.Editor.ToString() equals SystemRoles.Editor.
 */
using System;

namespace BriteLix.Interfaces
{
    public static class SystemRoles
    {
        public const String ProductAdministrator = "ProductAdministrator";
        public const String GPOCreator           = "GPOCreator";
        public const String Editor               = "Editor";
        public const String Approver             = "Approver";
        public const String Auditor              = "Auditor";
        public const String BreakGlass           = "BreakGlass";
    }
}
