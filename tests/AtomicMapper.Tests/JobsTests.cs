using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xunit;

namespace AtomicMapper.Tests
{
    public class JobsTests
    {
        /// <summary>
        /// A is stored with isDefault false while B keeps its default flag, so B is expected to
        /// open as the current profile, with its height of 70.
        /// </summary>
        static string TwoProfiles()
        {
            var s = new Set();
            s.settings.Add(new MySettings { name = "A", isDefault = false });
            s.settings.Add(new MySettings { name = "B", height = 70 });
            return JsonConvert.SerializeObject(s);
        }

        /// <summary>
        /// Corners as latitude,longitude, one per line: the same square as RulesTests, 200.36 m
        /// east by 198.97 m north, which gives the 39865 m2 that InfoShowsTheFlight expects.
        /// </summary>
        const string Square = "50,19\n50,19.0028\n50.0018,19.0028\n50.0018,19";

        /// <summary>
        /// The root page is read from the top of the navigation stack, so it must be the current
        /// page when this is called.
        /// </summary>
        static MainPage WithArea(NavigationPage nav, string corners)
        {
            var root = (MainPage)nav.CurrentPage;
            root.FindByName<Editor>("eArea").Text = corners;
            return root;
        }

        /// <summary>
        /// The Settings toolbar item makes the profile editor the current page, which is returned.
        /// </summary>
        static PageEdit OpenSettings(NavigationPage nav)
        {
            Phone.Tool(nav.CurrentPage, "Settings");
            return (PageEdit)nav.CurrentPage;
        }

        [Fact]
        public void StartShowsTheRootPageWithTheDefaultProfile()
        {
            // With no settings file, the built-in profile DJI Air 2s is the current one.
            var nav = Phone.Start();
            Assert.IsType<MainPage>(nav.CurrentPage);
            Assert.Equal("atomicMapper", nav.CurrentPage.Title);
            Assert.Equal("DJI Air 2s", OpenSettings(nav).Title);

            var edit = OpenSettings(Phone.Start(TwoProfiles()));
            Assert.Equal("B", edit.Title);
            Assert.Equal("70", edit.FindByName<EntryCell>("eHeight").Text);
        }

        [Fact]
        public void EditSavesTheProfile()
        {
            // Start deletes any settings file, so the file read below comes only from the OK tap.
            var nav = Phone.Start();
            var edit = OpenSettings(nav);
            edit.FindByName<EntryCell>("eHeight").Text = "60";
            edit.FindByName<EntryCell>("eName").Text = "Mavic 3";
            Phone.Tap(edit, "btnEditOK");

            Assert.IsType<MainPage>(nav.CurrentPage);
            Assert.Contains("Toast: Settings changed", Phone.Output.ToString());
            var saved = JsonConvert.DeserializeObject<Set>(File.ReadAllText(Phone.SettingsFile));
            Assert.Equal("Mavic 3", saved.d.name);
            Assert.Equal(60, saved.d.height);
        }

        [Fact]
        public void EditRefusesBadInput()
        {
            var nav = Phone.Start(TwoProfiles());
            var edit = OpenSettings(nav);
            // Kept to prove that none of the refused taps below rewrote the file.
            var before = File.ReadAllText(Phone.SettingsFile);
            var height = edit.FindByName<EntryCell>("eHeight");
            var name = edit.FindByName<EntryCell>("eName");

            height.Text = "";
            Phone.Tap(edit, "btnEditOK");
            // A failed check turns its cell's label red, and a later passing check sets it back to
            // black, as the height cell shows below.
            Assert.Equal(Color.Red, height.LabelColor);
            Assert.Contains("Toast: Wrong values!", Phone.Output.ToString());

            height.Text = "50";
            name.Text = "B!";
            Phone.Tap(edit, "btnEditOK");
            Assert.Equal(Color.Black, height.LabelColor);
            Assert.Equal(Color.Red, name.LabelColor);
            Assert.Contains("Toast: Wrong name", Phone.Output.ToString());

            // A is the name of the other stored profile.
            name.Text = "A";
            Phone.Tap(edit, "btnEditOK");
            Assert.Contains("Toast: Profile already exists, choose another name", Phone.Output.ToString());

            Assert.Same(edit, nav.CurrentPage);
            Assert.Equal(before, File.ReadAllText(Phone.SettingsFile));
        }

