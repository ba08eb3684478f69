namespace traintracker;

// not joined yet: the board of Germany.
public partial class MainPage : ContentPage
{
    public Task<bool> dispDbahnDepArr() => Task.FromResult(false);
}
