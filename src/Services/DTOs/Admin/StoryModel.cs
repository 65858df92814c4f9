namespace SynoTia.Services.DTOs.Admin
{
    /// <summary>
    /// A story of Home's stories strip; initializeStories (wwwroot/js/app.js) builds the strip from these.
    /// </summary>
    public class StoryModel
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public string FullName { get; set; }

        public string Title { get; set; }

        public string FileName { get; set; }

        public string Link { get; set; }

        public string LinkText { get; set; }
    }
}
