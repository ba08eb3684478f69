/*
 * Shows a page of Luxembourg town buttons and opens the schedule page for whichever town is
 * tapped. A tap shows a toast, appends "-Luxembourg" to the button's text and pushes MainPage
 * modally with that name and the injected configuration. Press and release handlers swap the
 * button's colours while it is held.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Configuration;



namespace traintracker;
public partial class luxembourg : ContentPage
{
    /// <summary>
    /// Kept only to pass on to each MainPage opened from a town button.
    /// </summary>
    private readonly IConfiguration _configuration;

    public luxembourg(IConfiguration configuration)
    {
        InitializeComponent();
        _configuration = configuration;
        BindingContext = new luxViewModel();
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

            // The button label is the town, so a button labelled Foo opens MainPage with
            // "Foo-Luxembourg".
            string town = b.Text;

            // Awaiting the toast means navigation starts only after Show finishes.
            await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);

            town = town + "-Luxembourg";

            await Navigation.PushModalAsync(new MainPage(_configuration,town));
        }
        catch
        {
        }
    }

    protected void onButtonPressed(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        // Highlight colours while pressed; the released handler resets both properties.
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");
    }



    protected void onButtonReleased(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");
    }

    public async Task ShowMessage(string message)
    {
        var cts = new CancellationTokenSource();
        ToastDuration duration = ToastDuration.Long;
        double fontSize = 20;

        await Toast.Make(message, duration, fontSize).Show(cts.Token);
    }
}
