/*
 * Registers ExternalStorageAndroid with the Xamarin.Forms dependency service, so shared code that
 * resolves IExternalStorage gets Android storage paths and can ask for write permission through
 * MainActivity.Current.
 */
using Xamarin.Forms;

[assembly: Dependency(typeof(AtomicMapper.Droid.ExternalStorageAndroid))]
namespace AtomicMapper.Droid
{
    public class ExternalStorageAndroid : IExternalStorage
    {
        public string GetPath()
        {
            return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        }

        /// <summary>
        /// 1: the Download folder; 2: the shared storage root that app-relative paths go under.
        /// </summary>
        public string GetFullPath(int folder)
        {
            // Any value other than 1, including 2, falls through to the storage root.
            if (folder == 1)
                return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            return GetPath();
        }

        public void Mediawrite()
        {
            MainActivity.Current.RequestPermissions(new[] { Android.Manifest.Permission.WriteExternalStorage }, 0);
        }
    }
}
