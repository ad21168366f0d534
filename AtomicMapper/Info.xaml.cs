/*
 * Popup that turns an InfoT's values into fixed-decimal strings with units, and colours the
 * maximum-speed value red when i.speed exceeds it; the OK button closes it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;


namespace AtomicMapper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Info : Popup
    {

        public Info(InfoT i)
        {
            InitializeComponent();
            infoGSD.Text = i.gsd.ToString("f2") + " cm";
            // i.time is divided by 60, e.g. 1000 gives "17 min.".
            infoTime.Text = (i.time / 60.0).ToString("f0")+" min.";
            infoDist.Text = i.dist.ToString("f0") + " m";
            infoArea.Text = i.area.ToString("f0") + " m2";
            infoPhotos.Text = i.number.ToString();
            infoSize.Text = i.groundWidth.ToString("f1") + " x " + i.groundHeight.ToString("f1") + " m";
            infoSpeed.Text = i.speed.ToString("f1") + " m/s = " + i.speedkm.ToString("f1")+" km/h";
            infoRolling.Text = i.rolling.ToString("f2") + " px";
            infoRolling2.Text = i.rolling2.ToString("f0") + " cm";
            
            // Ground height times the non-overlapping fraction, e.g. 40 m with overlap 0.75 gives
            // 10 m.
            double maxDist = (i.groundHeight* (1 - i.vertoverlap));
            // With photoinv 2, the 10 m above gives "5.00 m/s".
            infoMaxSpeed.Text = (maxDist*(1/i.photoinv)).ToString("f2")+ " m/s";
            if (i.speed > maxDist * (1 / i.photoinv)) {
                infoMaxSpeed.TextColor = Color.Red;
            }
        }

        public void OnButtonOKClicked(object sender, System.EventArgs args)
        {
            // Closes the popup, passing an empty string as the result.
            Dismiss("");
        }

    }
}
