/*
 * Emits the page shell by hand through RenderTreeBuilder. The head holds a base href and a
 * HeadOutlet. The body holds a Router over this assembly, followed by the blazor.web.js script.
 * Open and close calls must pair in nesting order.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace BlazorApp.Components;

public class App : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<!DOCTYPE html>\n");
        builder.OpenElement(1, "html");
        builder.OpenElement(2, "head");
        builder.AddMarkupContent(3, "<base href=\"/\">\n");
        builder.OpenComponent<HeadOutlet>(4);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(5, "body");
        builder.OpenComponent<Router>(6);
        builder.AddComponentParameter(7, nameof(Router.AppAssembly), typeof(App).Assembly);
        // The curried lambda takes the matched RouteData and returns a fragment that writes a
        // RouteView into whichever builder the Router hands it.
        builder.AddComponentParameter(8, nameof(Router.Found), (RenderFragment<Microsoft.AspNetCore.Components.RouteData>)(routeData => found =>
        {
            found.OpenComponent<RouteView>(9);
            found.AddComponentParameter(10, nameof(RouteView.RouteData), routeData);
            found.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n<script src=\"_framework/blazor.web.js\"></script>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
