using System.IO.Compression;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

namespace traintracker;

public partial class MainPage : ContentPage
{
    private sealed partial class ds
    {
    }
}
