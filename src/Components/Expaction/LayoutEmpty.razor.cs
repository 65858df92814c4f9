using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Claims;

namespace SynoTia.Components.Expaction
{
    public partial class LayoutEmpty
    {

    }
}
