namespace BriteLix.Interfaces
{
	/// <summary>
	/// The GPO permissions that apply to each kind of object, as GPMC grants them.
	/// </summary>
	public static class StandartPermissions
	{
		/// <summary>
		/// The arrays are static readonly, but only the reference is fixed. Any caller can change
		/// their elements, so treat them as read-only.
		/// </summary>
		public static readonly GPOPermissions[] GPO = new GPOPermissions[]
		{
			GPOPermissions.permGPOApply,
			GPOPermissions.permGPORead,
			GPOPermissions.permGPOEdit,
			GPOPermissions.permGPOEditSecurityAndDelete,
		};

		/// <summary>
		/// Sites get only the link permission.
		/// </summary>
		public static readonly GPOPermissions[] Site = new GPOPermissions[]
		{
			GPOPermissions.permSOMLink,
		};

		public static readonly GPOPermissions[] OU = new GPOPermissions[]
		{
			GPOPermissions.permSOMLink,
			GPOPermissions.permSOMLogging,
			GPOPermissions.permSOMPlanning,
		};

		public static readonly GPOPermissions[] Domain = new GPOPermissions[]
		{
			GPOPermissions.permSOMLink,
			GPOPermissions.permSOMLogging,
			GPOPermissions.permSOMPlanning,
			GPOPermissions.permSOMGPOCreate,
			GPOPermissions.permSOMWMICreate,
			GPOPermissions.permSOMWMIFullControl,
			GPOPermissions.permSOMStarterGPOCreate,
		};

		/// <summary>
		/// One shared empty array is used for objects with no standard permissions.
		/// </summary>
		public static readonly GPOPermissions[] EmptyPermissions = new GPOPermissions[0];
	}
}
