using BlazorApp.Components.Pages.TodoPage;
using Bunit;
using Xunit;

namespace BlazorApp.Tests;

public class TodoTests : BunitContext
{
    [Fact]
    public void AddsTogglesAndRemovesTodos()
    {
        var cut = Render<Todo>();
        var today = DateTime.Now.ToString("yyyy-MM-dd");
        void Add(string title)
        {
            cut.Find("input").Change(title);
            cut.Find("button").Click();
        }
        // Reads titles from the ul at index list: 0 is the pending list, 1 the done list.
        string[] Titles(int list) => cut.FindAll("ul")[list].QuerySelectorAll(".normal-text").Select(t => t.TextContent).ToArray();

        Add("   ");
        Assert.Contains("비어있습니다.", cut.Markup);
        Assert.Equal("Todo (0)", cut.Find("h1").TextContent);

        Add("Write");
        Add("Read");
        Assert.Equal("", cut.Find("input").GetAttribute("value"));
        Assert.Equal(["Write", "Read"], Titles(0));
        Assert.Equal("Todo (2)", cut.Find("h1").TextContent);

        cut.FindAll(".list-item")[0].Click();
        Assert.Equal(["Read"], Titles(0));
        Assert.Equal(["Write"], Titles(1));
        Assert.Contains("Done List", cut.Markup);
        // The second small-text line of a done item is expected to carry today's date.
        Assert.Equal("마감일: " + today, cut.FindAll("ul")[1].QuerySelectorAll(".small-text")[1].TextContent);
        Assert.Equal("Todo (1)", cut.Find("h1").TextContent);

        cut.FindAll("ul")[1].QuerySelector(".list-item")!.Click();
        Assert.Equal(["Write", "Read"], Titles(0));
        Assert.Empty(Titles(1));
        Assert.DoesNotContain("마감일", cut.Markup);
        Assert.Equal("Todo (2)", cut.Find("h1").TextContent);

        // Clicking the second small-button removes Read, the second pending item, and leaves
        // Write.
        cut.FindAll(".small-button")[1].Click();
        Assert.Equal(["Write"], Titles(0));
    }
}
