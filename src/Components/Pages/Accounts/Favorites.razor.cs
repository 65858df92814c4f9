/*
 * Renders the user's favorite projects as a list and lets each one be removed. On initialization
 * the list is fetched over HTTP with the user ID from UserSeessionDTo and stored in _favorites,
 * and BuildRenderTree draws one entry per item from that field. A delete click sends an authorized
 * DELETE request, then re-fetches the whole list and re-renders. The view therefore shows the
 * server's list rather than a local removal.
 */
using SynoTia.Components.Layout;
using SynoTia.Services.DTOs.Products;
using SynoTia.Services.DTOs;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SynoTia.Components.Pages.Accounts
{
    [Route("/Favorites")]
    [Layout(typeof(FooterHasNoHeader))]

    public class Favorites : AppComponnetBase

    {
        /// <summary>
        /// Base address that each project's first image name is appended to, giving the picture
        /// URLs.
        /// </summary>
        private const string ProjectImageUrl = "https://api.shop.example/ProjectImage/";

        /// <summary>
        /// Starts empty so that a render occurring before the fetch finishes draws an empty list
        /// instead of failing on null.
        /// </summary>
        private List<ProjectViewModel> _favorites = new();

        /// <summary>
        /// Sequence numbers are fixed literals reused on every loop pass, which lets the diff match
        /// each entry's frames. Each OpenElement is paired with a CloseElement, and the last three
        /// close the nav, the section and the outer div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "content");
            builder.AddMarkupContent(2, "<header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/account\" class=\"icon visited\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n            <h1>علاقه مندی ها</h1></div></header>\r\n    \r\n    <div class=\"space-sticky\"></div>\r\n    \r\n    ");
            builder.OpenElement(3, "section");
            builder.AddAttribute(4, "class", "un-myItem-list");
            builder.OpenElement(5, "nav");
            builder.AddAttribute(6, "class", "nav flex-column");

            foreach (var item in _favorites)
            {
                // Takes only the first image name. With no images, FirstOrDefault yields null, and
                // concatenating null leaves just the base address.
                var imageUrl = ProjectImageUrl + item.ProjectImages.Select(a => a.Images).FirstOrDefault();

                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "nav-link");

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "cover_img");
                builder.OpenElement(11, "picture");
                builder.OpenElement(12, "a");
                builder.AddAttribute(13, "href", "/ProjectDetail/" + item.Project_ID.ToString());
                builder.OpenElement(14, "source");
                builder.AddAttribute(15, "srcset", imageUrl);
                builder.AddAttribute(16, "type", "image/webp");
                builder.CloseElement();
                builder.AddMarkupContent(17, "\r\n                                ");
                builder.OpenElement(18, "img");
                builder.AddAttribute(19, "src", imageUrl);
                builder.AddAttribute(20, "alt");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(21, "\r\n                        ");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "txt");
                builder.OpenElement(24, "h2");
                builder.AddContent(25, item.ProjectName);
                builder.CloseElement();
                builder.AddMarkupContent(26, "\r\n                            <p></p>");
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(27, "\r\n                    ");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "other-side");
                builder.OpenElement(30, "a");
                builder.AddAttribute(31, "class", "out-link-edit visited");
                // Each foreach pass has its own item variable, so every delete icon passes its own
                // Project_ID. Creating the callback with this as receiver re-renders the component
                // after the handler finishes.
                builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteFavorite(item.Project_ID)));
                builder.AddMarkupContent(33, "<i class=\"ri-delete-bin-3-fill\"></i>");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()

        {
            try

            {

                // A null body falls back to an empty list. Any exception is caught and ignored,
                // leaving _favorites unchanged, so the page shows no items.
                var result = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetFavorite/{UserSeessionDTo.UserID}");
                _favorites = result ?? new List<ProjectViewModel>();

            }

            catch

            {
            }
            await base.OnInitializedAsync();
        }
        private async Task DeleteFavorite(int projectId)
        {
            try
            {


                var UserID = 
                UserSeessionDTo.UserID;
                var accessToken = UserSeessionDTo.Token;
                // Addresses the favorite by user ID and project ID, and attaches the session token
                // as a bearer Authorization header.
                var request = new HttpRequestMessage(HttpMethod.Delete, $"DeleteFavorite/{UserID}/{projectId}");
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var response = await HttpClient.SendAsync(request);

                // The status is only logged, and the list below is reloaded whether or not the
                // delete succeeded.
                if (response.IsSuccessStatusCode)
                {
                   
                    Console.WriteLine("عملیات حذف با موفقیت انجام شد.");
                }
                else
                {
                    
                    Console.WriteLine("خطا: " + await response.Content.ReadAsStringAsync());
                }
                var result = await HttpClient.GetFromJsonAsync<List<ProjectViewModel>>($"GetFavorite/{UserID}");
                _favorites = result ?? new List<ProjectViewModel>();
                await InvokeAsync(StateHasChanged);
            }
            catch(Exception ex)
            {
                // Logs the inner exception's message when there is one, then rethrows with the
                // original stack so the failure still reaches the caller.
                Console.WriteLine(ex.InnerException?.Message ?? ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Holds a favorite's own ID together with the user and project it links.
        /// </summary>
        public class FavlowerViewModel
        {
            public int FavoriteID { get; set; }
            public int UserID { get; set; }
            public int ProjectID { get; set; }
        }

    }
}
