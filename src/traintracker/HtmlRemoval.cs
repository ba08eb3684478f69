namespace traintracker;

/// <summary>
/// Helper that the boards create for cleaning service texts.
/// </summary>
public class HtmlRemoval
{
}
