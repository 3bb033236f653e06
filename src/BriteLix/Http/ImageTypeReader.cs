/*
 * Detects an image's content type in two steps. First it compares the stream's first four bytes
 * against a table of leading-byte patterns; failing that, it parses the stream as XML and checks
 * for an svg root element. The stream is rewound to position zero after the header read and again
 * after the XML attempt, so it has to be seekable. Input shorter than four bytes, or matching
 * neither test, yields the generic ContentTypes.UnknownImage.
 */
using System;
using System.IO;
using System.Xml;
using BriteLix.Tools;
using NLog;

namespace BriteLix.Http
{
	public static class ImageTypeReader
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Each entry pairs a byte pattern of two to four bytes with a content type; entries are
		/// tried in table order and the first match wins.
		/// </summary>
		private static readonly Tuple<byte[], string>[] _arrMasks = new Tuple<byte[], string>[]
		{
			new Tuple<byte[], string>(new byte[]{0x42, 0x4D}, ContentTypes.Bmp),
			new Tuple<byte[], string>(new byte[]{0x47, 0x49, 0x46}, ContentTypes.Gif),
			new Tuple<byte[], string>(new byte[]{0x49, 0x49, 0x2A}, ContentTypes.Tiff), // little-endian TIFF formats
			new Tuple<byte[], string>(new byte[]{0x4D, 0x4D, 0x2A}, ContentTypes.Tiff), // big-endian TIFF formats
			new Tuple<byte[], string>(new byte[]{0x89, 0x50, 0x4E, 0x47}, ContentTypes.Png),
			new Tuple<byte[], string>(new byte[]{0xFF, 0xD8, 0xFF, 0xE0}, ContentTypes.Jpeg),
			new Tuple<byte[], string>(new byte[]{0xFF, 0xD8, 0xFF, 0xE1}, ContentTypes.Jpeg),
		};
		private const string _svgRootNode = "svg";

		public static string ReadImageType(Stream stream)
		{
			var buffer = new byte[4];
			// A single Read may return fewer than four bytes; any short read skips both tests and
			// goes straight to the size warning below.
			var nRead = stream.Read(buffer, 0, buffer.Length);
			stream.Seek(0, SeekOrigin.Begin);

			if (nRead == buffer.Length)
			{
				// Test raw images:
				for (int i = 0; i < _arrMasks.Length; i++)
				{
					var mask = _arrMasks[i].Item1;
					// Only mask.Length bytes are compared, so a shorter pattern matches whatever
					// follows it; a zero result counts as a match.
					if (WinApi.memcmp(mask, buffer, mask.Length) == 0)
					{
						var result = _arrMasks[i].Item2;
						_logger.Trace("detected image type {0}", result);
						return result;
					}
				}

				// Any exception thrown while parsing is swallowed, and the input falls through to
				// the unknown-type warning.
				try
				{
					// Test SVG
					var xmlDoc = new XmlDocument { XmlResolver = null };
					var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
					// DTDs are ignored and no resolver is set, so nothing external is fetched
					// during parsing. CloseInput defaults to false, so disposing the reader leaves
					// the stream open.
					using (var reader = XmlReader.Create(stream, settings))
						xmlDoc.Load(reader);
					// Name includes any prefix and the comparison is case-sensitive, so a root
					// named "svg:svg" or "SVG" is not recognised.
					if (xmlDoc.DocumentElement.Name == _svgRootNode)
					{
						var result = ContentTypes.Svg;
						_logger.Trace("detected image type {0}", result);
						return result;
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					// Rewinds whether parsing succeeded, found another root or threw, because the
					// parser has consumed the stream.
					stream.Seek(0, SeekOrigin.Begin);
				}
				_logger.Warn("unknown image content type, first bytes are 0x{0:X}, 0x{1:X}, 0x{2:X}, 0x{3:X}", buffer[0], buffer[1], buffer[2], buffer[3]);
			}
			else
			{
				_logger.Warn("too small image to detect content type, given with {0} bytes", nRead);
			}

			// Unknown image type
			return ContentTypes.UnknownImage;
		}
	}
}
