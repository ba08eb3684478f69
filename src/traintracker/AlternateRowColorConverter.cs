/*
 * Picks a row background from an item's position in the ListView or CollectionView given as the
 * converter parameter, so rows alternate colors. Odd indexes get OddNumberColor and even indexes
 * get EvenNumberColor; ConvertBack is not supported.
 */
using System.Collections;

namespace traintracker;

public class AlternateRowColorConverter : IValueConverter
{
    public Color EvenNumberColor { get; init; } = Color.FromArgb("#b2fff3");
    public Color OddNumberColor { get; init; } = Colors.Transparent;    

    public object Convert(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
    {
        IList? list = null;

        if(parameter is ListView lv)
            list = lv.ItemsSource as IList;
        else if (parameter is CollectionView cv)
            list = cv.ItemsSource as IList;

        if (list is not null && value is not null)
        {
            // IndexOf matches the first equal item, so duplicates share one color. A missing item
            // yields -1, and -1 % 2 is -1, so it gets OddNumberColor.
            if (list.IndexOf(value) % 2 != 0)
            {
                return OddNumberColor;
            }
            else
            {
                return EvenNumberColor;
            }
        }

        // With no list source or a null value, the row falls back to OddNumberColor.
        return OddNumberColor;

    }

    public object ConvertBack(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        => throw new NotImplementedException();
}
