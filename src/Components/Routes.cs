/*
 * Builds the app's root render tree in code. A cascading authentication state wraps a Router that
 * looks for routable components in the assembly that holds MauiProgram. When a route matches, the
 * page is rendered through RouteView with MainLayout as its default layout, and focus then moves
 * to the page's h1 heading.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using SynoTia.Components.Layout;

namespace SynoTia.Components
{
    public class Routes : AppComponnetBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer arguments are fixed sequence numbers that Blazor's diffing matches
            // between renders, so each must stay constant for its position in the code.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(routerBuilder =>
            {
                routerBuilder.OpenComponent<Router>(2);
                routerBuilder.AddComponentParameter(3, "AppAssembly", typeof(MauiProgram).Assembly);
                routerBuilder.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => viewBuilder =>
                {
                    viewBuilder.OpenComponent<RouteView>(5);
                    viewBuilder.AddComponentParameter(6, "RouteData", routeData);
                    viewBuilder.AddComponentParameter(7, "DefaultLayout", typeof(MainLayout));
                    viewBuilder.CloseComponent();
                    viewBuilder.AddMarkupContent(8, "\n");
                    viewBuilder.OpenComponent<FocusOnNavigate>(9);
                    viewBuilder.AddComponentParameter(10, "RouteData", routeData);
                    // The "h1" selector makes FocusOnNavigate focus the first matching h1 after
                    // each navigation.
                    viewBuilder.AddComponentParameter(11, "Selector", "h1");
                    viewBuilder.CloseComponent();
                }));
                routerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
