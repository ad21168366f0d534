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
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                var p = new Pth { wp = new Coordinate(19.5, 50.25), altitude = 45.5, heading = 270, gimbalmode = 2, gimbalpitch = -90, speed = 3.5, photo_time = 2.5 };
                string[] cols = p.wp_line().Split(',');

                Assert.Equal(45, cols.Length);
                Assert.Equal(new[] { "", "45.5", "270", "0.2", "0", "2", "-90", "-1", "0" }, cols.Take(9));
                // fourteen empty action pairs after the first one
                for (int i = 9; i < 37; i += 2)
                    Assert.Equal(new[] { "-1", "0" }, new[] { cols[i], cols[i + 1] });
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
            Assert.False(b.isDefault);

            Assert.False(s.isUnique("B"));
            Assert.True(s.isUnique("b"));
        }
    }
}
