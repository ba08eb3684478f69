using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Android;
using Microsoft.Maui.Media;
using traintracker.API;
using traintracker.Info;
using traintracker.Pages;
using Color = Microsoft.Maui.Graphics.Color;

namespace traintracker
{
    public partial class MainPage : ContentPage
    {
    }
}
