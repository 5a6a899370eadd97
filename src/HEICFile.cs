using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace pelbeTo
{
	/// <summary>
	/// A HEIC photo in the file list. It holds no WPF type, so the tests can compile it.
	/// </summary>
	public class HEICFile
	{
		#region Properties

		public string Path { get; private set; }
		public string Name { get => System.IO.Path.GetFileName(Path); }
		/// <summary>
		/// PNG data of the thumbnail, or null until ExtractThumbnail has made it.
		/// </summary>
		public byte[] Thumbnail { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Throws for a file that is not a HEIC/HEIF image.
		/// </summary>
		public HEICFile(string path)
		{
			if (!HEIC.Converter.IsHEIC(path))
				throw new InvalidDataException(System.IO.Path.GetFileName(path) + " is not a HEIC file.");
			Path = path;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Makes the thumbnail. It never throws: a file that can't be decoded keeps no thumbnail.
		/// </summary>
		public void ExtractThumbnail()
		{
			try { Thumbnail = HEIC.Converter.Thumbnail(Path, 128); }
			catch { Thumbnail = null; }
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Converts the files off the calling thread and calls back on the SynchronizationContext
		/// that was current at the call (directly, where there was none). It stops at the first
		/// failure with error(reason), then completion(false); completion(true) follows when every
		/// file is written.
		/// </summary>
		public static void ConvertFiles(List<HEICFile> files, string outputDirectory, HEIC.Converter.OutputFormat format, uint quality, bool keepEXIF, Action<double, string> progress, Action<string> error, Action<bool> completion)
		{
			var context = SynchronizationContext.Current;
			Action<Action> post = (action) =>
			{
				if (context == null)
					action();
				else
					context.Post((state) => action(), null);
			};
			string extension = format == HEIC.Converter.OutputFormat.PNG ? ".png" : ".jpg";
			Task.Run(() =>
			{
				try
				{
					for (int i = 0; i < files.Count; i++)
					{
						var file = files[i];
						double percent = 100.0 * i / files.Count;
						string message = "Converting " + file.Name + " (" + (i + 1) + " of " + files.Count + ")...";
						post(() => progress(percent, message));
						string outputPath = System.IO.Path.Combine(outputDirectory, System.IO.Path.GetFileNameWithoutExtension(file.Path) + extension);
						HEIC.Converter.Convert(file.Path, outputPath, format, quality, keepEXIF);
					}
				}
				catch (Exception e)
				{
					post(() =>
					{
						error(e.Message);
						completion(false);
					});
					return;
				}
				post(() =>
				{
					progress(100, files.Count + " files converted.");
					completion(true);
				});
			});
		}

		#endregion
	}
}
