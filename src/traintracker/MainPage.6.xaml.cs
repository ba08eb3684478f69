using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Media;
using Color = Microsoft.Maui.Graphics.Color;

namespace traintracker
{
    public partial class MainPage : ContentPage
    {
    }
}
