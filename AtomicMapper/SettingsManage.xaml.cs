/*
 * A popup for managing the saved setting profiles held in a Set: it lists them and lets the user
 * close, load one as default, delete or copy. The list view is bound to profiles, and every edit
 * is made to both profiles and set.settings so the two stay in step. When setDefault runs,
 * profiles is rebuilt from set.settings and bound again. Each action needs a selected row and
 * shows a toast if there is none.
 */
using Plugin.Toast;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace AtomicMapper
{
    public partial class SettingsManage : Popup
    {
        /// <summary>
        /// A separate collection built from set.settings, so a change to one shows in the other
        /// only if made to both, as Copy and Delete do.
        /// </summary>
        ObservableCollection<MySettings> profiles;
        Set set;
        public SettingsManage(Set set)
        {
            profiles = new ObservableCollection<MySettings>(set.settings);
            this.set = set;
            InitializeComponent();

            lvSettings.ItemsSource = profiles;
        }
        /// <summary>
        /// Closes the popup and changes nothing in set.
        /// </summary>
        public void OnButtonSCancelClicked(object sender, EventArgs args)
        {
            Dismiss("");
        }
        public void OnButtonSLoadClicked(object sender, EventArgs args)
        {
            if (lvSettings.SelectedItem == null)
            {
                CrossToast.Current.Show("Select a setting to load as default", false);
            }
            else
            {
                set.setDefault(lvSettings.SelectedItem as MySettings);
                // Rebuilt and bound again so the list shows set.settings as they stand after
                // setDefault.
                profiles = new ObservableCollection<MySettings>(set.settings);
                lvSettings.ItemsSource = profiles;
            }
        }
        public void OnButtonSDeleteClicked(object sender, EventArgs args)
        {
            if (lvSettings.SelectedItem == null)
                CrossToast.Current.Show("Select a setting to remove", false);
            else
            {
                // at least one setting has to be left at all times
                if (profiles.Count > 1)
                {
                    // The match is made by name, so the object removed is the first profile with
                    // that name; Copy keeps names unique.
                    var selItem = (MySettings)lvSettings.SelectedItem;
                    var item = profiles.First(x => x.name == selItem.name);
                    profiles.Remove(item);
                    set.settings.Remove(item);
                    // With the default gone, the first one left becomes the default and the list
                    // redraws as Load does.
                    if (set.checkDefaultSet())
                    {
                        set.setDefault(set.settings[0]);
                        profiles = new ObservableCollection<MySettings>(set.settings);
                        lvSettings.ItemsSource = profiles;
                    }
                    // Clears the selection so the next action needs a fresh pick rather than
                    // acting on a row that is gone.
                    lvSettings.SelectedItem = null;
                }
                else
                    CrossToast.Current.Show("You can't remove the last setting", false);
            }
        }

        public void OnButtonSCopyClicked(object sender, EventArgs args)
        {
            if (lvSettings.SelectedItem != null)
            {
                MySettings sel = (MySettings)lvSettings.SelectedItem;
                string newname = sel.name + " copy";
                int num = 1;
                // The number is appended, not swapped: if "A copy" and "A copy1" both exist, the
                // next tries are "A copy1" and then "A copy12".
                while (profiles.Any(x => x.name == newname))
                {
                    newname += num.ToString();
                    num++;
                }
                // Every tuning and camera field is copied one by one, so any field added to
                // MySettings must be added here as well.
                var n = new MySettings();
                n.name = newname;
                n.horizOverlap = sel.horizOverlap;
                n.vertOverlap = sel.vertOverlap;
                n.photoInterval = sel.photoInterval;
                n.height = sel.height;
                n.speed = sel.speed;
                n.maxSpeed = sel.maxSpeed;
                n.buffer = sel.buffer;
                n.rolling = sel.rolling;
                n.gimbal = sel.gimbal;
                n.noPhotos = sel.noPhotos;
                n.mode4 = sel.mode4;
                n.mode5 = sel.mode5;
                n.imgWidth = sel.imgWidth;
                n.imgHeight = sel.imgHeight;
                n.cameraFocal = sel.cameraFocal;
                n.sensorWidth = sel.sensorWidth;
                n.sensorHeight = sel.sensorHeight;
                // A copy never becomes the default, and showPoints starts off rather than being
                // copied.
                n.isDefault = false;
                n.showPoints = false;

                // Added to both collections, because profiles is separate from set.settings.
                profiles.Add(n);
                set.settings.Add(n);
            }
            else
                CrossToast.Current.Show("Select a setting to copy", false);
        }
    }
}
