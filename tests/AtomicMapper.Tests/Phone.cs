using System;
using System.IO;
using System.Linq;
using System.Threading;
using AtomicMapper.Droid;
using Xamarin.Forms;
using Xunit;

// The jobs share Application.Current and the device's storage, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AtomicMapper.Tests
{
    /// <summary>
    /// Starts the app as the stand-in device does and taps it as a finger would.
    /// </summary>
    static class Phone
    {
        public const string Root = "/storage/emulated/0";
        public static readonly string SettingsFile = Path.Combine(Root, "Android/data/pl.welmelia.atomicmapper/settings.json");
        public static StringWriter Output;

        public static NavigationPage Start(string settingsJson = null)
        {
            // Continuations run where the tap is, as on the phone's one UI thread.
            SynchronizationContext.SetSynchronizationContext(null);
            Output = new StringWriter();
            Console.SetOut(Output);
            if (File.Exists(SettingsFile))
                File.Delete(SettingsFile);
            if (settingsJson != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
                File.WriteAllText(SettingsFile, settingsJson);
            }
            Android.App.Activity.Launch<MainActivity>();
            return (NavigationPage)Application.Current.MainPage;
        }

        public static void Tap(Element page, string button)
        {
            ((IButtonController)page.FindByName<Button>(button)).SendClicked();
        }

        public static void Tool(Page page, string item)
        {
            ((IMenuItemController)page.ToolbarItems.First(t => t.Text == item)).Activate();
        }
    }
}
