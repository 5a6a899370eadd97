/*
 * Main window of a HEIC conversion tool. Paths arrive by drag and drop, by a file dialog or by a
 * folder dialog, and go to AddFiles. AddFiles builds HEICFile objects and their thumbnails on a
 * background task, then appends them to the bound Files collection on the UI thread. Convert
 * passes a snapshot of that collection to HEICFile.ConvertFiles and reports progress through
 * ConversionProgress and ConversionMessage. The format, quality and EXIF choices live in
 * dependency properties whose change callbacks write them to user settings. The update menu is
 * kept only when the updater is allowed to self-update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace pelbeTo
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Dependency Properties

		// Private Properties
		private static readonly DependencyProperty ConvertingProperty = DependencyProperty.Register("Converting", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));
		private static readonly DependencyProperty LoadingProperty = DependencyProperty.Register("Loading", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));
		/// <summary>
		/// The callback writes the new value to user settings and saves them. It runs only when the
		/// value actually changes, so setting the current value again does not save anything.
		/// </summary>
		private static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(int), typeof(MainWindow), new PropertyMetadata(0, (o, e) =>
		{
			Properties.Settings.Default.Format = (int)e.NewValue;
			Properties.Settings.Default.Save();
		}));
		private static readonly DependencyProperty KeepEXIFProperty = DependencyProperty.Register("KeepEXIF", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, (o, e) =>
		{
			Properties.Settings.Default.KeepEXIF = (bool)e.NewValue;
			Properties.Settings.Default.Save();
		}));
		private static readonly DependencyProperty QualityProperty = DependencyProperty.Register("Quality", typeof(int), typeof(MainWindow), new PropertyMetadata(0, (o, e) =>
		{
			Properties.Settings.Default.Quality = (int)e.NewValue;
			Properties.Settings.Default.Save();
		}));
		private static readonly DependencyProperty DraggingProperty = DependencyProperty.Register("Dragging", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));

		// Public Properties
		public static readonly DependencyProperty FilesProperty = DependencyProperty.Register("Files", typeof(System.Collections.ObjectModel.ObservableCollection<HEICFile>), typeof(MainWindow), new PropertyMetadata());
		/// <summary>
		/// Default view over Files, so bindings that sort or filter through it act on the same
		/// items that AddFiles appends.
		/// </summary>
		public static readonly DependencyProperty CollectionViewProperty = DependencyProperty.Register("CollectionView", typeof(System.ComponentModel.ICollectionView), typeof(MainWindow), new PropertyMetadata());
		public static readonly DependencyProperty ConversionProgressProperty = DependencyProperty.Register("ConversionProgress", typeof(double), typeof(MainWindow), new PropertyMetadata(0.0));
		public static readonly DependencyProperty ConversionMessageProperty = DependencyProperty.Register("ConversionMessage", typeof(string), typeof(MainWindow), new PropertyMetadata(""));
		public static readonly DependencyProperty AutomaticallyCheckForUpdatesProperty = DependencyProperty.Register("AutomaticallyCheckForUpdates", typeof(bool), typeof(MainWindow), new PropertyMetadata(false, (o, e) =>
		{
			Properties.Settings.Default.AutomaticallyCheckForUpdate = (bool)e.NewValue;
		}));
		/// <summary>
		/// Starts Visible. The Initialized handler may collapse it, and _OnActivated shows the
		/// upgrade window only while it is still Visible.
		/// </summary>
		public static readonly DependencyProperty BannerVisibilityProperty = DependencyProperty.Register("BannerVisibility", typeof(Visibility), typeof(MainWindow), new PropertyMetadata(Visibility.Visible));

		#endregion

		#region Properties

		// Private Properties
		private UpgradeWindow _upgradeWindow;

		// Public Properties
		public bool Converting { get => (bool)GetValue(ConvertingProperty); private set => SetValue(ConvertingProperty, value); }
		public bool Loading { get => (bool)GetValue(LoadingProperty); private set => SetValue(LoadingProperty, value); }
		public int Format { get => (int)GetValue(FormatProperty); private set => SetValue(FormatProperty, value); }
		public bool KeepEXIF { get => (bool)GetValue(KeepEXIFProperty); private set => SetValue(KeepEXIFProperty, value); }
		public int Quality { get => (int)GetValue(QualityProperty); private set => SetValue(QualityProperty, value); }
		public bool Dragging { get => (bool)GetValue(DraggingProperty); private set => SetValue(DraggingProperty, value); }
		public System.Collections.ObjectModel.ObservableCollection<HEICFile> Files { get => GetValue(FilesProperty) as System.Collections.ObjectModel.ObservableCollection<HEICFile>; set => SetValue(FilesProperty, value); }
		public System.ComponentModel.ICollectionView CollectionView { get => GetValue(CollectionViewProperty) as System.ComponentModel.ICollectionView; set => SetValue(CollectionViewProperty, value); }
		public double ConversionProgress { get => (double)GetValue(ConversionProgressProperty); set => SetValue(ConversionProgressProperty, value); }
		public string ConversionMessage { get => GetValue(ConversionMessageProperty) as string; set => SetValue(ConversionMessageProperty, value); }
		public bool AutomaticallyCheckForUpdates { get => (bool)GetValue(AutomaticallyCheckForUpdatesProperty); set => SetValue(AutomaticallyCheckForUpdatesProperty, value); }
		public Visibility BannerVisibility { get => (Visibility)GetValue(BannerVisibilityProperty); set => SetValue(BannerVisibilityProperty, value); }

		#endregion

		#region Constructors

		public MainWindow()
		{
			// Initialize Data
			Files = new System.Collections.ObjectModel.ObservableCollection<HEICFile>();
			// Must follow the Files assignment, because the default view is tied to that
			// particular collection instance.
			CollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(Files);

			// Register for Events
			Initialized += (o, e) =>
			{
				// The handler is registered before InitializeComponent, so it runs when loading
				// the XAML raises Initialized. Any exception while probing the assembly location
				// is swallowed and leaves the banner Visible.
				try
				{
					var assembly = System.Reflection.Assembly.GetExecutingAssembly();
					if (assembly != null)
					{
						var location = assembly.Location;
						// The promo banner is hidden only when cydaTra.exe sits in the same folder
						// as this assembly. An empty or missing location keeps the banner.
						if (location != null && location.Length > 0 && System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(location), "cydaTra.exe")))
							BannerVisibility = Visibility.Collapsed;
					}
				}
				catch
				{

				}
			};

			// prepare UI
			InitializeComponent();

			// Register for Local Events
			AllowDrop = true;
			// A drop can carry files and folders mixed together, and AddFiles sorts them out.
			// Dragging is cleared on every drop, even when the data held no file paths.
			Drop += (o, e) =>
			{
				string[] itemStrings = null;
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
					itemStrings = e.Data.GetData(DataFormats.FileDrop, true) as string[];
				if (itemStrings != null && itemStrings.Length > 0)
					AddFiles(new System.Collections.Generic.List<string>(itemStrings));
				Dragging = false;
			};
			DragEnter += (o, e) =>
			{
				// Dragging is only a state flag for bindings; the drop itself is handled by the
				// Drop handler.
				Dragging = true;
			};
			DragLeave += (o, e) =>
			{
				Dragging = false;
			};

			// Load Initial State
			Format = Properties.Settings.Default.Format;
			// Each assignment fires its change callback only if the stored value differs from the
			// registered default of 0 or false. For example, a stored Quality of 95 differs from
			// 0, so the callback saves 95 back to settings.
			Quality = Properties.Settings.Default.Quality;
			KeepEXIF = Properties.Settings.Default.KeepEXIF;

			// Handle Close Event
			Closed += (o, e) =>
			{
				// Closing this window ends the whole application, so an open upgrade window or
				// alert closes with it.
				Application.Current.Shutdown();
			};

			// Check for Updates
			if (DevKit.Updates.Updater.ShouldSelfUpdate())
			{
				// Setup
				DevKit.Updates.Updater.Shared.Setup("https://downloads.example/heic-converter-windows.xml");
				DevKit.Updates.Updater.Shared.InstallerArguments = "/SP- /silent /noicons";

				// On first launch the updater does not check by itself. The menu property below
				// still mirrors the stored setting, so the checkmark can differ from the updater's
				// actual behaviour.
				if (Properties.Settings.Default.FirstLaunch)
					DevKit.Updates.Updater.Shared.AutomaticallyCheckForUpdates = false;
				else
					DevKit.Updates.Updater.Shared.AutomaticallyCheckForUpdates = Properties.Settings.Default.AutomaticallyCheckForUpdate;
				AutomaticallyCheckForUpdates = Properties.Settings.Default.AutomaticallyCheckForUpdate;
			}
			else
			{
				// Cleanup
				if (_CheckForUpdatesSeparator.Parent is System.Windows.Controls.MenuItem checkForUpdatesSeparatorMenu)
					checkForUpdatesSeparatorMenu.Items.Remove(_CheckForUpdatesSeparator);
				// Each item is removed only if its parent is a MenuItem. An item with any other
				// parent is left in place.
				if (_CheckForUpdatesMenuItem.Parent is System.Windows.Controls.MenuItem checkForUpdatesMenu)
					checkForUpdatesMenu.Items.Remove(_CheckForUpdatesMenuItem);
				if (_CheckForUpdatesAutomaticallyMenuItem.Parent is System.Windows.Controls.MenuItem checkForUpdatesAutomaticallyMenu)
					checkForUpdatesAutomaticallyMenu.Items.Remove(_CheckForUpdatesAutomaticallyMenuItem);
			}
		}

		#endregion

		#region Methods

		// Private Methods
		private void _OnActivated(object sender, EventArgs e)
		{
			// The upgrade window opens once for the life of this window. _upgradeWindow is never
			// reset here, so later activations skip it, and the user setting can suppress it
			// entirely.
			if (DevKit.Updates.Updater.ShouldSelfUpdate() && BannerVisibility == Visibility.Visible)
			{
				if (!Properties.Settings.Default.DontShowUpgradeWindow && _upgradeWindow == null)
				{
					// Setting Owner keeps the upgrade window above this one and closes it along
					// with this one.
					_upgradeWindow = new UpgradeWindow { Owner = this };
					_upgradeWindow.Show();
				}
			}
		}

		// Local Control Events
		private void AboutCydaTra(object sender, RoutedEventArgs e)
		{
			DevKit.AppCenter.Event.Track("About cydaTra");
			DevKit.URL.Open("https://product.example?utm_source=heic-converter&utm_medium=app");
		}
		private void ShowAboutWindow(object sender, RoutedEventArgs e)
		{
			// Each menu action records an analytics event before acting.
			DevKit.AppCenter.Event.Track("Show About Window");
			DevKit.About.AboutWindowController.Shared.Show();
		}
		private void OpenFiles(object sender, RoutedEventArgs e)
		{
			var dialog = new Microsoft.Win32.OpenFileDialog();
			// With CheckFileExists off, typed names that do not exist are accepted. AddFiles skips
			// them without raising its warning.
			dialog.CheckFileExists = false;
			dialog.CheckPathExists = true;
			dialog.Multiselect = true;
			if (dialog.ShowDialog() == true)
				AddFiles(new System.Collections.Generic.List<string>(dialog.FileNames));
		}
		private void OpenDirectory(object sender, RoutedEventArgs e)
		{
			using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					AddFiles(new System.Collections.Generic.List<string> { dialog.SelectedPath });
			}
		}
		private void CheckForUpdates(object sender, RoutedEventArgs e)
		{
			// The updater is called only when it is the update method reported for this install.
			if (DevKit.DesktopBridgeHelper.CorrectUpdateMethod == DevKit.DesktopBridgeHelper.UpdateMethods.Updater)
				DevKit.Updates.Updater.Shared.CheckForUpdates();
		}
		private void ToggleAutoUpdate(object sender, RoutedEventArgs e)
		{
			// Flipping the property triggers its callback, which stores the new value in settings.
			AutomaticallyCheckForUpdates = !AutomaticallyCheckForUpdates;
		}
		private void Quit(object sender, RoutedEventArgs e)
		{
			Close();
		}

		// Private Methods
		private void Convert(object sender, RoutedEventArgs e)
		{
			using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;
				// Conversion needs an existing output folder. A cancelled dialog or a missing path
				// leaves every state unchanged.
				if (dialog.SelectedPath == null || !System.IO.Directory.Exists(dialog.SelectedPath))
					return;

				Converting = true;
				// This label is used only for tracking: 1 gives "PNG" and any other value gives
				// "JPEG". The conversion itself receives Format cast straight to OutputFormat.
				string outputFormatString = Format == 1 ? "PNG" : "JPEG";
				DevKit.AppCenter.Event.Track("Convert Files", new Dictionary<string, string> { { "Count", Files.Count.ToString() }, { "Format", outputFormatString } });
				// Files.ToList hands ConvertFiles a separate list, so later changes to Files do
				// not alter the batch. Quality and KeepEXIF are read from settings, which the
				// property callbacks keep in step. The three callbacks report progress, an error
				// message and completion, in that order.
				HEICFile.ConvertFiles(Files.ToList(), dialog.SelectedPath, (HEIC.Converter.OutputFormat)Format, (uint)Properties.Settings.Default.Quality, Properties.Settings.Default.KeepEXIF, (progress, message) =>
				{
					ConversionProgress = progress;
					ConversionMessage = message;
				},
				(error) =>
				{
					DevKit.AppCenter.Event.Track("Convert Error", new Dictionary<string, string> { { "Count", Files.Count.ToString() }, { "Format", outputFormatString } });
					Converting = false;
					new Alert("Conversion Failed", error, "OK", null).Show(this, null);
				},
				(success) =>
				{
					// Files is cleared and Converting reset only when success is true.
					if (success)
					{
						DevKit.AppCenter.Event.Track("Convert Success", new Dictionary<string, string> { { "Count", Files.Count.ToString() }, { "Format", outputFormatString } });
						var alert = new Alert("Conversion Successfull", "All your HEIC files were successfully converted.", "OK", "Show Files");
						alert.Show(this, (result) =>
						{
							// SecondButton is "Show Files", so choosing it opens the output
							// folder.
							if (result == Alert.Result.SecondButton)
								System.Diagnostics.Process.Start(dialog.SelectedPath);
						});
						Files.Clear();
						Converting = false;
					}
				});
			}
		}
		private void AddFiles(List<string> paths)
		{
			// A null or empty list returns before Loading is set, so the loading state never turns
			// on.
			if (paths == null || paths.Count == 0)
				return;

			Loading = true;
			// The scan and thumbnail extraction run off the UI thread. Files is touched only
			// inside Dispatcher.Invoke, because it is bound to the UI.
			new Task(() =>
			{
				// Add Files
				var files = new List<HEICFile>();
				// Set by any file HEICFile rejects or any folder that cannot be searched. It only
				// triggers the warning after the other files are added.
				bool error = false;
				foreach (var path in paths)
				{
					if (Directory.Exists(path))
					{
						// Folders are searched recursively and take every file whatever its
						// extension. A file that HEICFile rejects does not stop the scan but sets
						// the warning flag, and so does a folder that can't be searched.
						string[] subpaths;
						try { subpaths = Directory.GetFiles(path, "*", SearchOption.AllDirectories); }
						catch { error = true; continue; }
						foreach (var subpath in subpaths)
						{
							try { files.Add(new HEICFile(subpath)); }
							catch { error = true; }
						}
					}
					else if (File.Exists(path))
					{
						// A path that is neither an existing folder nor an existing file is
						// skipped without setting the warning flag.
						try { files.Add(new HEICFile(path)); }
						catch { error = true; }
					}
				}

				// Extract Thumbnails
				foreach (var file in files)
					file.ExtractThumbnail();

				// Add to Master List
				DevKit.AppCenter.Event.Track("Add Files", new Dictionary<string, string> { { "Count", files.Count.ToString() } });
				// Invoke blocks the task until the UI thread has appended the files. Loading is
				// cleared even when nothing was accepted.
				this.Dispatcher.Invoke(() =>
				{
					Loading = false;
					foreach (var file in files)
						Files.Add(file);
					if (error)
					{
						new Alert("Warning", "Some files were not recognized as valid HEIC files.", "OK", null).Show(this, null);
					}
				});
			}).Start();
		}
		#endregion
	}
}
