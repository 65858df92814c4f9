/*
 * Entity for one wallet record that belongs to a user: typed by TypeID, with an amount, a payment
 * flag, a creation time, a card string and its own GUID string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SynoTia.Services.Entities.Users;

namespace SynoTia.Services.Entities.Wallets;

public class Wallet
{
    [Key]
    public int WalletID { get; set; }

    [Required]
    public int TypeID { get; set; }

    /// <summary>
    /// ForeignKey names the Users navigation below, which ties this column to User.UserID.
    /// </summary>
    [ForeignKey("Users")]
    public int UserID { get; set; }

    [Column(TypeName = "decimal(18,2)")]
    public decimal Price { get; set; }

    public string Description { get; set; }

    public bool IsPay { get; set; }

    public DateTime CrateDatePay { get; set; }

    public string Card { get; set; }

    public string WalletUnicGUID { get; set; }

    // Navigation
    public virtual User Users { get; set; }
}
