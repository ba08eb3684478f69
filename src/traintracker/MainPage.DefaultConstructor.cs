/*
 * Builds the main page from its XAML and fixes the detail position at (0, 40).
 */
using Microsoft.Maui.Controls.Xaml;
using traintracker.Models;


namespace traintracker;

public partial class MainPage : ContentPage
{
	public MainPage()
	{
		InitializeComponent();
		DetailPosition = new Point(0, 40);
	}

	/// <summary>
	/// Get-only, so only a constructor can assign it.
	/// </summary>
	public Point DetailPosition { get;  }

	public Transaction SelectedTransaction { get;  }
}
