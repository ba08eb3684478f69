/*
 * Shows UK town buttons. Pressing one shows a short toast and then opens MainPage modally with the
 * injected configuration and the button's text tagged "-UK". Other buttons pop this modal page or
 * quit the app, and press/release handlers swap button colours for feedback.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Threading.Tasks;
using System.Threading;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Alerts;

namespace traintracker;

public partial class unitedkingdom : ContentPage
{
    /// <summary>
    /// Passed on unchanged to every MainPage opened from here.
    /// </summary>
    private readonly IConfiguration _configuration;
    public unitedkingdom(IConfiguration configuration)
    {
        InitializeComponent();
        _configuration = configuration;
        BindingContext = new ukViewModel();
    }
    protected async void onReturnClicked(System.Object sender, System.EventArgs e)
    {
        // Goes back to the main page that opened this page.
        await Navigation.PopModalAsync();
    }
    protected void onExitClicked(System.Object sender, System.EventArgs e)
    {
        Application.Current?.Quit();
    }
    protected async void btnTownClicked(System.Object sender, System.EventArgs e)
    {
        // Any exception from the toast or navigation is caught and ignored, so this page simply
        // stays open.
        try
        {
            Button b = (Button)sender;
            string town = b.Text;
            await ShowMessage($"Please wait - Do not press any other Button - Extracting schedules for {town}");
            // For example, a button labelled "York" sends "York-UK" to MainPage.
            town += "-UK";
            await Navigation.PushModalAsync(new MainPage(_configuration, town));
        }
        catch
        {

        }
    }
    protected void onButtonPressed(System.Object sender, System.EventArgs e)
    {
        Button b = (Button)sender;
        // Pressed look, which onButtonReleased replaces when the button is let go.
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");
    }
    protected void onButtonReleased(System.Object sender, System.EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");
    }
    public async Task ShowMessage(string message)
    {
        // Nothing cancels this token, so the toast runs its full Short duration.
        var cancellationTokenSource = new CancellationTokenSource();
        var duration = ToastDuration.Short;
        var fontSize = 20;
        var toast = Toast.Make(message, duration, fontSize);
        await toast.Show(cancellationTokenSource.Token);
    }
}
