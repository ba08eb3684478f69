namespace traintracker.Models;

/// <summary>
/// Holds no state, so two instances are equal only when they are the same reference.
/// </summary>
public class Transaction
{
}
