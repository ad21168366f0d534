/*
 * Holds an integer mode, which starts at 1, and a text string.
 */
namespace AtomicMapper
{
    class PickMode
    {
        public int mode { get; set; } = 1;
        public string text { get; set; } = "";
    }
}