        [Fact]
        public void ManageCopiesAndLoadsAProfile()
        {
            var edit = OpenSettings(Phone.Start());
            Phone.Tap(edit, "btnManage");
            // The manage popup is not pushed onto the stack; it is reached through
            // NavigationExtensions.Shown.
            var popup = Assert.IsType<SettingsManage>(NavigationExtensions.Shown);
            var list = popup.FindByName<ListView>("lvSettings");

            // The copy is made from the first profile and is expected at the end of the list,
            // where the load picks it up.
            list.SelectedItem = list.ItemsSource.Cast<MySettings>().First();
            Phone.Tap(popup, "btnSCopy");
            list.SelectedItem = list.ItemsSource.Cast<MySettings>().Last();
            Phone.Tap(popup, "btnSLoad");
            Phone.Tap(popup, "btnSCancel");

            Assert.Null(NavigationExtensions.Shown);
            Assert.Equal("DJI Air 2s copy", edit.Title);
            Assert.Equal("DJI Air 2s copy", edit.FindByName<EntryCell>("eName").Text);
        }
    
        [Fact]
        public void ManageKeepsTheProfilesInStep()
        {
            var s = new Set();
            s.settings.Add(new MySettings { name = "A", mode5 = 0 });
            s.settings.Add(new MySettings { name = "B", isDefault = false });
            var edit = OpenSettings(Phone.Start(JsonConvert.SerializeObject(s)));
            Phone.Tap(edit, "btnManage");
            var popup = (SettingsManage)NavigationExtensions.Shown;
            var list = popup.FindByName<ListView>("lvSettings");
            void Pick(string name) => list.SelectedItem = list.ItemsSource.Cast<MySettings>().First(x => x.name == name);

            // Nothing is selected yet, so the delete is refused with a toast.
            Phone.Tap(popup, "btnSDelete");
            Assert.Contains("Toast: Select a setting to remove", Phone.Output.ToString());
            Pick("A");
            Phone.Tap(popup, "btnSCopy");
            Pick("B");
            Phone.Tap(popup, "btnSDelete");
            // A still has its default flag, and it can be deleted because another profile remains.
            Pick("A");
            Phone.Tap(popup, "btnSDelete");
            Pick("A copy");
            Phone.Tap(popup, "btnSDelete");
            Assert.Contains("Toast: You can't remove the last setting", Phone.Output.ToString());
            Assert.Equal(new[] { "A copy" }, list.ItemsSource.Cast<MySettings>().Select(x => x.name));
            Phone.Tap(popup, "btnSCancel");

            // the copy took the default and its route mode "3 Adv. time based, 4 WP"
            Assert.Equal("A copy", edit.Title);
            Assert.Equal(2, edit.FindByName<Picker>("pickerMode").SelectedIndex);
            Phone.Tap(edit, "btnEditOK");
            var saved = JsonConvert.DeserializeObject<Set>(File.ReadAllText(Phone.SettingsFile));
            Assert.Equal(new[] { "A copy" }, saved.settings.Select(x => x.name));
            // The copy kept A's mode5 of 0 through the copy, the delete of A and the save.
            Assert.Equal(0, saved.d.mode5);
        }

        [Fact]
        public void InfoShowsTheFlight()
        {
            Phone.Tool(WithArea(Phone.Start(), Square), "Info");
            var info = Assert.IsType<Info>(NavigationExtensions.Shown);
            Assert.Equal("1.23 cm", info.FindByName<Label>("infoGSD").Text);
            Assert.Equal("39865 m2", info.FindByName<Label>("infoArea").Text);
            Assert.True(int.Parse(info.FindByName<Label>("infoPhotos").Text) > 0);
            // With the default profile the max speed label is not red; the profile below, at 5
            // m/s, turns it red.
            Assert.NotEqual(Color.Red, info.FindByName<Label>("infoMaxSpeed").TextColor);
            Phone.Tap(info, "btnOK");
            Assert.Null(NavigationExtensions.Shown);

            var s = new Set();
            s.settings.Add(new MySettings { speed = 5 });
            Phone.Tool(WithArea(Phone.Start(JsonConvert.SerializeObject(s)), Square), "Info");
            info = (Info)NavigationExtensions.Shown;
            Assert.Equal(Color.Red, info.FindByName<Label>("infoMaxSpeed").TextColor);
            Phone.Tap(info, "btnOK");
        }

