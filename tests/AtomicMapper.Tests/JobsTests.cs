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
        static string TwoProfiles()
        {
            var s = new Set();
            s.settings.Add(new MySettings { name = "A", isDefault = false });
            s.settings.Add(new MySettings { name = "B", height = 70 });
            return JsonConvert.SerializeObject(s);
        }

        static PageEdit OpenSettings(NavigationPage nav)
        {
            Phone.Tool(nav.CurrentPage, "Settings");
            return (PageEdit)nav.CurrentPage;
        }

        [Fact]
        public void StartShowsTheRootPageWithTheDefaultProfile()
        {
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
            var before = File.ReadAllText(Phone.SettingsFile);
            var height = edit.FindByName<EntryCell>("eHeight");
            var name = edit.FindByName<EntryCell>("eName");

            height.Text = "";
            Phone.Tap(edit, "btnEditOK");
            Assert.Equal(Color.Red, height.LabelColor);
            Assert.Contains("Toast: Wrong values!", Phone.Output.ToString());

            height.Text = "50";
            name.Text = "B!";
            Phone.Tap(edit, "btnEditOK");
            Assert.Equal(Color.Black, height.LabelColor);
            Assert.Equal(Color.Red, name.LabelColor);
            Assert.Contains("Toast: Wrong name", Phone.Output.ToString());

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
            var popup = Assert.IsType<SettingsManage>(NavigationExtensions.Shown);
            var list = popup.FindByName<ListView>("lvSettings");

            list.SelectedItem = list.ItemsSource.Cast<MySettings>().First();
            Phone.Tap(popup, "btnSCopy");
            list.SelectedItem = list.ItemsSource.Cast<MySettings>().Last();
            Phone.Tap(popup, "btnSLoad");
            Phone.Tap(popup, "btnSCancel");

            Assert.Null(NavigationExtensions.Shown);
            Assert.Equal("DJI Air 2s copy", edit.Title);
            Assert.Equal("DJI Air 2s copy", edit.FindByName<EntryCell>("eName").Text);
        }
    }
}
