/*
 * A plain data class for one blog post: a numeric id, a title and body text.
 */
namespace BlazorApp.Components.Pages.BlogPage;

public class PostItem
{
    public int Id { set; get; }
    public string Title { set; get; } = null!;
    public string Content { set; get; } = null!;
}
