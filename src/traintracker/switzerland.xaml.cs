/*
 * Lets the user pick a Swiss town: each town button shows a toast, then opens MainPage modally
 * with the shared configuration and the button text suffixed with "-Switzerland". Press and
 * release handlers recolour whichever button raised them, return pops this modal page, and exit
 * quits the application.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace traintracker;

public partial class switzerland : ContentPage
{

    /// <summary>
    /// Received once in the constructor and passed unchanged to every MainPage this page opens.
    /// </summary>
    private readonly IConfiguration _configuration;

    public switzerland(IConfiguration configuration)
	{
        InitializeComponent();
        _configuration = configuration;
		BindingContext = new swissViewModel();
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
            // The cast expects a Button sender; any exception here or later is swallowed by the
            // empty catch.
            Button button = (Button)sender;
            string town = button.Text;
            await this.ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);
            // The suffix is added after the toast, so "Bern" is shown as typed but sent as
            // "Bern-Switzerland".
            town = town + "-Switzerland";
            await Navigation.PushModalAsync(new MainPage(_configuration, town));
        }
        catch { }
    }
    protected void onButtonPressed(object sender, EventArgs e)
    {
        Button button = (Button)sender;
        button.BackgroundColor = Color.FromArgb("#ffe4df");
        button.TextColor = Color.FromArgb("#ff2800");
    }

    protected void onButtonReleased(object sender, EventArgs e)
    {
        Button button = (Button)sender;
        button.BackgroundColor = Color.FromArgb("2800ff");
        button.TextColor = Color.FromArgb("#ffffff");
    }

    public async Task ShowMessage(string message)
    {
        // The token is never cancelled here, so the toast runs for its full Long duration.
        var cancellationTokenSource = new CancellationTokenSource();
        var toast = CommunityToolkit.Maui.Alerts.Toast.Make(message, CommunityToolkit.Maui.Core.ToastDuration.Long, 20);
        await toast.Show(cancellationTokenSource.Token);
    }
}
