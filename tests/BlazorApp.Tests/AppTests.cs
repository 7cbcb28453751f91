using BlazorApp.Components;
using BlazorApp.Components.Pages.BlogPage;
using BlazorApp.Components.Pages.TodoPage;
using BlazorApp.Components.Pages.ValidationPage;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// BlogService.Instance and Console are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlazorApp.Tests;

public class AppTests : BunitContext
{
    // HeadOutlet calls into the browser's JS, which a test has none of.
    public AppTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    [Fact]
    public void RoutesEachAddressToItsPage()
    {
        var cut = Render<App>();
        var navigation = Services.GetRequiredService<NavigationManager>();

        navigation.NavigateTo("/blog");
        cut.WaitForAssertion(() => cut.FindComponent<Blog>());
        navigation.NavigateTo("/todo");
        cut.WaitForAssertion(() => cut.FindComponent<Todo>());
        navigation.NavigateTo("/validation");
        cut.WaitForAssertion(() => cut.FindComponent<Validation>());
    }
}
