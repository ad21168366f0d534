// Stand-in for the toast plugin (not served here): shows a toast the one way this machine can,
// by writing the message to the console.
using System;

namespace Plugin.Toast
{
    public static class CrossToast
    {
        public static Toast Current { get; } = new Toast();
    }

    public class Toast
    {
        public void Show(string message, bool isLong)
        {
            Console.WriteLine("Toast: " + message);
        }
    }
}
