namespace traintracker;

// not joined yet: the board of Belgium.
public partial class MainPage : ContentPage
{
    public Task<bool> dispBelgiumDepArr() => Task.FromResult(false);
}
