/*
 * Value type for a link to a container target, compared case-insensitively on both names and
 * exactly on the Enabled and Enforced flags.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class ContainerLinkDescription
	{
		[DataMember]
		public string TargetDistinguishedName { get; set; }
		[DataMember]
		public string TargetCanonicalName { get; set; }

		[DataMember]
		public bool Enabled { get; set; }

		[DataMember]
		public bool Enforced { get; set; }

		public override bool Equals(object obj)
		{
			// string.Compare with ignoreCase set to true uses the current culture; any other type
			// falls back to reference equality.
			if (obj is ContainerLinkDescription cast)
				return string.Compare(TargetDistinguishedName, cast.TargetDistinguishedName, true) == 0 &&
					   string.Compare(TargetCanonicalName, cast.TargetCanonicalName, true) == 0 &&
					   Enabled == cast.Enabled &&
					   Enforced == cast.Enforced;
			else
				return base.Equals(obj);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "XOR-powered hash generation.")]
		public override int GetHashCode()
		{
			// Names are lower-cased so that values Equals treats as equal also hash alike; both
			// names must be non-null when this runs.
			return TargetDistinguishedName.ToLower().GetHashCode() ^
				   TargetCanonicalName.ToLower().GetHashCode() ^
				   Enabled.GetHashCode() ^
				   Enforced.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2} {3}", TargetDistinguishedName, TargetCanonicalName, Enabled, Enforced);
		}

		public static bool operator == (ContainerLinkDescription d1, ContainerLinkDescription d2)
		{
			// A null left side equals only a null right side; otherwise Equals decides, and a null
			// right side compares unequal.
			return (object)d1 != null && d1.Equals(d2) ||
				   (object)d1 == null && (object)d2 == null;
		}

		public static bool operator != (ContainerLinkDescription d1, ContainerLinkDescription d2)
		{
			return ! (d1 == d2);
		}
	}
}
