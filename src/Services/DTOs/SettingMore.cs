namespace SynoTia.Services.DTOs
{
    /// <summary>
    /// The signed-in user's details that the sidebar loaded.
    /// </summary>
    public static class SettingMore
    {
        public static string Token { get; set; }

        public static UserBasicDetail UserBasicDetail { get; set; }
    }
}
