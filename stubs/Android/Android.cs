// Plain stand-in for the Android device and Mono.Android (neither can be had here), with only
// what the Android head calls. Shared storage is /storage/emulated/0, as on a phone.
using System;
using System.IO;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Content
{
    public class Context { }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File ExternalStorageDirectory { get; } = new Java.IO.File("/storage/emulated/0");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(Path.Combine(ExternalStorageDirectory.AbsolutePath, type));
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = path; }
        public string AbsolutePath { get; }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public static class Application
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        /// <summary>
        /// Starts an activity as Android does: the device makes its storage folders, creates the
        /// activity and calls OnCreate with no saved state.
        /// </summary>
        public static T Launch<T>() where T : Activity, new()
        {
            Directory.CreateDirectory(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath);
            var activity = new T();
            Application.Context = activity;
            activity.OnCreate(null);
            return activity;
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        // The stand-in device grants every permission asked for.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Console.WriteLine("Granted: " + string.Join(", ", permissions));
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        string text;

        public static Toast MakeText(Content.Context context, string text, ToastLength duration)
        {
            return new Toast { text = text };
        }

        // There is no screen: a toast is shown on the console.
        public void Show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }
}

namespace Android.Media
{
    public static class MediaScannerConnection
    {
        public interface IOnScanCompletedListener { }

        public static void ScanFile(Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            foreach (var path in paths)
                Console.WriteLine("Media scanned: " + path);
        }
    }
}
