/*
 * Holds one named drone and camera profile: mission parameters such as overlaps, photo interval,
 * height, speeds, buffer and gimbal angle, together with the camera's image size, focal length and
 * sensor dimensions. A new instance starts with every default filled in.
 */
namespace AtomicMapper {
    public class MySettings {
        public string name { get; set; } = "DJI Air 2s";
        public double horizOverlap { get; set; } = 0.8;
        public double vertOverlap { get; set; } = 0.8;
        public double photoInterval { get; set; } = 2;
        public double height { get; set; } = 45;
        public double speed { get; set; } = 3.5;
        public double maxSpeed { get; set; } = 5;
        public int buffer { get; set; } = 6;
        public int rolling { get; set; } = 51;
        public bool showPoints { get; set; }
        public int gimbal { get; set; } = -90;
        public bool noPhotos { get; set; } = true;
        public bool mode4 { get; set; } = true;
        public int mode5 { get; set; } = 1;
        public int imgWidth { get; set; } = 5472;
        public int imgHeight { get; set; } = 3648;
        public double cameraFocal { get; set; } = 8.8;
        public double sensorWidth { get; set; } = 13.2;
        public double sensorHeight { get; set; } = 8.8;
        /// <summary>
        /// Set.setDefault sets this true for the profile whose name matches and false for all
        /// others, and Set.d returns the first profile with it set.
        /// </summary>
        public bool isDefault { get; set; } = true;
    }
}
