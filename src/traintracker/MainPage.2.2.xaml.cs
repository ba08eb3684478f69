using Microsoft.Maui.Controls.Xaml;
using trainTracker.Models;


namespace trainTracker;

[XamlFilePath("MainPage.xaml")]
public partial class MainPage : ContentPage
{
	public MainPage()
	{
		InitializeComponent();
		// Set after InitializeComponent; getter-only, so the constructor is the only place to
		// assign it.
		DetailPosition = new Point(0, 40);
	}

	public Point DetailPosition { get;  }

	public Transaction SelectedTransaction { get;  }
}
