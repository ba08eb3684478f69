namespace traintracker;

// not joined yet: the boards of France, Germany, Belgium, the Netherlands, Italy and Austria.
public partial class MainPage : ContentPage
{
    public Task<bool> dispSNCFDepArr() => Task.FromResult(false);
    public Task<bool> dispDbahnDepArr() => Task.FromResult(false);
    public Task<bool> dispBelgiumDepArr() => Task.FromResult(false);
    public Task<bool> dispNetherlandsDepArr() => Task.FromResult(false);
    public Task<bool> displayItalianTrains() => Task.FromResult(false);
    public Task<bool> dispAustrianTrains() => Task.FromResult(false);
}
