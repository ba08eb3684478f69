/*
 * Lists French towns as buttons and opens the schedule page for whichever town is tapped. The town
 * button shows a long toast, appends "-France" to the button text and pushes MainPage modally,
 * passing on the configuration this page received. The press and release handlers swap the
 * button's colours while it is held. Return pops this modal page, and Exit quits the app.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Configuration;

namespace traintracker;

public partial class france : ContentPage
{

    /// <summary>
    /// Held only so it can be handed to each MainPage this page opens.
    /// </summary>
    private readonly IConfiguration _configuration;
    public france(IConfiguration configuration)
	{
		InitializeComponent();
        _configuration = configuration;
        BindingContext = new franceViewModel(); // Set BindingContext

    }


    private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
    {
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
        try
        {
        string town;
        // The cast assumes the handler is wired only to Button controls.
        var btn = (Button)sender;    //Get the Button Object reference
        town = btn.Text;
        await ShowMessage("Please wait - Do not press any other Button - Extracting schedules for " + town);
        // For example, "Lyon" becomes "Lyon-France" before it is handed to MainPage.
        town = town + "-France";
        await Navigation.PushModalAsync(new MainPage(_configuration, town));
        }
        catch 
        {

        }
    }

    protected void onButtonPressed(System.Object sender, System.EventArgs e)
    {
        var b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("#ffe4df");
        b.TextColor = Color.FromArgb("#ff2800");

    }
    protected void onButtonReleased(System.Object sender, System.EventArgs e)
    {
        var b = (Button)sender;
        b.BackgroundColor = Color.FromArgb("2800ff");
        b.TextColor = Color.FromArgb("#ffffff");

    }
 

    public async Task ShowMessage(string message)
    {
        var cancellationTokenSource = new CancellationTokenSource();
        // The 20 is the toast's text size.
        var toast = Toast.Make(message, ToastDuration.Long, 20);
        await toast.Show(cancellationTokenSource.Token);
    }

}
