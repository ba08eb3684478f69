/*
 * Builds the view for one entry of the departures list: a rounded, bordered card holding a
 * two-column grid, with train details on the left and an alarm control on the right, returned as
 * an object. Local helper functions make captions, bound value labels and wrapping rows, and they
 * share the three text colours declared first. Every value label and the card background bind to
 * the card's binding context, so the item the card displays supplies their data. The alarm image
 * button and a tap on the alarm area both call depAlarmClicked.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace traintracker;

public partial class MainPage : ContentPage
{
    // item template of the departures list
    object LoadDepartureTemplate()
    {
        Color captionColor = Color.FromArgb("#180099");
        Color valueColor = Color.FromArgb("#2800FF");
        Color highlightColor = Color.FromArgb("#D32232");

        // Gives a fixed caption width for each device idiom so the first captions of all rows line
        // up in one column. Any other idiom gets -1, which leaves WidthRequest at MAUI's "no
        // request" value, so the caption sizes to its text.
        double CaptionWidth()
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Phone) return 60;
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet) return 70;
            if (DeviceInfo.Idiom == DeviceIdiom.Desktop) return 80;
            return -1;
        }

        // Only the first caption of a row gets the fixed width and end alignment, so those
        // captions right-align against their values; later captions in the row size to their text.
        Label Caption(string text, bool firstInRow = false)
        {
            var label = new Label
            {
                Text = text,
                TextColor = captionColor,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 4, 0)
            };
            if (firstInRow) {
                label.WidthRequest = CaptionWidth();
                label.HorizontalOptions = LayoutOptions.End;
            }
            return label;
        }

        // The 12-unit right margin separates one caption/value pair from the next caption. The
        // text comes only from the binding path, which resolves against the item in the card's
        // binding context.
        Label Value(string path, Color color, bool bold = false, LineBreakMode? lineBreakMode = null)
        {
            var label = new Label
            {
                TextColor = color,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 12, 0)
            };
            if (bold) label.FontAttributes = FontAttributes.Bold;
            // Only set when given, so the label otherwise keeps its default line break mode.
            if (lineBreakMode != null) label.LineBreakMode = lineBreakMode.Value;
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        // Wrap lets caption/value pairs move to a new line when the row is too narrow instead of
        // being clipped.
        FlexLayout Row(params View[] children)
        {
            var row = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                AlignItems = FlexAlignItems.Center,
                JustifyContent = FlexJustify.Start
            };
            foreach (var child in children) {
                row.Children.Add(child);
            }
            return row;
        }

        object? rowColorConverter = null;
        // Looks in the page's resources first, then the application's. If neither has the key,
        // rowColorConverter stays null and the background binding runs with no converter.
        if (!Resources.TryGetValue("RowColorConverter", out rowColorConverter))
            Application.Current?.Resources.TryGetValue("RowColorConverter", out rowColorConverter);

        var card = new Border
        {
            Padding = new Thickness(6),
            VerticalOptions = LayoutOptions.Fill,
            Stroke = new SolidColorBrush(Color.FromArgb("#2400E5")),
            StrokeThickness = 1,
            Margin = new Thickness(0, 4, 0, 4),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(6) }
        };
        // The binding path "." passes the whole item to the converter, with lvTrainViewDepart as
        // the converter parameter.
        card.SetBinding(VisualElement.BackgroundProperty,
            new Binding(".", converter: rowColorConverter as IValueConverter, converterParameter: lvTrainViewDepart));

        // The Auto column sizes to the alarm control, and the Star column gives all remaining
        // width to the details.
        var grid = new Grid
        {
            ColumnSpacing = 8,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };

        // train details
        var details = new StackLayout
        {
            Spacing = 4,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetColumn(details, 0);

        details.Children.Add(Row(
            Caption("Arr:", true),
            Value("arrivalTime", valueColor),
            Caption("Dep:"),
            Value("depTime", valueColor),
            Caption("Plat:"),
            Value("depPlatform", highlightColor, true),
            Caption("Layover:"),
            Value("layover", highlightColor, true)));

        details.Children.Add(Row(
            Caption("Train:", true),
            Value("trainNumber", valueColor),
            Caption("From:"),
            Value("origin", valueColor, false, LineBreakMode.TailTruncation)));

        details.Children.Add(Row(
            Caption("To:", true),
            Value("desStation", valueColor, false, LineBreakMode.TailTruncation)));

        details.Children.Add(Row(
            Caption("Remarks:", true),
            Value("remarks", valueColor, false, LineBreakMode.WordWrap)));

        grid.Children.Add(details);

        // alarm button
        var alarm = new HorizontalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 8
        };
        Grid.SetColumn(alarm, 1);

        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The same handler is attached both to a tap on the whole alarm area and to the image
        // button's Clicked event below.
        tap.Tapped += depAlarmClicked;
        alarm.GestureRecognizers.Add(tap);

        // The star weights 0.05, 0.9 and 0.05 place the line in the middle row. For a marker 100
        // units tall, the line is 90 units tall, with 5-unit gaps above and below.
        var marker = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(0.05, GridUnitType.Star)),
                new RowDefinition(new GridLength(0.9, GridUnitType.Star)),
                new RowDefinition(new GridLength(0.05, GridUnitType.Star))
            }
        };
        var markerLine = new BoxView
        {
            Color = Color.FromArgb("#FF6B00"),
            WidthRequest = 3,
            VerticalOptions = LayoutOptions.Fill
        };
        Grid.SetRow(markerLine, 1);
        marker.Children.Add(markerLine);
        alarm.Children.Add(marker);

        var alarmStack = new VerticalStackLayout
        {
            Spacing = 2,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        var iconFrame = new Border
        {
            StrokeThickness = 0,
            HeightRequest = 40,
            WidthRequest = 40,
            BackgroundColor = Colors.Transparent,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) }
        };

        var alarmButton = new ImageButton
        {
            Aspect = Aspect.AspectFill,
            Source = ImageSource.FromFile("departuretime.webp")
        };
        alarmButton.Clicked += depAlarmClicked;
        // The tooltip is formatted from the bound departure time. For example, a depTime of
        // "14:05" gives "Create departure reminder for 14:05".
        alarmButton.SetBinding(ToolTipProperties.TextProperty,
            new Binding("depTime", stringFormat: "Create departure reminder for {0}"));
        // The 40 by 40 border with corner radius 12 clips the AspectFill image to a rounded
        // square.
        iconFrame.Content = alarmButton;
        alarmStack.Children.Add(iconFrame);

        alarmStack.Children.Add(new Label
        {
            Text = "Alarm",
            TextColor = captionColor,
            FontSize = 12,
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center
        });

        alarm.Children.Add(alarmStack);
        grid.Children.Add(alarm);

        // The grid becomes the card's only content, and the card is the root returned for each
        // list item.
        card.Content = grid;
        return card;
    }
}
