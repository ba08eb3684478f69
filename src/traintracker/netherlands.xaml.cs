/*
 * Page of Netherlands town buttons: tapping one shows a toast, then opens MainPage modally with
 * the shared configuration and the button text suffixed "-Netherlands", so "Delft" becomes
 * "Delft-Netherlands". Press and release handlers swap button colours as tap feedback, and the
 * other buttons close this modal page or quit the app.
 */
using Microsoft.Extensions.Configuration;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace traintracker;
public partial class netherlands : ContentPage
{
    /// <summary>
    /// Kept only to pass on to each MainPage this page opens.
    /// </summary>
    private readonly IConfiguration _configuration;
    public netherlands(IConfiguration configuration) 
    {
        InitializeComponent();
        _configuration = configuration;
        BindingContext = new hollandViewModel();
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
        try {
            Button b = (Button)sender;
            string town = b.Text;
            await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);
            // The suffix is added after the toast, so the message shows the bare town name.
            town = town + "-Netherlands";
            // Runs only after the toast call has completed.
            await Navigation.PushModalAsync(new MainPage(_configuration, town));
        } catch {
        }
    }
    protected void onButtonPressed(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        // These colours stay until onButtonReleased resets them.
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");
    }
    protected void onButtonReleased(object sender, EventArgs e)
    {
        Button b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");
    }
    ///<summary> This will be a temp pop with changable message that returns to here   </summary>
    public async Task ShowMessage(string message)
    {
        // The token is never cancelled, so the toast runs for its full long duration.
        var cts = new CancellationTokenSource();
        ToastDuration duration = ToastDuration.Long;
        double fontSize = 20;
        var toast = Toast.Make(message, duration, fontSize);
        await toast.Show(cts.Token);
    }
}
