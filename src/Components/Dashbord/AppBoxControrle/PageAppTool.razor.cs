/*
 * A Blazor page at /PageAppTool/{ProjectID} that loads the projects for one id and draws a card
 * for each. OnInitializedAsync fills _projectViews from the API, or shows an alert and leaves the
 * list empty if the call fails. Each card links to the project's edit page, shows its first image
 * as a webp source over a fixed fallback image, and shows its creation date and name. The rest of
 * each card, and the loader block after the cards, is fixed markup.
 */
using SynoTia.Components.Layout;
using SynoTia.Services;
using SynoTia.Services.DTOs.Products;
using SynoTia.Services.Entities.Projects;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SynoTia.Components.Dashbord.AppBoxControrle
{
    /// <summary>
    /// The int constraint means a non-numeric segment does not match this page.
    /// </summary>
    [Route("/PageAppTool/{ProjectID:int}")]
    public class PageAppTool:AppComponnetBase
    {
        #region Field
        /// <summary>
        /// Starts empty, so the render that happens while the fetch is still pending shows no
        /// cards, only the loader markup.
        /// </summary>
        List<ProjectViewModel> _projectViews = new List<ProjectViewModel>();
        #endregion

        #region Parameter
        [Parameter]
        public int ProjectID { get; set; }
        #endregion

        #region UtilityTask
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Uses the base class's HttpClient, with a path relative to its base address: for
                // example, ProjectID 7 gives "GetProjectCategoryApp/7".
                var projects = await HttpClient
                .GetFromJsonAsync<List<ProjectViewModel>>(API.GetProjectCategoryApp + "/"+ ProjectID);

                // A JSON null body becomes an empty list, so the render loop always has a list to
                // walk.
                _projectViews = projects ?? new List<ProjectViewModel>();

            }
            catch (Exception ex)
            {
                await JSRuntime.InvokeVoidAsync("alert", "خطا در ارتباط با سرور");
            }
            // Runs even when the fetch threw, because the catch only shows the error and the
            // list then stays empty.
            await base.OnInitializedAsync();
        }
        #endregion

        #region Render
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "discover-NFTs-gradual margin-t-20");

            foreach (var project in _projectViews)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "item-card-gradual");

                builder.OpenElement(4, "a");
                // For example, a Project_ID of 12 links to "/edit-project/12".
                builder.AddAttribute(5, "href", "/edit-project/" + project.Project_ID);
                builder.AddAttribute(6, "class", "body-card visited");

                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "cover-nft");

                builder.OpenElement(9, "picture");
                builder.OpenElement(10, "source");
                // With no images, firstImage is null and the source gets no srcset, so the
                // fallback img inside the picture is what shows.
                var firstImage = project.ProjectImages.Select(image => image.Images).FirstOrDefault();
                builder.AddAttribute(11, "srcset", firstImage == null ? null : "https://api.shop.example/ProjectImage/" + firstImage);
                builder.AddAttribute(12, "type", "image/webp");
                builder.CloseElement();
                // This fixed image is the same for every card and shows whenever the webp source
                // is missing or unused.
                builder.AddMarkupContent(13, "\r\n                        <img class=\"img-cover\" src=\"images/other/26.jpg\" alt=\"تصویر NFT\">");
                builder.CloseElement();

                builder.AddMarkupContent(14, "\r\n                    ");
                builder.AddMarkupContent(15, "<div class=\"icon-type\"><i class=\"ri-vidicon-line\"></i></div>\r\n                    ");

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "countdown-time");
                builder.OpenElement(18, "span");
                builder.AddContent(19, project.DateCreateProject);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();

                builder.AddMarkupContent(20, "\r\n                ");
                // The title, edition count and sale count are constant text, identical on every
                // card.
                builder.AddMarkupContent(21, "<div class=\"title-card-nft\"><div class=\"side-one\"><h2>گوشه تاریک</h2>\r\n                        <p>8 نسخه ضرب شده</p></div>\r\n                    <div class=\"side-other\"><span class=\"no-sales\">3 عدد برای فروش</span></div></div>\r\n                ");

                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "creator-name");
                builder.AddMarkupContent(24, "<div class=\"image-user\"><picture><source srcset=\"images/avatar/14.webp\" type=\"image/webp\">\r\n                            <img class=\"img-avatar\" src=\"images/avatar/14.jpg\" alt></picture>\r\n                        <div class=\"icon\"><i class=\"ri-checkbox-circle-fill\"></i></div></div>\r\n                    ");
                builder.OpenElement(25, "h3");
                builder.AddContent(26, project.ProjectName);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();

                builder.AddMarkupContent(27, "\r\n            ");
                // The price and like count are fixed markup, not taken from the project.
                builder.AddMarkupContent(28, "<div class=\"footer-card\"><div class=\"starting-bad\"><h4>2.78 ETH</h4>\r\n                    <span>قیمت شروع</span></div>\r\n                <div class=\"btn-like-click\"><div class=\"btnLike\"><input type=\"checkbox\" checked=\"checked\">\r\n                        <span class=\"count-likes\">195</span>\r\n                        <i class=\"ri-heart-3-line\"></i></div></div></div>");
                builder.CloseElement();
            }

            // Added after the loop inside the section, so the loader appears whether or not any
            // projects loaded.
            builder.AddMarkupContent(29, "<div class=\"loader-items\" style=\"direction:ltr\"><div class=\"lds-spinner\"><div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div>\r\n            <div></div></div></div>");
            builder.CloseElement();
        }
        #endregion
    }
}
