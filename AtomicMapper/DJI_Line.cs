/*
 * Models the data for a survey flight plan. photoline pairs a list of coordinates with a done
 * flag. Pth holds one waypoint's settings: altitude, heading, turn, gimbal, action slots, speed,
 * point of interest and photo interval. wp_line flattens these into one comma-separated row that
 * uses "." as the decimal separator. Clone gives a shallow copy for reuse as a waypoint template;
 * the copy shares the same wp Coordinate object with its source.
 */
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Globalization;

namespace AtomicMapper {
    /// <summary>
    /// Coordinate list that starts empty, with a done flag that starts false.
    /// </summary>
    class photoline {
        public bool done = false;
        public List<Coordinate> coords = new List<Coordinate>();
    }

    class Pth {
        public Coordinate wp { get; set; }
        public double altitude { get; set; } = 35;
        public double heading { get; set; }
        public double curvesize { get; set; } = 1;
        // For curved turn * Experimental : Value range [ 0.2 ~ MSPEED] (Unit: m/s).
        public int rotation { get; set; }
        public int gimbalmode { get; set; } // FOLLOW 0 | FOCUS 2 | FREE 1
        public int gimbalpitch { get; set; } // Gimbal Pitch / Unit:° / Available range: [-90 , 25]
        public int actiontype1 { get; set; } = -1; // NO ACTION = -1 , TAKE PHOTO = 0
        public int actiontype2 { get; set; } = -1;
        public int actiontype3 { get; set; } = -1;
        public int actiontype4 { get; set; } = -1;
        public int actiontype5 { get; set; } = -1;
        public int actiontype6 { get; set; } = -1;
        public int actiontype7 { get; set; } = -1;
        public int actiontype8 { get; set; } = -1;
        public int actiontype9 { get; set; } = -1;
        public int actiontype10 { get; set; } = -1;
        public int actiontype11 { get; set; } = -1;
        public int actiontype12 { get; set; } = -1;
        public int actiontype13 { get; set; } = -1;
        public int actiontype14 { get; set; } = -1;
        public int actiontype15 { get; set; } = -1;
        public int actionparam1 { get; set; }
        public int actionparam2 { get; set; }
        public int actionparam3 { get; set; }
        public int actionparam4 { get; set; }
        public int actionparam5 { get; set; }
        public int actionparam6 { get; set; }
        public int actionparam7 { get; set; }
        public int actionparam8 { get; set; }
        public int actionparam9 { get; set; }
        public int actionparam10 { get; set; }
        public int actionparam11 { get; set; }
        public int actionparam12 { get; set; }
        public int actionparam13 { get; set; }
        public int actionparam14 { get; set; }
        public int actionparam15 { get; set; }
        public int altmode { get; set; } // FALSE = Height Over takeoff Point , TRUE= Elipsoid Height (WGS84)
        public double speed { get; set; }
        public int counter { get; set; } = -1;
        public double poi_lat { get; set; }
        public double poi_lon { get; set; }
        public double poi_alt { get; set; }
        public int poi_altmode { get; set; }// FALSE = Height Over takeoff Point , TRUE= Elipsoid Height (WGS84)
        public double photo_time { get; set; }
        public double photo_dist { get; set; }

        /// <summary>
        /// MemberwiseClone copies every property value, but wp is a reference to a Coordinate
        /// object, so changing its X or Y through one copy shows in the other.
        /// </summary>
        public Pth Clone() {
            return (Pth)this.MemberwiseClone();
        }

        /// <summary>
        /// Every value is preceded by a comma, so the string begins with "," and has no column
        /// before altitude. A row has 44 values: 6 flight and gimbal columns, 15 action type/param
        /// pairs, then 8 mode, speed, point-of-interest and photo columns.
        /// </summary>
        public string wp_line() {
            // Fixing the separator to "." keeps numbers like 35.5 from being written as "35,5"
            // under cultures that use a comma, which would shift every later column.
            NumberFormatInfo nfi = new NumberFormatInfo {
                NumberDecimalSeparator = ".",
                NumberDecimalDigits = 8
            };

            string sz = "," + altitude.ToString(nfi);
            sz += "," + heading.ToString(nfi);
            // The third column is always the constant 0.2.
            sz += ",0.2";
            sz += "," + rotation.ToString(nfi);
            sz += "," + gimbalmode.ToString(nfi);
            sz += "," + gimbalpitch.ToString(nfi);
            sz += "," + actiontype1.ToString();
            sz += "," + actionparam1.ToString();

            // i runs from 2 to 15, so 14 "-1,0" pairs follow action slot 1, and slots 2–15 are
            // always written as no action.
            for (int i = 2; i < 16; i++) {
                sz += ",-1";
                sz += ",0";
            }

            sz += "," + altmode.ToString();
            sz += "," + speed.ToString(nfi);
            sz += "," + poi_lat.ToString(nfi);
            sz += "," + poi_lon.ToString(nfi);
            sz += "," + poi_alt.ToString(nfi);
            sz += "," + poi_altmode.ToString();
            sz += "," + photo_time.ToString(nfi);
            sz += "," + photo_dist.ToString(nfi);
            return sz;
        }
    }
}
