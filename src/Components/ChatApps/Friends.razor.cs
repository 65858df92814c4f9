/*
 * Lists the signed-in user's friendships and opens a chat with the other person when one is
 * clicked. OnInitializedAsync stores the session user id and fetches the friendship list from the
 * friends endpoint keyed by that id. BuildRenderTree draws one clickable item per entry, and
 * OpenChat compares both sides of the clicked entry with the stored id to pick the chat target.
 */
using SynoTia.Components.Layout;
using SynoTia.Services.DTOs;
using SynoTia.Services.Entities.Chats;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SynoTia.Components.ChatApps
{
    [Route("/Friends")]
    public class Friends : AppComponnetBase
    {
        private int userID;


        private List<UserFriend> Friend = new();
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>Your Friends</h3>");
            if (Friend != null)
            {
                __builder.OpenElement(1, "ul");
                foreach (UserFriend friend in Friend)
                {
                    __builder.OpenElement(2, "li");
                    // The lambda captures this iteration's friend, so each item opens its own
                    // entry rather than the last one in the list.
                    __builder.AddAttribute(3, "onclick", EventCallback.Factory.Create(this, () =>
                    {
                        OpenChat(friend);
                    }));
                    __builder.AddContent(4, friend.Friend.FullName);
                    __builder.AddContent(5, " (");
                    __builder.AddContent(6, friend.Friend.UserName);
                    __builder.AddContent(7, ")");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                return;
            }

            __builder.AddMarkupContent(8, "<p>Loading...</p>");
        }

        protected override async Task OnInitializedAsync()
        {
            // The user id is read once at init and reused by OpenChat to decide which side of the
            // friendship is the other person.
            userID = UserSeessionDTo.UserID;
            var friends = await HttpClient.GetFromJsonAsync<List<UserFriend>>($"friends/{userID}");
            // A null response becomes an empty list, so the render loop draws an empty list
            // instead of failing.
            Friend = friends ?? new List<UserFriend>();


        }

        /// <summary>
        /// If neither UserId nor FriendId equals the stored id, nothing navigates. For example,
        /// user 7 clicking {UserId 7, FriendId 12} goes to /chat/12, and clicking {UserId 12,
        /// FriendId 7} goes there too.
        /// </summary>
        public void OpenChat(UserFriend friendship)
        {
            if (friendship.UserId == userID)
            {
                this.NavigationManager.NavigateTo($"/chat/{friendship.FriendId}", false);
            }
            else if (friendship.FriendId == userID)
            {
                this.NavigationManager.NavigateTo($"/chat/{friendship.UserId}", false);
            }
        }
    }
}
