/*
 * HTTP method names in upper case, plus All as the "*" wildcard.
 */
namespace BriteLix.Http
{
	public static class Methods
	{
		public const string All = "*";
		public const string Get = "GET";
		public const string Post = "POST";
		public const string Put = "PUT";
		public const string Delete = "DELETE";
		public const string Options = "OPTIONS";
		public const string Patch = "PATCH";
	}
}
