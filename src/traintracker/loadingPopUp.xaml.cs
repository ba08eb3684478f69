/*
 * Code-behind for a Community Toolkit popup; it only loads its XAML content.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Maui.Core;

namespace traintracker;

public partial class loadingPopUp : Popup
{
    public loadingPopUp()
	{
        InitializeComponent();
	}
}
