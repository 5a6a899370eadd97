// Stand-in for the HEIC converter library, which can't be had: only the members that HEICFile
// calls, with the decoding and encoding handed to the NuGet package Magick.NET-Q8-AnyCPU.
using ImageMagick;

namespace HEIC
{
	public static class Converter
	{
		public enum OutputFormat { JPEG = 0, PNG = 1 }

		/// <summary>
		/// True when the file's content is a HEIC/HEIF image, whatever its extension.
		/// </summary>
		public static bool IsHEIC(string path)
		{
			try
			{
				var format = new MagickImageInfo(path).Format;
				return format == MagickFormat.Heic || format == MagickFormat.Heif;
			}
			catch (MagickException)
			{
				return false;
			}
		}

		/// <summary>
		/// The image scaled to fit size × size, as PNG data.
		/// </summary>
		public static byte[] Thumbnail(string path, uint size)
		{
			using (var image = new MagickImage(path))
			{
				image.Thumbnail(size, size);
				return image.ToByteArray(MagickFormat.Png);
			}
		}

		/// <summary>
		/// Writes the image at inputPath to outputPath as JPEG (at quality) or PNG, with or without
		/// its EXIF metadata.
		/// </summary>
		public static void Convert(string inputPath, string outputPath, OutputFormat format, uint quality, bool keepEXIF)
		{
			using (var image = new MagickImage(inputPath))
			{
				if (!keepEXIF)
					image.RemoveProfile("exif");
				if (format == OutputFormat.JPEG)
					image.Quality = quality;
				image.Write(outputPath, format == OutputFormat.PNG ? MagickFormat.Png : MagickFormat.Jpeg);
			}
		}
	}
}
