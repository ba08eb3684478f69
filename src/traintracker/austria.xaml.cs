/*
 * Lists Austrian towns as buttons: tapping one shows a toast, tags the button's label as an
 * Austrian town and opens MainPage modally with it and the injected configuration. Press and
 * release handlers recolor buttons for tap feedback, and the other handlers close this modal page
 * or quit the app.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using HtmlAgilityPack;
using RestEase;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace traintracker;
public partial class austria : ContentPage
{
    private readonly IConfiguration _configuration;
    public austria(IConfiguration configuration)
    {
        InitializeComponent();
        _configuration = configuration;
        BindingContext = new austriaViewModel();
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
        Button b = (Button)sender;
        // The town name comes from the tapped button's own label, so changing a button's text
        // changes the town passed on.
        string town = b.Text;

        await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);
        // The suffix is added after the toast, so "Graz" is shown to the user but "Graz-Austria"
        // goes to MainPage.
        town += "-Austria";

        await Navigation.PushModalAsync(new MainPage(_configuration, town));
    }
    protected void onButtonPressed(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");

    }
    /// <summary>
    /// Undoes the press colors once the finger lifts.
    /// </summary>
    protected void onButtonReleased(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");
    }
    public async Task ShowMessage(string message)
    {
        // The token is never cancelled here, so the toast stays for its full long duration.
        var tokenSource = new CancellationTokenSource();
        ToastDuration duration = ToastDuration.Long;
        var fontSize = 20;
        var toast = Toast.Make(message, duration, fontSize);
        await toast.Show(tokenSource.Token);
    }



} // class
