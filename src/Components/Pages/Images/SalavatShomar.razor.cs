/*
 * Routable page at /SalavatShomar, shown in the FooterHasNoHeader layout; its code-behind adds
 * nothing beyond the base component's initialization.
 */
using SynoTia.Components.Layout;
using SynoTia.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Net.Security;
using System.Runtime.InteropServices.JavaScript;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using System.Timers;
namespace SynoTia.Components.Pages.Images;
[Layout(typeof(FooterHasNoHeader))]
[Route("/SalavatShomar")]
public partial class SalavatShomar : AppComponnetBase
{
    protected override async Task OnInitializedAsync()
    {
        // Overriding only to await the base call leaves initialization exactly as the base class
        // defines it.
        await base.OnInitializedAsync();
    }
}
