namespace BriteLix.Tools
{
    /// <summary>
    /// SeServiceLogonRight is the zero member and therefore the default value.
    /// </summary>
    public enum ApplicablePrivileges
    {
        /// <summary>
        /// Special privilege that is required to log in as a service.
        /// </summary>
        SeServiceLogonRight = 0,
    }
}
