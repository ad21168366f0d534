/*
 * Checks rules that need no page: the fixed CSV layout of one waypoint line, how a Set tracks its
 * default profile, and the flight a Plan builds over one square in each route mode, traced with
 * the default profile's numbers.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using Xunit;

namespace AtomicMapper.Tests
{
    public class RulesTests
    {
        [Fact]
        public void WpLineKeepsItsColumnsAndDotDecimals()
        {
            var before = CultureInfo.CurrentCulture;
            // Polish formatting writes decimals with a comma, which would split 45.5 into two
            // fields; the line must keep dots and 45 columns under any culture.
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                var p = new Pth { wp = new Coordinate(19.5, 50.25), altitude = 45.5, heading = 270, gimbalmode = 2, gimbalpitch = -90, speed = 3.5, photo_time = 2.5 };
                string[] cols = p.wp_line().Split(',');

                Assert.Equal(45, cols.Length);
                // The empty first field means the line starts with a comma; altitude and heading
                // follow, as the CSV header in JobsTests names them.
                Assert.Equal(new[] { "", "45.5", "270", "0.2", "0", "2", "-90", "-1", "0" }, cols.Take(9));
                // fourteen empty action pairs after the first one
                for (int i = 9; i < 37; i += 2)
                    Assert.Equal(new[] { "-1", "0" }, new[] { cols[i], cols[i + 1] });
                // Nine fields, then fourteen pairs, then these eight make 45; the last two are the
                // photo time and distance intervals.
                Assert.Equal(new[] { "0", "3.5", "0", "0", "0", "0", "2.5", "0" }, cols.Skip(37));
            }
            finally
            {
                CultureInfo.CurrentCulture = before;
            }
        }

        [Fact]
        public void SetFindsAndMovesTheDefault()
        {
            var s = new Set();
            Assert.Null(s.d);
            Assert.True(s.isUnique("A"));
            // checkDefaultSet is expected to be true while no profile is marked default, and false
            // once one is.
            Assert.True(s.checkDefaultSet());

            var a = new MySettings { name = "A", isDefault = false };
            var b = new MySettings { name = "B", isDefault = false };
            s.settings.Add(a);
            s.settings.Add(b);
            Assert.True(s.checkDefaultSet());
            Assert.Null(s.d);

            s.setDefault(b);
            Assert.Same(b, s.d);
            Assert.False(s.checkDefaultSet());
            s.setDefault(a);
            Assert.Same(a, s.d);
            // setDefault clears the old default's flag.
            Assert.False(b.isDefault);

            Assert.False(s.isUnique("B"));
            // Names are compared case-sensitively, so b differs from B.
            Assert.True(s.isUnique("b"));
        }
    
        // About 200 x 199 m: 15 photo lines 13.5 m apart with the default profile.
        static Plan Square(bool mode4, int mode5, bool noPhotos)
        {
            var corners = new List<Coordinate> { new Coordinate(19, 50), new Coordinate(19.0028, 50), new Coordinate(19.0028, 50.0018), new Coordinate(19, 50.0018) };
            return new Plan(corners, new MySettings { mode4 = mode4, mode5 = mode5, noPhotos = noPhotos });
        }

        [Fact]
        public void PlanPutsWaypointsOnEveryLineByMode()
        {
            var two = Square(false, 0, true);
            var four = Square(true, 0, true);
            var all = Square(true, 1, true);
            // y runs 6.75, 20.25, … 195.75 m; 209.25 passes the 198.97 m top, so there are 15
            // lines.
            Assert.Equal(15, two.lines.Count);
            Assert.All(two.lines, l => Assert.Equal(2, l.coords.Count));
            Assert.All(four.lines, l => Assert.Equal(4, l.coords.Count));
            // 200.35 m between the area points, a point every 3.5 m/s x 2 s
            Assert.All(all.lines, l => Assert.Equal(4 + 28, l.coords.Count));
            // Steps of 7 m fall at 7 … 196 m, giving 28 points, so each line has 32 waypoints, 480
            // in all.
            Assert.Equal(15 * 32, all.waypoints.Count);

            // west to east, then back; the area points are the corners' longitudes
            Assert.Equal(new[] { 19, 19.0028 }, four.lines[0].coords.Skip(1).Take(2).Select(c => System.Math.Round(c.X, 6)));
            Assert.True(four.lines[1].coords[0].X > four.lines[1].coords[3].X);
            Assert.Equal(new double[] { 90, 90, 90, 90, 270 }, four.waypoints.Take(5).Select(w => w.heading));
            Assert.All(four.waypoints, w => Assert.Equal((45, -90, 2), (w.altitude, w.gimbalpitch, w.gimbalmode)));
        }

        [Fact]
        public void PlanPhotographsOnlyTheLegsItShould()
        {
            var four = Square(true, 0, true);
            // With 4 WP only the leg from area entry to exit is timed at 3.5 m/s; the buffers and,
            // with noPhotos, the turn are flown at 5 m/s with no photos.
            Assert.Equal(new double[] { 0, 2, 0, 0, 0, 2, 0, 0 }, four.waypoints.Take(8).Select(w => w.photo_time));
            Assert.Equal(new double[] { 5, 3.5, 5, 5 }, four.waypoints.Take(4).Select(w => w.speed));

            // 2 WP, no photos at turns: the whole line is photographed, the turn is not
            var two = Square(false, 0, true);
            Assert.Equal(new double[] { 2, 0, 2, 0 }, two.waypoints.Take(4).Select(w => w.photo_time));
            Assert.Equal(3374, two.info.dist, 0);
            // 3374.3 m less 14 turns of 13.5 m leaves about 3185.3 m photographed; dividing by 7 m
            // per photo gives 455.05, rounded up to 456.
            Assert.Equal(456, two.info.number);

            // photos at turns: every leg is photographed; the last waypoint has none
            var turns = Square(false, 0, false);
            Assert.All(turns.waypoints.Take(29), w => Assert.Equal((2.0, 3.5), (w.photo_time, w.speed)));
            Assert.Equal((0.0, 5.0), (turns.waypoints[29].photo_time, turns.waypoints[29].speed));
            // With the turns photographed too, 3374.3 / 7 = 482.05, which rounds up to 483.
            Assert.Equal(483, turns.info.number);
            Assert.Equal(turns.info.dist / 3.5, turns.info.time, 6);
        }
    }
}
