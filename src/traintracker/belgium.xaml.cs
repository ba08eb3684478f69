using CommunityToolkit.Maui.Alerts;  // Import the Alerts functionality
using CommunityToolkit.Maui.Core;  // Import CommunityToolkit Core classes
using Microsoft.Extensions.Configuration;
using System;
using System.Threading;  // For CancellationToken
using System.Threading.Tasks;

namespace traintracker;

public partial class belgium : ContentPage
{
    private readonly IConfiguration _configuration;

    public belgium(IConfiguration configuration)
    {
        this.InitializeComponent();
        // Assign the configuration
        _configuration = configuration;
        // This replaces the view model created in the XAML.
        BindingContext = new belgiumViewModel();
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

    /// <summary>
    /// Both buttons in every row share this handler, and the button text is the station name.
    /// </summary>
    protected async void btnTownClicked(object sender, EventArgs e)
    {
        Button b = (Button)sender;

        string Town = b.Text;
        // The toast is awaited before navigating, so the notice appears before MainPage starts
        // fetching.
        await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + Town);
        // The suffix is added only after the notice, so the toast shows the bare name and MainPage
        // gets, e.g., "Brussels-Belgium".
        Town = Town + "-Belgium";
        await Navigation.PushModalAsync(new MainPage(_configuration, Town));

    }
    protected void onButtonPressed(object sender, System.EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");

    }
    /// <summary>
    /// Restores the bStyle2 colours that the press handler overrode.
    /// </summary>
    protected void onButtonReleased(object sender, System.EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");


    }
    public async Task ShowMessage(string message)
    {
        // Define the duration of the toast
        var cancellationTokenSource = new CancellationTokenSource();
        var toastDuration = ToastDuration.Long;  // Duration of the toast
        var fontSize = 20.0;

        // Create and show the toast
        var toast = Toast.Make(message, toastDuration, fontSize);

        // Await the showing of the toast
        await toast.Show(cancellationTokenSource.Token);
    }
}
