/*
 * HTTP header name constants for CORS, cookies, host and content disposition. HTTP treats header
 * names case-insensitively, so comparisons against incoming names should not depend on the casing
 * written here.
 */
namespace BriteLix.Http
{
	public static class Headers
	{
		public const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";
		public const string AccessControlRequestMethod = "Access-Control-Request-Method";
		public const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";
		public const string AccessControlAllowCredentials = "Access-Control-Allow-Credentials";
		public const string AccessControlAllowMethods = "Access-Control-Allow-Methods";
		public const string Origin = "Origin";
		public const string SetCookie = "Set-Cookie";
		public const string Cookie = "Cookie";
		public const string Host = "Host";
		public const string ContentDisposition = "Content-Disposition";
	}
}
