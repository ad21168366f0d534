using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace AtomicMapper {
    /// <summary>
    /// The flight over a survey area, from its corners (X = longitude, Y = latitude) and one
    /// profile: photo lines across the area, their waypoints and the flight info.
    /// </summary>
    class Plan {
        public List<photoline> lines = new List<photoline>();
        public List<Pth> waypoints = new List<Pth>();
        public InfoT info = new InfoT();

        // Metres are measured east and north of the first corner.
        readonly Coordinate origin;
        readonly double metresPerLon;
        const double metresPerLat = 110540;

        public Plan(List<Coordinate> corners, MySettings st) {
            origin = corners[0];
            metresPerLon = 111320 * Math.Cos(origin.Y * Math.PI / 180);

            info.gsd = st.sensorWidth * st.height * 100 / (st.cameraFocal * st.imgWidth);
            info.groundWidth = info.gsd * st.imgWidth / 100;
            info.groundHeight = info.gsd * st.imgHeight / 100;

            GeometryFactory factory = new GeometryFactory();
            List<Coordinate> ring = corners.Select(toMetres).ToList();
            ring.Add(ring[0]);
            Polygon area = factory.CreatePolygon(ring.ToArray());
            info.area = area.Area;

            // Each photo line in flight order: its start, where it enters the area, where it
            // leaves it, its end; every second line is flown east to west.
            List<Coordinate[]> metric = new List<Coordinate[]>();
            Envelope env = area.EnvelopeInternal;
            double spacing = info.groundWidth * (1 - st.horizOverlap);
            for (double y = env.MinY + spacing / 2; y <= env.MaxY; y += spacing) {
                Geometry cut = area.Intersection(factory.CreateLineString(new[] {
                    new Coordinate(env.MinX - 1, y), new Coordinate(env.MaxX + 1, y) }));
                if (cut.IsEmpty)
                    continue;
                Envelope c = cut.EnvelopeInternal;
                Coordinate[] m = {
                    new Coordinate(c.MinX - st.buffer, y), new Coordinate(c.MinX, y),
                    new Coordinate(c.MaxX, y), new Coordinate(c.MaxX + st.buffer, y) };
                if (metric.Count % 2 == 1)
                    Array.Reverse(m);
                metric.Add(m);
            }

            Pth template = new Pth { altitude = st.height, gimbalpitch = st.gimbal, gimbalmode = 2 };
            List<Coordinate> path = new List<Coordinate>();
            for (int i = 0; i < metric.Count; i++) {
                Coordinate[] m = metric[i];
                // 2 WP: the ends; 4 WP: also the area points; all WP: also a point every
                // speed x photoInterval m between the area points.
                List<Coordinate> pts = new List<Coordinate> { m[0] };
                if (st.mode4) {
                    pts.Add(m[1]);
                    if (st.mode5 == 1) {
                        double step = st.speed * st.photoInterval;
                        double len = m[1].Distance(m[2]);
                        for (double d = step; d < len; d += step)
                            pts.Add(new Coordinate(m[1].X + (m[2].X - m[1].X) * d / len, m[1].Y));
                    }
                    pts.Add(m[2]);
                }
                pts.Add(m[3]);

                photoline line = new photoline();
                for (int j = 0; j < pts.Count; j++) {
                    // Photos along the area part of the line (the whole line with 2 WP), and on
                    // the turn to the next line unless noPhotos; the last waypoint has no leg.
                    bool photo = j < pts.Count - 1
                        ? !st.mode4 || (j > 0 && j < pts.Count - 2)
                        : i < metric.Count - 1 && !st.noPhotos;
                    Pth p = template.Clone();
                    p.wp = toDegrees(pts[j]);
                    p.heading = i % 2 == 0 ? 90 : 270;
                    p.photo_time = photo ? st.photoInterval : 0;
                    p.speed = photo ? st.speed : st.maxSpeed;
                    line.coords.Add(p.wp);
                    waypoints.Add(p);
                    path.Add(pts[j]);
                }
                lines.Add(line);
            }

            double photographed = 0;
            for (int k = 0; k + 1 < path.Count; k++) {
                double leg = path[k].Distance(path[k + 1]);
                info.dist += leg;
                info.time += leg / waypoints[k].speed;
                if (waypoints[k].photo_time > 0)
                    photographed += leg;
            }
            info.number = (int)Math.Ceiling(photographed / (st.speed * st.photoInterval));
            info.speed = st.speed;
            info.speedkm = st.speed * 3.6;
            info.rolling = st.speed * st.rolling / 1000 / (info.gsd / 100);
            info.rolling2 = st.speed * st.rolling / 10;
            info.vertoverlap = st.vertOverlap;
            info.photoinv = st.photoInterval;
        }

        Coordinate toMetres(Coordinate c) {
            return new Coordinate((c.X - origin.X) * metresPerLon, (c.Y - origin.Y) * metresPerLat);
        }

        Coordinate toDegrees(Coordinate m) {
            return new Coordinate(origin.X + m.X / metresPerLon, origin.Y + m.Y / metresPerLat);
        }
    }
}
