/*
 * Shows one settings profile in an editable form, checks the typed values and saves the profile
 * set as JSON. The constructor takes a Set, fills the mode picker and calls updateValues, which
 * copies s.d into the entry fields. The OK button runs checkValues, which parses every field,
 * marks failures in red and writes values back into tsettings only when all of them pass.
 * saveSettings then serializes the whole Set to a file and pops this page. The Manage popup works
 * on the same Set, and the form is refilled from s.d after it closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms.Xaml;
using Plugin.Toast;
using Newtonsoft.Json;
using System.IO;

namespace AtomicMapper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageEdit : ContentPage
    {
        /// <summary>
        /// Set from s.d in updateValues, and checkValues writes accepted values into it, so
        /// updateValues must run before the OK button can be used.
        /// </summary>
        MySettings tsettings;
     
        private Set s = new Set();
        public static Action SetToolbar;

        ObservableCollection<PickMode> pickMode = new ObservableCollection<PickMode>();

     
        /// <summary>
        /// InitializeComponent must run first because the named controls exist only after it. The
        /// picker items are set before updateValues so that the SelectedIndex 0 to 3 it chooses
        /// refers to loaded items.
        /// </summary>
        public PageEdit(Set set)
        {
            InitializeComponent();          
            s = set;
            pickerMode.ItemsSource = new List<string>
            {
                "1 Time based, 2 WP, no photos at turns",
                "2 Time based, 2 WP, photos at turns",
                "3 Adv. time based, 4 WP, no photos at turns",
                "4 Adv. time based, all WP, no photos at turns"
            };


            updateValues();
        }

        public void OnButtonEditOKClicked(object sender, EventArgs args)
        {
           checkValues();


        }

        /// <summary>
        /// Waits for the popup to close and then rereads s.d, so the form shows whatever the
        /// profile holds after the popup.
        /// </summary>
        public async void OnButtonManageClicked(object sender, EventArgs args)
        {
            SettingsManage c = new SettingsManage(s);

            await Application.Current.MainPage.Navigation.ShowPopupAsync(c);

            updateValues();
           
        }

        /// <summary>
        /// Copies each field of the current profile into its control and sets the page title to the
        /// profile name.
        /// </summary>
        void updateValues()
        {
          
            tsettings = s.d;
         
            this.Title = tsettings.name;

            eName.Text = tsettings.name;

            eHeight.Text = tsettings.height.ToString();
            eSpeed.Text = tsettings.speed.ToString();

            eMaxSpeed.Text = tsettings.maxSpeed.ToString();
            eGimbal.Text = tsettings.gimbal.ToString();
            ePhotoInterval.Text = tsettings.photoInterval.ToString();
            eVertOv.Text = tsettings.vertOverlap.ToString();
            eHorizOv.Text = tsettings.horizOverlap.ToString();

            eFocal.Text = tsettings.cameraFocal.ToString();
            eSensorWidth.Text = tsettings.sensorWidth.ToString();
            eSensorHeight.Text = tsettings.sensorHeight.ToString();
            eImageWidth.Text = tsettings.imgWidth.ToString();
            eImageHeight.Text = tsettings.imgHeight.ToString();
            eRolling.Text = tsettings.rolling.ToString();

            eShowPoints.On = tsettings.showPoints;

            // The label is set directly because it is not known whether setting Value fires
            // onBufferValueChanged here.
            sliderBuffer.Value = tsettings.buffer;
            lblBuffer.Text = "Buffer: " + tsettings.buffer.ToString();

            // Turns the flags into a picker index: mode4 false gives 0 or 1 by noPhotos, and mode4
            // with noPhotos gives 2 or 3 by mode5. With any other combination, such as mode4 true
            // and noPhotos false, no branch matches and the picker keeps its previous selection.
            if (!tsettings.mode4 && tsettings.noPhotos)
                pickerMode.SelectedIndex = 0;
            else if (!tsettings.mode4 && !tsettings.noPhotos)
                pickerMode.SelectedIndex = 1;
            else if(tsettings.mode4 && tsettings.noPhotos && tsettings.mode5==0)
                pickerMode.SelectedIndex = 2;
            else if (tsettings.mode4 && tsettings.noPhotos && tsettings.mode5 == 1)
                pickerMode.SelectedIndex = 3;


        }

        /// <summary>
        /// Each field is checked on its own, with no early exit, so one press marks every invalid
        /// entry red at once. Settings change only if all checks pass.
        /// </summary>
        void checkValues()
        {
            bool ok = true;
            double height; double speed; double maxSpeed; double photoInterval; double horizOv; double vertOv;
            double sensorWidth; double sensorHeight; double cameraFocal;
            // Gimbal, rolling and image sizes use int.TryParse, so a value like "2.5" in one of
            // them fails and turns its label red.
            int gimbal; int rolling; int imgWidth; int imgHeight;
            string name = "";


            if (!double.TryParse(eHeight.Text, out height))
            {
                eHeight.LabelColor = Color.Red; ok = false;
            }
            else
                eHeight.LabelColor = Color.Black;



            if (!double.TryParse(eSpeed.Text, out speed))
            {
                eSpeed.LabelColor = Color.Red; ok = false;
            }
            else
                eSpeed.LabelColor = Color.Black;

            if (!double.TryParse(eMaxSpeed.Text, out maxSpeed))
            {
                eMaxSpeed.LabelColor = Color.Red; ok = false;
            }
            else
                eMaxSpeed.LabelColor = Color.Black;

            if (!int.TryParse(eGimbal.Text, out gimbal))
            {
                eGimbal.LabelColor = Color.Red; ok = false;
            }
            else
                eGimbal.LabelColor = Color.Black;

            if (!double.TryParse(ePhotoInterval.Text, out photoInterval))
            {
                ePhotoInterval.LabelColor = Color.Red; ok = false;
            }
            else
                ePhotoInterval.LabelColor = Color.Black;

            if (!double.TryParse(eHorizOv.Text, out horizOv))
            {
                eHorizOv.LabelColor = Color.Red; ok = false;
            }
            else
                eHorizOv.LabelColor = Color.Black;

            if (!double.TryParse(eVertOv.Text, out vertOv))
            {
                eVertOv.LabelColor = Color.Red; ok = false;
            }
            else
                eVertOv.LabelColor = Color.Black;


            if (!double.TryParse(eFocal.Text, out cameraFocal))
            {
                eFocal.LabelColor = Color.Red; ok = false;
            }
            else
                eFocal.LabelColor = Color.Black;

            if (!double.TryParse(eSensorWidth.Text, out sensorWidth))
            {
                eSensorWidth.LabelColor = Color.Red; ok = false;
            }
            else
                eSensorWidth.LabelColor = Color.Black;

            if (!double.TryParse(eSensorHeight.Text, out sensorHeight))
            {
                eSensorHeight.LabelColor = Color.Red; ok = false;
            }
            else
                eSensorHeight.LabelColor = Color.Black;

            if (!int.TryParse(eImageWidth.Text, out imgWidth))
            {
                eImageWidth.LabelColor = Color.Red; ok = false;
            }
            else
                eImageWidth.LabelColor = Color.Black;

            if (!int.TryParse(eImageHeight.Text, out imgHeight))
            {
                eImageHeight.LabelColor = Color.Red; ok = false;
            }
            else
                eImageHeight.LabelColor = Color.Black;

            if (!int.TryParse(eRolling.Text, out rolling))
            {
                eRolling.LabelColor = Color.Red; ok = false;
            }
            else
                eRolling.LabelColor = Color.Black;

            // A name that is not unique is still accepted when it equals the profile's current
            // name, so a profile can be saved without being renamed.
            if (s.isUnique(eName.Text) == false && eName.Text != s.d.name)
            {
                CrossToast.Current.Show("Profile already exists, choose another name", false);
                eName.LabelColor = Color.Red; ok = false;

            }

            else if (eName.Text.Length > 15 || !eName.Text.All(c => (Char.IsLetterOrDigit(c) || Char.IsWhiteSpace(c))))
            {
                CrossToast.Current.Show("Wrong name", false);
                eName.LabelColor = Color.Red;
                ok = false;
            }
            else
            {
                eName.LabelColor = Color.Black;
                name = eName.Text;
            }


             // All parsed values and the name are written only here, so a failed check leaves
             // tsettings unchanged.
             if(ok)
             {
                tsettings.height = height;
                tsettings.speed = speed;
                tsettings.maxSpeed = maxSpeed;
                tsettings.gimbal = gimbal;
                tsettings.photoInterval = photoInterval;
                tsettings.horizOverlap = horizOv;
                tsettings.vertOverlap = vertOv;
                tsettings.cameraFocal = cameraFocal;
                tsettings.imgWidth = imgWidth;
                tsettings.imgHeight = imgHeight;
                tsettings.sensorWidth = sensorWidth;
                tsettings.sensorHeight = sensorHeight;
                tsettings.rolling = rolling;
                tsettings.showPoints = eShowPoints.On;
                // Math.Round uses banker's rounding by default, so 12.6 becomes 13 and 12.5
                // becomes 12. onBufferValueChanged rounds the same way, so the label matches the
                // saved value.
                tsettings.buffer = (int)Math.Round(sliderBuffer.Value);
                tsettings.name = name;
                this.Title = name;

                // Mirrors the mapping in updateValues. With no picker selection (index -1) the
                // three mode fields keep their old values.
                if (pickerMode.SelectedIndex == 0)
                {
                    tsettings.mode4 = false;
                    tsettings.noPhotos = true;
                }
                else if (pickerMode.SelectedIndex == 1)
                {
                    tsettings.mode4 = false;
                    tsettings.noPhotos = false;
                }
                else if (pickerMode.SelectedIndex == 2)
                {
                    tsettings.mode4 = true;
                    tsettings.noPhotos = true;
                    tsettings.mode5 = 0;
                }
                else if (pickerMode.SelectedIndex == 3)
                {
                    tsettings.mode4 = true;
                    tsettings.noPhotos = true;
                    tsettings.mode5 = 1;
                }

                // Saving writes the file and also closes the page, so the toast below appears
                // after navigation has started.
                saveSettings();
                CrossToast.Current.Show("Settings changed", false);
             }
             else
                CrossToast.Current.Show("Wrong values!", false);


        }

        /// <summary>
        /// Keeps the label in step with the slider while it is dragged. The profile changes only
        /// when OK is pressed.
        /// </summary>
        public void onBufferValueChanged(object sender, ValueChangedEventArgs e)
        {
            lblBuffer.Text = "Buffer: " + Math.Round(e.NewValue).ToString();
        }

        /// <summary>
        /// The file is built under the folder returned by the platform IExternalStorage service for
        /// argument 2. StreamWriter replaces any existing file at that path.
        /// </summary>
        public void saveSettings()
        {
           
            var filePath = System.IO.Path.Combine(DependencyService.Get<IExternalStorage>().GetFullPath(2),
                                "Android/data/pl.welmelia.atomicmapper/settings.json");


            JsonSerializer serializer = new JsonSerializer();

            using (StreamWriter sw = new StreamWriter(filePath))
            {
                using (JsonWriter writer = new JsonTextWriter(sw))
                {

                    // The whole Set is serialized, not only the edited profile, so the file holds
                    // every profile that s contains.
                    serializer.Serialize(writer, s);


                    // PopAsync is started without being awaited and runs before the writers are
                    // disposed, so the page closes as soon as serialization returns.
                    Application.Current.MainPage.Navigation.PopAsync();


                }
            }


        }


    }
}
