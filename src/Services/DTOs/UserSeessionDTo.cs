namespace SynoTia.Services.DTOs
{
    /// <summary>
    /// The session's token and user id.
    /// </summary>
    public static class UserSeessionDTo
    {
        public static string Token { get; set; }

        public static int UserID { get; set; }
    }
}
