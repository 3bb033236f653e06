/*
 * MIME type strings. UnknownImage is only "image", with no subtype, and is what ImageTypeReader
 * returns when detection fails. JsonUtf8 includes a charset parameter, so an exact comparison only
 * matches a value that carries the same parameter.
 */
namespace BriteLix.Http
{
	public static class ContentTypes
	{
		public const string JsonUtf8 = "application/json; charset=utf-8";
		public const string Binary = "application/octet-stream";
		public const string FormEncoded = "application/x-www-form-urlencoded";
		public const string Zip = "application/zip";
		public const string UnknownImage = "image";
		public const string Bmp = "image/bmp";
		public const string Gif = "image/gif";
		public const string Png = "image/png";
		public const string Tiff = "image/tiff";
		public const string Jpeg = "image/jpeg";
		public const string Svg = "image/svg+xml";
		public const string Html = "text/html";
		public const string Xml = "text/xml";
	}
}
