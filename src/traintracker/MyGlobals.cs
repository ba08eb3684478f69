namespace traintracker;

/// <summary>
/// Services shared by the pages, set once by App.
/// </summary>
public static class MyGlobals
{
    public static DbTrainChange ChangeApiService { get; set; }
}

public class DbTrainChange
{
}

public enum ProductType
{
}
