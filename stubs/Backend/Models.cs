// Stand-in for the app's servers (see README): the records it keeps in memory, named and shaped
// as the app's DTOs read them (JSON goes out camelCase: Category_ID becomes "category_ID").
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Backend
{
    public class Category
    {
        public int Category_ID { get; set; }
        public string CategoryName { get; set; }
        public string CategoryDescription { get; set; }
        /// <summary>A Remix Icon class: Home draws it as the category's icon.</summary>
        public string ImageCategory { get; set; }
        public List<Project> Projects { get; set; }

        [JsonIgnore] public DateTime LastUpdate { get; set; } = DateTime.Now;
        /// <summary>The file that DashbordPannel uploaded for this category, if any.</summary>
        [JsonIgnore] public string ImageFile { get; set; }
    }

    public class Project
    {
        public int Project_ID { get; set; }
        public string ProjectName { get; set; }
        public string BoxIcon { get; set; }
        /// <summary>One of the app's own routes.</summary>
        public string UrlToPage { get; set; }
        public string GameUrl { get; set; }
        public bool IsGame { get; set; }
        public bool RequireAuth { get; set; }
        public DateTime DateCreateProject { get; set; }
        public List<ProjectImage> ProjectImages { get; set; }

        [JsonIgnore] public int CategoryID { get; set; }
        [JsonIgnore] public int Views { get; set; }
    }

    public class ProjectImage
    {
        public int ProjectImageID { get; set; }
        public string Images { get; set; }
    }

    public class User
    {
        public int UserID { get; set; }
        public string Email { get; set; }
        public DateTime RegisterUserDate { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public string Phone { get; set; }
        public string ProfileImageName { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public string GUIDPay { get; set; }
        public List<UserRole> UserRoles { get; set; }
    }

    public class UserRole
    {
        public string RoleName { get; set; }
    }

    public class Favorite
    {
        public int UserID { get; set; }
        public int ProjectID { get; set; }
    }

    public class Friendship
    {
        public int UserId { get; set; }
        public int FriendId { get; set; }
    }

    public class Story
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string FullName { get; set; }
        public string Title { get; set; }
        /// <summary>Served at /Stories/{FileName} on any of the stand-in's hosts.</summary>
        public string FileName { get; set; }
        public string Link { get; set; }
        public string LinkText { get; set; }
    }

    public class Video
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>No leading slash: VideoPost puts one between host and path.</summary>
        public string FilePath { get; set; }
        /// <summary>Leading slash: VideoPost puts none.</summary>
        public string ThumbnailPath { get; set; }
        public int DurationInSeconds { get; set; }
        public DateTime UploadDate { get; set; }
        /// <summary>A string, as the app's VideoFeed.Video has it.</summary>
        public string UserId { get; set; }
        public int ViewCount { get; set; }
    }

    public class TodoTask
    {
        public int TaskID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime DueDate { get; set; }
        public bool IsCompleted { get; set; }
        public int Priority { get; set; }
        public string FileUrl { get; set; }
        public string ImageUrl { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CreatedRefreshAt { get; set; }
        public int UserID { get; set; }
        public TaskUser User { get; set; }
    }

    public class TaskUser
    {
        public string FullName { get; set; }
    }

    public class BanserSendUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Author { get; set; }
        /// <summary>A path on api.toolstore.example, e.g. "BanserImage/x.png".</summary>
        public string Image { get; set; }
    }

    public class ChatData
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    /// <summary>Body of SendCode (camelCase) and VerifayCode (PascalCase); binding ignores case.</summary>
    public class CodeRequest
    {
        public string Phone { get; set; }
        public string UserRole { get; set; }
        public string Code { get; set; }
    }

    /// <summary>Body of api/tts.</summary>
    public class TtsRequest
    {
        public string Text { get; set; }
    }

    /// <summary>The whole of seed.json.</summary>
    public class Seed
    {
        public List<Category> Categories { get; set; } = new();
        public List<User> Users { get; set; } = new();
        public Dictionary<int, decimal> Wallets { get; set; } = new();
        public List<Favorite> Favorites { get; set; } = new();
        public List<Friendship> Friends { get; set; } = new();
        public List<Story> Stories { get; set; } = new();
        public List<Video> Videos { get; set; } = new();
        public List<TodoTask> Tasks { get; set; } = new();
        public List<BanserSendUser> Banners { get; set; } = new();
        public List<ChatData> Chat { get; set; } = new();
        /// <summary>The gold/currency/crypto feed: {"gold":[...], "currency":[...], "cryptocurrency":[...]}.</summary>
        public JsonObject Prices { get; set; }
    }
}
