using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using RestEase;

namespace traintracker;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : ContentPage
{
    public MainPage()
    {
        // Builds the XAML list, whose stations binding needs a BindingContext.
        InitializeComponent();
    }
}
