/*
 * Drives the Blog component through bUnit. The tests check that posts can be added, edited and
 * deleted, and that a post being edited is not confused with a post added elsewhere after the
 * edited one was deleted. GUID titles keep these posts apart from any others held by
 * BlogService.Instance, which persists across renders and tests. A post is found by its h4 text.
 * Within a post, button 0 edits and button 1 deletes; the page's last button submits the form.
 */
using AngleSharp.Dom;
using BlazorApp.Components.Pages.BlogPage;
using Bunit;
using Xunit;

namespace BlazorApp.Tests;

public class BlogTests : BunitContext
{
    [Fact]
    public void AddsEditsAndDeletesPosts()
    {
        var cut = Render<Blog>();
        var first = Guid.NewGuid().ToString();
        var second = Guid.NewGuid().ToString();
        // Single throws when no post or more than one has this title, so every lookup also asserts
        // the title is unique.
        IElement Post(string title) => cut.FindAll("li").Single(li => li.QuerySelector("h4")!.TextContent == title);
        void Add(string title)
        {
            cut.Find("input").Change(title);
            cut.Find("textarea").Change(title + " body");
            cut.FindAll("button").Last().Click();
        }

        Add(first);
        Add(second);
        Assert.Equal(second + " body", Post(second).QuerySelector("p")!.TextContent);

        Post(first).QuerySelectorAll("button")[0].Click();
        Assert.Contains("Edit Post", cut.Markup);
        Assert.Equal(first, cut.Find("input").GetAttribute("value"));
        Assert.Equal(first + " body", cut.Find("textarea").GetAttribute("value"));
        cut.Find("input").Change(first + " edited");
        cut.FindAll("button").Last().Click();
        Assert.Equal(first + " body", Post(first + " edited").QuerySelector("p")!.TextContent);
        Assert.DoesNotContain(cut.FindAll("h4"), h4 => h4.TextContent == first);
        Assert.Contains("Add New Post", cut.Markup);

        Post(second).QuerySelectorAll("button")[1].Click();
        Assert.DoesNotContain(cut.FindAll("h4"), h4 => h4.TextContent == second);
        Assert.Single(cut.FindAll("h4"), h4 => h4.TextContent == first + " edited");
    }

    [Fact]
    public void ANewPostDoesNotTakeTheIdOfADeletedPostStillBeingEdited()
    {
        var marker = Guid.NewGuid().ToString();
        BlogService.Instance.CreatePost(new PostItem { Title = marker + "old", Content = "" });
        var editor = Render<Blog>();
        var other = Render<Blog>();
        IElement Post(IRenderedComponent<Blog> cut, string title) => cut.FindAll("li").Single(li => li.QuerySelector("h4")!.TextContent == title);

        // The editor opens the old post, then a second render deletes it and adds a new post
        // before the editor saves.
        Post(editor, marker + "old").QuerySelectorAll("button")[0].Click();
        Post(other, marker + "old").QuerySelectorAll("button")[1].Click();
        other.Find("input").Change(marker + "new");
        other.FindAll("button").Last().Click();
        editor.FindAll("button").Last().Click();
        // Saving in the editor must show the new post and no trace of the old title.
        Assert.NotNull(Post(editor, marker + "new"));
        Assert.DoesNotContain(marker + "old", editor.Markup);
    }

    [Fact]
    public void SingletonCountsEachCall()
    {
        var before = Singleton.Instance.DoSomething(0);
        // Expected running total: the earlier result, plus one for this call, plus its argument of
        // 5.
        Assert.Equal(before + 1 + 5, Singleton.Instance.DoSomething(5));
    }
}
