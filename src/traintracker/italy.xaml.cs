/*
 * Shows Italian towns as labels and buttons; tapping one appends "-Italy" to its text and opens
 * MainPage modally with the injected configuration and that query. Press and release handlers swap
 * a button's colours for visual feedback, and the return and exit handlers pop this modal page or
 * quit the app. Any exception while opening MainPage is caught and dropped, so the page stays as
 * it was.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using HtmlAgilityPack;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Graphics;                     // Color
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Threading.Tasks;


namespace traintracker;

public partial class italy : ContentPage
{
    /// <summary>
    /// Kept only to hand on to each MainPage this page opens.
    /// </summary>
    private readonly IConfiguration _configuration;

    public italy(IConfiguration configuration)
    {
        InitializeComponent();
        _configuration = configuration;
        BindingContext = new italyViewModel();
    }

    protected async void onLabelTapped(object sender, EventArgs e)
    {
        try
        {
            string townToQuery = ((Label)sender).Text;
            // For example, a label reading "Roma" yields the query "Roma-Italy".
            townToQuery += "-Italy";
            await Navigation.PushModalAsync(new MainPage(_configuration, townToQuery));
        }
        catch { }
    }
    protected async void onReturnClicked(object sender, EventArgs e)
    {
        // Goes back to the main page that opened this page.
        await Navigation.PopModalAsync();
    }
    protected void onExitClicked(object sender, EventArgs e)
    {
        Application.Current?.Quit();
    }
    protected async void btnTownClicked(object sender, EventArgs e)
    {
        try
        {
            Button b = (Button)sender;
            string town = b.Text;
            // The toast names the town before the suffix is added.
            await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);
            town += "-Italy";
            await Navigation.PushModalAsync(new MainPage(_configuration, town));
        }
        catch { }
    }
    protected void onButtonPressed(Object sender, EventArgs args)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");
    }
    protected void onButtonReleased(Object sender, EventArgs args)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");
    }
    public async Task ShowMessage(string message)
    {
        // Long duration, with text size 20.
        var toast = Toast.Make(message, ToastDuration.Long, 20);
        var cancellationTokenSource = new CancellationTokenSource();
        await toast.Show(cancellationTokenSource.Token);
    }
}
