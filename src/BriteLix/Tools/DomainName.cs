namespace BriteLix.Tools
{
    public class DomainName {
        /// <summary>
        /// Instances come only from the factory. The name is stored as given, with no checks, and
        /// null included.
        /// </summary>
        private DomainName(string fullyQualifiedDomainName) {
            FullyQualifiedDomainName = fullyQualifiedDomainName;
        }

        public string FullyQualifiedDomainName { get; }

        public static DomainName CreateFromFullyQualifiedDomainName(string fullyQualifiedDomainName) {
            return new DomainName(fullyQualifiedDomainName);
        }

        public override string ToString() {
            // Returning the bare name lets the object be used directly in formatted strings.
            return FullyQualifiedDomainName;
        }
    }
}
