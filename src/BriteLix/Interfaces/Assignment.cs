/*
 * Describes one assignment of an entity to a group, or to all users or all devices, with an
 * optional filter. Equality is by value over the four serialized properties, and MakeID derives a
 * per-assignment key from an entity ID.
 */
using System;
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	public enum AssignmentType
	{
		Inclusion = 0,
		Exclusion,
		AllUsers,
		AllDevices,
	}

	public enum FilteringType
	{
		None = 0,
		Include,
		Exclude
	}

	[DataContract]
	public class Assignment
	{
		[DataMember]
		public AssignmentType AssignmentType { get; set; }

		[DataMember]
		public string AzureADGroupID { get; set; }

		[DataMember]
		public FilteringType FilteringType { get; set; }

		[DataMember]
		public string FilterID { get; set; }

		public override string ToString()
		{
			return $"Assignment {AssignmentType} ({AzureADGroupID}) {FilteringType} {FilterID}";
		}

		/// <summary>
		/// Make ID from the entity ID adding group ID or
		/// one of two virtual group IDs for ‘All devices’ and ‘All users’
		/// </summary>
		public string MakeID(string entityID, string separator = "_")
		{
			// Inclusion and Exclusion append the group ID, so entity "E1" with group "G7" gives
			// "E1_G7". The All cases ignore AzureADGroupID and append a fixed suffix, and any
			// other value throws.
			switch (AssignmentType)
			{
				case AssignmentType.Inclusion:
				case AssignmentType.Exclusion:

					return $"{entityID}{separator}{AzureADGroupID}";


				case AssignmentType.AllDevices:
					return $"{entityID}{separator}adadadad-808e-44e2-905a-0b7873a8a531";

				case AssignmentType.AllUsers:
					return $"{entityID}{separator}acacacac-9df4-4c7d-9d50-4ef0226f57a9";

				default:
					throw new NotImplementedException();
			}
		}

		public override bool Equals(object obj)
		{
			// Anything that is not an Assignment, including null, falls back to reference equality
			// and so compares unequal. Strings are compared ordinally and case-sensitively.
			if (!(obj is Assignment cast)) return base.Equals(obj);
			return AssignmentType == cast.AssignmentType &&
				AzureADGroupID == cast.AzureADGroupID &&
				FilteringType == cast.FilteringType &&
				FilterID == cast.FilterID;
		}

		public override int GetHashCode()
		{
			// Null strings contribute zero. The hash uses the same four fields as Equals, so equal
			// assignments hash alike.
			return AssignmentType.GetHashCode() ^
				(AzureADGroupID?.GetHashCode() ?? 0) ^
				FilteringType.GetHashCode() ^
				(FilterID?.GetHashCode() ?? 0) ^
				397;
		}

		public static bool operator == (Assignment lhs, Assignment rhs)
		{
			// The object casts avoid calling this operator recursively; two nulls count as equal.
			if ((object)lhs == null) return (object)rhs == null;
			return lhs.Equals(rhs);
		}

		public static bool operator != (Assignment lhs, Assignment rhs)
		{
			return !(lhs == rhs);
		}
	}
}
