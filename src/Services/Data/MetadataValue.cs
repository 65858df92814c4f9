/*
 * Page metadata (title, description, keywords and image) is held as nullable strings marked as
 * component parameters.
 */
using Microsoft.AspNetCore.Components;
using System.Text.Json.Serialization;

namespace SynoTia.Services.Data
{
    public class MetadataValue
    {
        [Parameter]
        public string? Title { get; set; }
        [Parameter]
        public string? Description { get; set; }
        [Parameter]
        public string? KeyWords { get; set; }
        [Parameter]
        public string? MetaImage { get; set; }
    }
}
