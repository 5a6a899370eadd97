/*
 * Tests HEICFile as the app uses it. Folders are walked and files are kept by their content.
 * Thumbnails are made. ConvertFiles runs to JPEG and PNG, and one run fails. Each test copies the
 * sample photo into its own temporary folder, and Dispose deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ImageMagick;
using pelbeTo;
using Xunit;

public class HEICFileTests : IDisposable
{
	// data/photo.heic: 16 × 12, made by heif-enc from a JPEG whose EXIF names the camera "TestCam".
	static readonly string Photo = Path.Combine(AppContext.BaseDirectory, "data", "photo.heic");
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets a fresh folder.
	/// </summary>
	readonly string _folder = Directory.CreateTempSubdirectory("heic-tests-").FullName;

	public void Dispose() => Directory.Delete(_folder, true);

	/// <summary>
	/// The name may include a subfolder, which is created. File.Copy throws if the name is already
	/// used.
	/// </summary>
	string Input(string name)
	{
		var path = Path.Combine(_folder, "in", name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.Copy(Photo, path);
		return path;
	}

	// Walks a folder the way MainWindow.AddFiles does.
	static (List<HEICFile> files, int refused) Add(string folder)
	{
		var files = new List<HEICFile>();
		int refused = 0;
		foreach (var path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
		{
			try { files.Add(new HEICFile(path)); }
			catch { refused++; }
		}
		foreach (var file in files)
			file.ExtractThumbnail();
		return (files, refused);
	}

	/// <summary>
	/// OffContext becomes true if any callback ran outside Context.Post.
	/// </summary>
	class Outcome
	{
		public List<double> Progress = new List<double>();
		public List<string> Errors = new List<string>();
		public List<bool> Completions = new List<bool>();
		public bool OffContext;
	}

	// Runs ConvertFiles under a SynchronizationContext, as MainWindow's dispatcher gives one, and
	// records whether every callback came through it.
	class Context : SynchronizationContext
	{
		/// <summary>
		/// The flag is per thread. It is true only while Post runs an action on this thread, which
		/// here is the worker thread.
		/// </summary>
		[ThreadStatic] public static bool Inside;
		public override void Post(SendOrPostCallback d, object state)
		{
			Inside = true;
			try { d(state); }
			finally { Inside = false; }
		}
	}

	static Outcome Convert(List<HEICFile> files, string output, HEIC.Converter.OutputFormat format, uint quality, bool keepEXIF)
	{
		var outcome = new Outcome();
		var done = new TaskCompletionSource<bool>();
		var previous = SynchronizationContext.Current;
		// ConvertFiles captures the current context at once. Restoring the previous one straight
		// away leaves the test thread unchanged while it waits.
		SynchronizationContext.SetSynchronizationContext(new Context());
		try
		{
			HEICFile.ConvertFiles(files, output, format, quality, keepEXIF,
				(progress, message) => { outcome.OffContext |= !Context.Inside; outcome.Progress.Add(progress); },
				(error) => { outcome.OffContext |= !Context.Inside; outcome.Errors.Add(error); },
				(success) => { outcome.OffContext |= !Context.Inside; outcome.Completions.Add(success); done.TrySetResult(success); });
		}
		finally
		{
			SynchronizationContext.SetSynchronizationContext(previous);
		}
		// Fails the test if neither completion(true) nor completion(false) arrives within 60
		// seconds.
		Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "no completion");
		Thread.Sleep(200); // a completion(true) after completion(false) would show here
		return outcome;
	}

	[Fact]
	public void AddingKeepsHEICFilesByContentAndRefusesTheRest()
	{
		Input("IMG_1.heic");
		Input(Path.Combine("sub", "IMG_2.HEIC"));
		File.WriteAllText(Path.Combine(_folder, "in", "notes.txt"), "not a photo");
		File.WriteAllText(Path.Combine(_folder, "in", "fake.heic"), "not a photo either");
		// Three files are refused by content: notes.txt, fake.heic despite its extension, and this
		// real JPEG.
		using (var jpeg = new MagickImage(Photo))
			jpeg.Write(Path.Combine(_folder, "in", "IMG_3.jpg"));

		var (files, refused) = Add(Path.Combine(_folder, "in"));

		// IMG_2.HEIC comes from a subfolder, which shows that the walk is recursive and that an
		// uppercase extension is accepted.
		Assert.Equal(new[] { "IMG_1.heic", "IMG_2.HEIC" }, files.Select(f => f.ToString()).OrderBy(n => n));
		Assert.Equal(3, refused);
		Assert.All(files, f => Assert.NotNull(f.Thumbnail));
	}

	[Fact]
	public void ConvertingWritesEveryFileInTheChosenFormatQualityAndEXIF()
	{
		Input("IMG_1.heic");
		Input(Path.Combine("sub", "IMG_2.heic"));
		var (files, _) = Add(Path.Combine(_folder, "in"));
		var jpeg = Directory.CreateDirectory(Path.Combine(_folder, "jpeg")).FullName;
		var png = Directory.CreateDirectory(Path.Combine(_folder, "png")).FullName;

		// The output name is the source name without its extension plus .jpg or .png, so
		// IMG_1.heic becomes IMG_1.jpg.
		var toJPEG = Convert(files, jpeg, HEIC.Converter.OutputFormat.JPEG, 60, true);
		var toPNG = Convert(files, png, HEIC.Converter.OutputFormat.PNG, 60, false);

		foreach (var outcome in new[] { toJPEG, toPNG })
		{
			Assert.Empty(outcome.Errors);
			Assert.Equal(new[] { true }, outcome.Completions);
			Assert.False(outcome.OffContext);
			// With two files, progress reports 0 and 50 before each file, and then 100 at the end.
			Assert.All(outcome.Progress, p => Assert.InRange(p, 0, 100));
		}
		foreach (var name in new[] { "IMG_1.jpg", "IMG_2.jpg" })
		{
			using var image = new MagickImage(Path.Combine(jpeg, name));
			Assert.Equal(MagickFormat.Jpeg, image.Format);
			Assert.Equal((16u, 12u), (image.Width, image.Height));
			Assert.Equal(60u, image.Quality);
			// With keepEXIF set to true, the camera make from the source EXIF survives. The PNG
			// run uses false and has no EXIF profile.
			Assert.Equal("TestCam", image.GetExifProfile()?.GetValue(ExifTag.Make)?.Value);
		}
		foreach (var name in new[] { "IMG_1.png", "IMG_2.png" })
		{
			using var image = new MagickImage(Path.Combine(png, name));
			Assert.Equal(MagickFormat.Png, image.Format);
			Assert.Equal((16u, 12u), (image.Width, image.Height));
			Assert.Null(image.GetExifProfile());
		}
	}

	[Fact]
	public void ConvertingASourceThatIsGoneReportsTheReasonAndFails()
	{
		// The file passes the HEIC check when it is built and is deleted afterwards. Loading it
		// inside the loop then throws, which leads to error(message) and then completion(false).
		var path = Input("IMG_1.heic");
		var files = new List<HEICFile> { new HEICFile(path) };
		File.Delete(path);

		var outcome = Convert(files, _folder, HEIC.Converter.OutputFormat.JPEG, 90, true);

		Assert.NotEmpty(Assert.Single(outcome.Errors));
		Assert.Equal(new[] { false }, outcome.Completions);
		Assert.False(outcome.OffContext);
	}
}
