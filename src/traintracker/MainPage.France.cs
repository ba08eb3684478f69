namespace traintracker;

// not joined yet: the board of France.
public partial class MainPage : ContentPage
{
    public Task<bool> dispSNCFDepArr() => Task.FromResult(false);
}
