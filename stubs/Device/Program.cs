// The stand-in phone: starts the app's main activity as Android does and prints the title of the
// page on screen.
using System;
using Xamarin.Forms;

Android.App.Activity.Launch<AtomicMapper.Droid.MainActivity>();
Console.WriteLine(((NavigationPage)Application.Current.MainPage).CurrentPage.Title);
