/*
 * Resolves platform storage, loads settings.json into a Set or creates one holding a new
 * MySettings, makes the first profile default when checkDefaultSet returns true, and shows
 * MainPage inside a NavigationPage; PathList is a plain data holder.
 */
using System.IO;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace AtomicMapper
{
    public class PathList {
        public string name { get; set; }
        public string path { get; set; }
        public bool isDir { get; set; }
        public string color { get; set; }

    }

    /// <summary>
    /// Loads the saved profiles, or makes the default one, and shows the root page.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            IExternalStorage storage = DependencyService.Get<IExternalStorage>();
            storage.Mediawrite();

            // The same file PageEdit.saveSettings writes.
            var filePath = Path.Combine(storage.GetFullPath(2),
                                "Android/data/pl.welmelia.atomicmapper/settings.json");
            // CreateDirectory makes any missing parent folders and does nothing if they already
            // exist, so a later save has a target folder.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));

            Set s;
            if (File.Exists(filePath))
                s = JsonConvert.DeserializeObject<Set>(File.ReadAllText(filePath));
            else
            {
                s = new Set();
                s.settings.Add(new MySettings());
            }
            if (s.checkDefaultSet())
                s.setDefault(s.settings[0]);

            MainPage = new NavigationPage(new MainPage(s));
        }
    }
}