        [Fact]
        public void SaveWritesTheMission()
        {
            var root = WithArea(Phone.Start(), Square);
            // Both files are removed first so that the existence checks below depend only on this
            // run's saves.
            string file = Path.Combine(Phone.Root, "Download/m1.csv");
            File.Delete(file);
            File.Delete(Path.Combine(Phone.Root, "Download/m2.bin"));
            bool overwrite = false;
            int alerts = 0;
            // Xamarin.Forms sends each DisplayAlert through MessagingCenter with AlertArguments;
            // this handler counts the overwrite questions and answers each one with the current
            // value of overwrite.
            MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName, (p, a) => { alerts++; a.SetResult(overwrite); });
            try
            {
                // Opens the save popup from the toolbar, points it at the Download folder and
                // names the file; the caller chooses the format and taps save.
                SimplePopup Save(string name)
                {
                    Phone.Tool(root, "Save");
                    var popup = Assert.IsType<SimplePopup>(NavigationExtensions.Shown);
                    Phone.Tap(popup, "btnDownloaddir");
                    popup.FindByName<Entry>("eName").Text = name;
                    return popup;
                }

                Phone.Tap(Save("m1"), "btnSaveCSV");
                Assert.Null(NavigationExtensions.Shown);
                string[] lines = File.ReadAllLines(file);
                Assert.StartsWith("latitude,longitude,altitude(m),heading(deg),", lines[0]);
                Assert.EndsWith(",photo_timeinterval,photo_distinterval", lines[0]);
                Assert.True(lines.Length > 5);
                // Every line, header included, has 46 fields: one more than the 45 that RulesTests
                // counts in a waypoint line, whose first field is empty.
                Assert.All(lines, l => Assert.Equal(46, l.Split(',').Length));
                Assert.StartsWith("50.", lines[1]);
                Assert.Contains("Media scanned: " + file, Phone.Output.ToString());

                File.WriteAllText(file, "old");
                var again = Save("m1");
                // The folder button's handler is called directly, with no sender, and lbl1 is
                // still expected to end with the Download folder.
                again.OnButtonDirClicked(null, System.EventArgs.Empty);
                Assert.EndsWith("Download", again.FindByName<Label>("lbl1").Text);
                Phone.Tap(again, "btnSaveCSV");
                // The first answer is no: the popup stays open and the old content is kept.
                Assert.Equal(1, alerts);
                Assert.Same(again, NavigationExtensions.Shown);
                Assert.Equal("old", File.ReadAllText(file));
                overwrite = true;
                Phone.Tap(again, "btnSaveCSV");
                Assert.Null(NavigationExtensions.Shown);
                // After a yes, the save rewrites the file with the same mission as the first save.
                Assert.Equal(lines, File.ReadAllLines(file));

                // A bin mission is refused with a toast, yet the popup still closes and no file is
                // written.
                var bin = Save("m2");
                bin.FindByName<RadioButton>("rbBin").IsChecked = true;
                Phone.Tap(bin, "btnSaveCSV");
                Assert.Null(NavigationExtensions.Shown);
                Assert.False(File.Exists(Path.Combine(Phone.Root, "Download/m2.bin")));
                Assert.Contains("Toast: Only CSV missions can be saved", Phone.Output.ToString());
            }
            finally
            {
                // Runs even when an assertion fails, so the handler does not answer alerts raised
                // by tests that run later.
                MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(this, Page.AlertSignalName);
            }
        }

        [Fact]
        public void AWrongAreaIsRefused()
        {
            // Two corners cannot enclose an area: the result is a toast and no popup.
            var root = WithArea(Phone.Start(), "50,19\n50,19.0028");
            Phone.Tool(root, "Info");
            Assert.Contains("Toast: Wrong area", Phone.Output.ToString());
            Assert.Null(NavigationExtensions.Shown);

            // WithArea reads the same root page here, since Start is not called again; with a
            // semicolon-separated corner added, Save is expected to open no popup.
            WithArea((NavigationPage)Application.Current.MainPage, Square + "\n50;19");
            Phone.Tool(root, "Save");
            Assert.Null(NavigationExtensions.Shown);
        }
    }
}
