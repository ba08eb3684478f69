/*
 * Creates each window the platform requests, with a new AppShell as its root page.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;

namespace traintracker;

public partial class App : Application
{
    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new AppShell());
    }
}
