using Android.App;
using Android.Media;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(AtomicMapper.Droid.MessageAndroid))]
namespace AtomicMapper.Droid
{
    public class MessageAndroid : IMessage
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }

        // The media scanner picks the saved file up, so it shows over USB and in other apps.
        public void SaveFile(string fileName)
        {
            MediaScannerConnection.ScanFile(Application.Context, new[] { fileName }, null, null);
        }
    }
}
