/*
 * Plain data holder for a train product; under the nullable context only CategoryCode,
 * OperatorCode and DisplayName are declared as allowed to be null.
 */
#nullable enable

namespace traintracker;

public class Product
{
    public string Number { get; set; }

    public string? CategoryCode { get; set; }

    public string ShortCategoryName { get; set; }

    public string LongCategoryName { get; set; }

    public string? OperatorCode { get; set; }

    public string OperatorName { get; set; }

    public ProductType Type { get; set; }

    public string? DisplayName { get; set; }
}
