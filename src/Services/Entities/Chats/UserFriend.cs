using SynoTia.Services.Entities.Users;

namespace SynoTia.Services.Entities.Chats
{
    public class UserFriend
    {
        public int UserId { get; set; }

        public int FriendId { get; set; }

        public User Friend { get; set; }
    }
}
