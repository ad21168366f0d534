/*
 * Keeps the list of camera profiles and tracks which one is the default through each profile's
 * isDefault flag. InfoT is a plain holder for computed mission figures such as ground sample
 * distance, footprint, distance, time and photo count.
 */
using System.Collections.Generic;
using System.Linq;

namespace AtomicMapper {
    public class InfoT {
        public double gsd { get; set; }
        public double groundWidth { get; set; }
        public double groundHeight { get; set; }
        public double dist { get; set; }
        public double time { get; set; }
        public int number { get; set; }
        public double area { get; set; }
        public double rolling { get; set; }
        public double rolling2 { get; set; }
        public double speedkm { get; set; }
        public double speed { get; set; }
        public double vertoverlap { get; set; }
        public double photoinv { get; set; }
    }

    public class Set {
        public List<MySettings> settings = new List<MySettings>();

        /// <summary>
        /// Returns the first profile with isDefault set, or null when the list is empty or none is
        /// marked.
        /// </summary>
        public MySettings d {
            get {
                return settings.FirstOrDefault(x => x.isDefault == true);
            }
            set { }
        }

        /// <summary>
        /// Matching is by name, so every profile sharing def's name becomes default and all others
        /// are cleared; def itself need not be in the list.
        /// </summary>
        public void setDefault(MySettings def) {
            foreach (MySettings item in settings) {
                if (item.name == def.name) {
                    item.isDefault = true;
                } else {
                    item.isDefault = false;
                }
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive string comparison; returns true for an empty list.
        /// </summary>
        public bool isUnique(string name) {
            foreach (MySettings item in settings) {
                if (item.name == name) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only when no profile is marked default, which is exactly when d returns
        /// null; one or more marked profiles give false.
        /// </summary>
        public bool checkDefaultSet() {
            int c = 0;
            foreach (MySettings item in settings) {
                if (item.isDefault) {
                    c++;
                }
            }
            return c == 0;
        }
    }
}
