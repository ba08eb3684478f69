using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using RestEase;

namespace traintracker;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : ContentPage
{
}
