/*
 * Private nested node pairing a double with a link to another node.
 */
namespace traintracker;


public partial class MainPage : ContentPage
{
	private sealed class di
	{
		public double delta;
		public di nextentry;
	}
}
