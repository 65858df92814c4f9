namespace SynoTia.Services.DTOs
{
    public class UserBasicDetail
    {
        public int UserID { get; set; }

        public string FullName { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Role { get; set; }

        public long Amount { get; set; }

        public string ProfileImageName { get; set; }

        public string GUIDPay { get; set; }
    }
}
