/*
 * Builds the app shell, whose layout InitializeComponent loads from its XAML markup.
 */
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;

namespace traintracker;

public partial class AppShell : Shell
{
	public AppShell()
	{
		InitializeComponent();
	}
}
