namespace AtomicMapper
{
    /// <summary>
    /// One entry shown in the file browser; isDir separates folders from files.
    /// </summary>
    public class PathList {
        public string name { get; set; }
        public string path { get; set; }
        public bool isDir { get; set; }
        public string color { get; set; }

    }
}
