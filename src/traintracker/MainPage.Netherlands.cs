namespace traintracker;

// not joined yet: the board of Netherlands.
public partial class MainPage : ContentPage
{
    public Task<bool> dispNetherlandsDepArr() => Task.FromResult(false);
}
