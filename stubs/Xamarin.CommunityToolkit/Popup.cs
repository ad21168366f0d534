// Stand-in for Xamarin.CommunityToolkit (the package is not served here): a popup whose XAML
// content is its Content and that closes with Dismiss(result). Called members only.
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.UI.Views")]

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        internal readonly TaskCompletionSource<object> result = new TaskCompletionSource<object>();

        public View Content { get; set; }

        public void Dismiss(object result)
        {
            if (Extensions.NavigationExtensions.Shown == this)
                Extensions.NavigationExtensions.Shown = null;
            this.result.TrySetResult(result);
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.UI.Views;

    public static class NavigationExtensions
    {
        /// <summary>
        /// The popup on screen. There is no screen here, so the start and the tests read it here
        /// to tap its buttons.
        /// </summary>
        public static Popup Shown { get; internal set; }

        /// <summary>
        /// Shows the popup until Dismiss; the task gives the result that Dismiss was given.
        /// </summary>
        public static Task<object> ShowPopupAsync(this INavigation navigation, Popup popup)
        {
            Shown = popup;
            return popup.result.Task;
        }
    }
}
