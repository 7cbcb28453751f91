namespace BlazorApp.Components.Pages;

/// <summary>
/// Dates are stored as "yyyy-MM-dd" strings; SuccessDate is empty while not done.
/// </summary>
public class TodoItem
{
    public int Id { set; get; }
    public string? Title { set; get; } = "Default";
    public string? InputDate { set; get; } = String.Empty;
    public string? SuccessDate { set; get; } = String.Empty;
    public bool IsDone { set; get; } = false;
}
