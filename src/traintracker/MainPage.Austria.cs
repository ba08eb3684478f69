namespace traintracker;

// not joined yet: the board of Austria.
public partial class MainPage : ContentPage
{
    public Task<bool> dispAustrianTrains() => Task.FromResult(false);
}
