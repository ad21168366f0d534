/*
 * Reads polygon corners typed into eArea and builds a Plan from them with the profile in s. The
 * Plan's info is then shown in a popup, or its waypoints are written to a CSV file. The same Set
 * is handed to PageEdit, so plans built afterwards use whatever it holds then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NetTopologySuite.Geometries;
using Plugin.Toast;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AtomicMapper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        Set s;

        public MainPage(Set set)
        {
            InitializeComponent();
            s = set;
        }

        public async void OnSettingsClicked(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new PageEdit(s));
        }

        public async void OnInfoClicked(object sender, EventArgs args)
        {
            Plan p = plan();
            if (p != null)
                await Navigation.ShowPopupAsync(new Info(p.info));
        }

        /// <summary>
        /// Writes the mission as the flight app's CSV: latitude and longitude, then wp_line().
        /// </summary>
        public async void OnSaveClicked(object sender, EventArgs args)
        {
            Plan p = plan();
            if (p == null)
                return;
            // An empty result from the popup ends the save without writing anything.
            string path = (string)await Navigation.ShowPopupAsync(new SimplePopup());
            if (path == "")
                return;
            // The comparison is case-sensitive, so a name ending in ".CSV" is refused.
            if (Path.GetExtension(path) != ".csv")
            {
                // The binary format is the flight app's own and is not known here.
                DependencyService.Get<IMessage>().LongAlert("Only CSV missions can be saved");
                return;
            }

            string header = "latitude,longitude,altitude(m),heading(deg),curvesize(m),rotationdir,gimbalmode,gimbalpitchangle";
            // i runs from 1 to 15, adding 15 actiontype/actionparam pairs, which is 30 columns.
            for (int i = 1; i < 16; i++)
                header += ",actiontype" + i + ",actionparam" + i;
            header += ",altitudemode,speed(m/s),poi_latitude,poi_longitude,poi_altitude(m),poi_altitudemode,photo_timeinterval,photo_distinterval";

            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.WriteLine(header);
                // Y is written first as latitude and X as longitude, both with the invariant
                // culture so decimals keep a dot. The text from wp_line() is appended with no
                // separator added here.
                foreach (Pth wp in p.waypoints)
                    sw.WriteLine(wp.wp.Y.ToString(CultureInfo.InvariantCulture) + "," + wp.wp.X.ToString(CultureInfo.InvariantCulture) + wp.wp_line());
            }
            // This runs after the using block has closed the writer, so the file is complete when
            // it is handed on.
            DependencyService.Get<IMessage>().SaveFile(path);
        }

        /// <summary>
        /// The plan over the corners in eArea with the current profile, or null after the toast
        /// "Wrong area" when a corner doesn't parse or there are fewer than three.
        /// </summary>
        Plan plan()
        {
            List<Coordinate> corners = new List<Coordinate>();
            // Null text counts as empty. A trailing '\r' from CRLF input is accepted because
            // NumberStyles.Float allows trailing white space.
            foreach (string line in (eArea.Text ?? "").Split('\n'))
            {
                if (line.Trim() == "")
                    continue;
                string[] ll = line.Split(',');
                // Each line must be exactly "lat,lon". For example, "48.1,11.5" becomes
                // Coordinate(11.5, 48.1), with longitude as X.
                if (ll.Length != 2
                    || !double.TryParse(ll[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                    || !double.TryParse(ll[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
                {
                    // One bad line discards every corner, so the count drops below three and the
                    // whole area is rejected rather than partly used.
                    corners.Clear();
                    break;
                }
                corners.Add(new Coordinate(lon, lat));
            }
            if (corners.Count < 3)
            {
                CrossToast.Current.Show("Wrong area", false);
                return null;
            }
            return new Plan(corners, s.d);
        }
    }
}
