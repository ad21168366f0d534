/*
 * Lets the user browse device storage in a popup and choose a file name to save as. Its directory
 * listing is rebuilt by DirChange, which the constructor, the list's selection handler and the
 * shortcut buttons all call, and which updates the shared currDir and the bound entries
 * collection. Picking a directory opens it, and picking a file copies its name into the name box.
 * Save adds a csv or bin extension, asks before overwriting an existing file, and closes the popup
 * with the full path as its result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AtomicMapper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimplePopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {

        readonly ObservableCollection<PathList> entries;
        string[] dirlist;
        string currDir;
        bool binary;

        public SimplePopup()
        {
            // Start directory; dirlist read here is replaced as soon as DirChange runs below.
            currDir = "/storage/emulated/0";
            dirlist = Directory.GetFileSystemEntries(currDir);
            // Must run before listview1, lbl1 and eName are used; entries must exist before the
            // first DirChange.
            InitializeComponent();
            entries = new ObservableCollection<PathList>();
            listview1.ItemsSource = entries;

            listview1.ItemSelected += (sender, e) => //handle the item selected
            {
                PathList result = (PathList)listview1.SelectedItem;
                // SelectedItem can be null, so the handler returns without acting.
                if (result == null) return;
                if (result.isDir)
                {
                    if (Directory.Exists(result.path))
                    {
                        try { DirChange(result.path); }
                        catch { }
                    }
                }
                else
                {
                    eName.Text = result.name;
                }
            };

            // Not wrapped in try, so an exception while listing files here leaves the constructor.
            DirChange(currDir);
        }

        /// <summary>
        /// Clears and refills entries for dir, in order: a "[ .. ]" parent entry, then "[ name ]"
        /// folders, then plain file names.
        /// </summary>
        public void DirChange(string dir)
        {     // update listview1 with current directory files and directories
            entries.Clear();
            lbl1.Text = dir;
            currDir = dir;
            // add the parent directory '..'            
            try
            {
                // At a root, GetParent returns null, so the ToString below throws and the catch
                // skips the parent entry.
                DirectoryInfo di = Directory.GetParent(dir);
                if (Directory.Exists(Directory.GetParent(dir).ToString()))
                {
                    entries.Add(new PathList { path = di.ToString(), isDir = true, name = "[ .. ]" });
                }
            }
            catch (Exception) { } //OS doesn't allow access at this directory

            // add child directories
            try
            {
                dirlist = Directory.GetDirectories(dir);
                foreach (string d in dirlist)
                {
                    // Trimming the trailing separator first lets GetFileName return the last
                    // folder, e.g. "/storage/emulated/0/DCIM/" gives "DCIM" rather than "".
                    string name = Path.GetFileName(Path.GetFullPath(d).TrimEnd(Path.DirectorySeparatorChar));
                    entries.Add(new PathList { path = d, isDir = true, name = "[ " + name + " ]", color = "Black" });
                }
            }
            catch (Exception) { } //OS doesn't allow access at this directory

            // add files in this folder
            string[] files = Directory.GetFiles(dir);
            // File listing has no try, so access errors reach the caller after entries has already
            // been partly filled.
            foreach (string f in files)
            {
                string name = Path.GetFileName(f);
                entries.Add(new PathList { path = f, isDir = false, name = name, color = "Black" });
            }
        }

        #region FileSave & FileBrowser

        public void OnButtonCancelClicked(object sender, System.EventArgs args)
        {
            // Closes with an empty string as the result instead of a path.
            Dismiss("");
        }

        public void OnButtonDownloadClicked(object sender, System.EventArgs args)
        {
            try
            {
                // The directory comes from the platform IExternalStorage service, called with
                // argument 1.
                string DownloadDir = DependencyService.Get<IExternalStorage>().GetFullPath(1);
                DirChange(DownloadDir);
            }
            catch
            {
                DependencyService.Get<IMessage>().LongAlert("Error changing directory to Download");
            }
        }

        public void OnButtonLitchiClicked(object sender, System.EventArgs args)
        {
            try
            {
                string root = DependencyService.Get<IExternalStorage>().GetFullPath(2);
                string missions = "Android/data/com.aryuthere.visionplus/files/missions";

                // The fixed relative missions path is appended to the storage root from
                // GetFullPath(2) and opened only if it exists; otherwise an alert is shown.
                string dir = Path.Combine(root, missions);
                if (Directory.Exists(dir))
                {
                    DirChange(dir);
                }
                else { DependencyService.Get<IMessage>().LongAlert("can't access 'Litchi' directory"); }
            }
            catch
            {
                DependencyService.Get<IMessage>().LongAlert("Error changing directory to 'Litchi'");
            }
        }

        public void OnButtonDirClicked(object sender, System.EventArgs args)
        {
            PathList result = (PathList)listview1.SelectedItem;
            // With nothing selected, result?.path is null and Directory.Exists returns false, so
            // nothing happens.
            if (Directory.Exists(result?.path))
            {
                try { DirChange(result.path); }
                catch { }
            }
        }

        public async Task ask(string fname)
        {
            // Dismisses with fname only on "Yes"; on "No" the popup stays open.
            bool answer = await Application.Current.MainPage.DisplayAlert("File exists", "Overwrite file?", "Yes", "No");
            if (answer) { Dismiss(fname); }
        }

        public void OnButtonSaveCSVClicked(object sender, System.EventArgs args)
        {
            if (eName.Text != "")
            {
                try
                {
                    // The typed name is resolved inside the directory being shown.
                    var ChoosenName = Path.Combine(currDir, eName.Text);

                    if (rbCsv.IsChecked)
                    {
                        if (!Path.HasExtension(ChoosenName) || Path.GetExtension(ChoosenName) != "csv")
                        {
                            // ChangeExtension replaces any current extension, e.g. "route.txt"
                            // becomes "route.csv" and "route" becomes "route.csv".
                            ChoosenName = Path.ChangeExtension(ChoosenName, "csv");
                        }
                    }
                    else
                    {    // ie binary bin
                        if (!Path.HasExtension(ChoosenName) || Path.GetExtension(ChoosenName) != "bin")
                        {
                            ChoosenName = Path.ChangeExtension(ChoosenName, "bin");
                        }
                    }
                    if (File.Exists(ChoosenName))
                    {
                        // Not awaited, so this handler returns at once and the popup closes later
                        // only if the user confirms.
                        ask(ChoosenName);
                    }
                    else
                    {
                        Dismiss(ChoosenName);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Depth-first recursive collection of every file path under sDir, with each folder's own
        /// files listed before its subfolders' files.
        /// </summary>
        List<string> DirSearch(string sDir)
        {
            List<string> files = new List<string>();
            try
            {
                foreach (string f in Directory.GetFiles(sDir))
                {
                    files.Add(f);
                }

                foreach (string d in Directory.GetDirectories(sDir))
                {
                    files.AddRange(DirSearch(d));
                }
            }
            catch (Exception) { }
            return files;
        }

        #endregion FileSave & FileBrowser

    }
}
