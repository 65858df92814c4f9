/*
 * Entity for one user account: profile and contact fields plus navigation collections to the
 * user's favorites, categories, roles, orders and order details, wallets, addresses, friends,
 * comments, subscriptions, videos and stories. The List-typed navigations are virtual and the
 * ICollection ones are not. The date fields mix a required DateTime for registration with nullable
 * DateTimeOffset values.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using SynoTia.Services.Entities.Categorys;
using SynoTia.Services.Entities.Chats;
using SynoTia.Services.Entities.File;
using SynoTia.Services.Entities.Orders;
using SynoTia.Services.Entities.Prices;
using SynoTia.Services.Entities.Products.Comentes;
using SynoTia.Services.Entities.Roles;
using SynoTia.Services.Entities.UsersAddress;
using SynoTia.Services.Entities.Wallets;
using SynoTia.Services.Entities.Favorites;

namespace SynoTia.Services.Entities.Users;

public class User
{
    /// <summary>
    /// Primary key, marked explicitly with Key; Wallet.UserID refers back to this value.
    /// </summary>
    [Key]
    public int UserID { get; set; }

    public string Email { get; set; }

    public string Code { get; set; }

    public DateTime RegisterUserDate { get; set; }

    public string UserName { get; set; }

    public string FullName { get; set; }

    public string Phone { get; set; }

    /// <summary>
    /// Nullable, so a user without a known birth date stores no value; ToShamsiOffset can format it
    /// once one is set.
    /// </summary>
    public DateTimeOffset? BirthDate { get; set; }

    public string ProfileImageName { get; set; }

    public string GPS { get; set; }

    public DateTimeOffset? RefreshUserDate { get; set; }

    public string Description { get; set; }

    public bool IsActive { get; set; }

    public string GUIDPay { get; set; }

    public string InviteCode { get; set; }

    public virtual List<Favorite> Favorites { get; set; }
    public virtual List<Category> Categories { get; set; }

    public virtual List<UserRole> UserRoles { get; set; }

    public virtual List<Order> Orders { get; set; }

    public virtual List<OrderDetails> OrdersDetails { get; set; }

    public virtual List<Wallet> Wallets { get; set; }

    public virtual List<UserAddress> UserAddress { get; set; }

    public virtual List<UserFriend> UserFriends { get; set; }

    public virtual List<Comment> Comments { get; set; }

    public ICollection<Subscription> Subscriptions { get; set; }

    public ICollection<Video> Videos { get; set; }

    public ICollection<Story> Story { get; set; }
}
