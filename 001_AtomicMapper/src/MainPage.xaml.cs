using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AtomicMapper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        Set s;

        public MainPage(Set set)
        {
            InitializeComponent();
            s = set;
        }

        public async void OnSettingsClicked(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new PageEdit(s));
        }
    }
}
