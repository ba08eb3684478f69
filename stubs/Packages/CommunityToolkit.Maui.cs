// Stand-in for the CommunityToolkit.Maui package (not served here): only the members the app calls.
// Where a device would show or play something, it prints one line on standard output.
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder unchanged; the package's own extension registers its handlers and
        /// services on the builder.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration { Short, Long }

    public interface IToast
    {
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public class Toast : IToast
    {
        public string Text { get; private init; } = string.Empty;
        public ToastDuration Duration { get; private init; }
        public double TextSize { get; private init; }

        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
            new Toast { Text = message, Duration = duration, TextSize = textSize };

        public Task Show(CancellationToken token = default)
        {
            // Completes at once and ignores the token, Duration and TextSize. The package's Toast
            // stays on screen for the chosen duration, and its token can cancel the showing.
            Console.WriteLine("TOAST " + Text);
            return Task.CompletedTask;
        }
    }
}

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty =
            BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

        public bool CanBeDismissedByTappingOutsideOfPopup
        {
            get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
            set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
        }
    }

    public class MediaSource
    {
        public string Path { get; private init; } = string.Empty;

        public static MediaSource FromResource(string path) => new() { Path = path };
        public static MediaSource FromFile(string path) => new() { Path = path };

        public override string ToString() => Path;
    }

    /// <summary>Plays by printing the source it plays, then raises MediaEnded as a finished sound does.</summary>
    public class MediaElement : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement));

        public MediaSource? Source
        {
            get => (MediaSource?)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public event EventHandler? MediaEnded;

        public void Play()
        {
            if (Source == null)
            {
                return;
            }
            Console.WriteLine("MEDIA plays " + Source);
            MediaEnded?.Invoke(this, EventArgs.Empty);
        }
    }
}
