// Stand-in for the app's servers (see README): the data, kept in memory and loaded at start from
// seed.json, and the uploaded files, kept under .run/uploads and served back.
using System.Text.Json;
using Microsoft.AspNetCore.StaticFiles;

namespace Backend
{
    public class Store
    {
        public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        /// <summary>The stand-in's folder (seed.json, media/, node_modules/) and its run folder.</summary>
        public string Root { get; }
        public string RunDir => Path.Combine(Root, ".run");

        public Seed Data { get; }
        /// <summary>Sign-in codes by phone, as SendCode made them.</summary>
        public Dictionary<string, string> Codes { get; } = new();
        /// <summary>An image uploaded for category 0 (one being added), waiting for AddCategory.</summary>
        public string PendingCategoryImage { get; set; }

        private int _nextImageId;
        private static readonly FileExtensionContentTypeProvider Types = new();

        public Store(string root)
        {
            Root = root;
            Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(root, "seed.json")), Json);
            _nextImageId = 1;
            foreach (var category in Data.Categories)
            {
                category.Projects ??= new();
                foreach (var project in category.Projects)
                {
                    project.CategoryID = category.Category_ID;
                    // Every project shows one picture (a placeholder) until the admin changes it.
                    project.ProjectImages ??= new() { new ProjectImage { Images = $"project-{project.Project_ID}.png" } };
                    foreach (var image in project.ProjectImages)
                        image.ProjectImageID = _nextImageId++;
                }
            }
            Directory.CreateDirectory(Path.Combine(RunDir, "uploads"));
        }

        public IEnumerable<Project> Projects => Data.Categories.SelectMany(c => c.Projects);

        public Project FindProject(int id) => Projects.FirstOrDefault(p => p.Project_ID == id);

        public Project FindProjectOfImage(int imageId) =>
            Projects.FirstOrDefault(p => p.ProjectImages.Any(i => i.ProjectImageID == imageId));

        public int NewImageId() => _nextImageId++;

        public User FindUser(int id) => Data.Users.FirstOrDefault(u => u.UserID == id);

        /// <summary>A category as CategoryModel reads it, with a copy of its projects list.</summary>
        public static Category View(Category c) => new()
        {
            Category_ID = c.Category_ID,
            CategoryName = c.CategoryName,
            CategoryDescription = c.CategoryDescription,
            ImageCategory = c.ImageCategory,
            Projects = c.Projects.ToList(),
        };

        /// <summary>Keeps an uploaded file under .run/uploads/{folder} with a new name, and returns the name.</summary>
        public async Task<string> SaveUpload(IFormFile file, string folder)
        {
            var ext = Path.GetExtension(file.FileName);
            if (ext.Length > 8 || !ext.Skip(1).All(char.IsAsciiLetterOrDigit)) ext = "";
            var name = Guid.NewGuid().ToString("N") + ext.ToLowerInvariant();
            var dir = Path.Combine(RunDir, "uploads", folder);
            Directory.CreateDirectory(dir);
            await using var stream = File.Create(Path.Combine(dir, name));
            await file.CopyToAsync(stream);
            return name;
        }

        /// <summary>An uploaded file of that folder, else the placeholder media/blank.png.</summary>
        public IResult Serve(string folder, string name)
        {
            var path = Path.Combine(RunDir, "uploads", folder, Path.GetFileName(name ?? ""));
            if (string.IsNullOrEmpty(name) || !File.Exists(path))
                return Media("blank.png");
            return Results.File(path, ContentType(path), enableRangeProcessing: true);
        }

        /// <summary>A placeholder from media/ (blank.png, blank.mp4, beep.mp3).</summary>
        public IResult Media(string name)
        {
            var path = Path.Combine(Root, "media", name);
            return Results.File(path, ContentType(path), enableRangeProcessing: true);
        }

        public static string ContentType(string path) =>
            Types.TryGetContentType(path, out var type) ? type : "application/octet-stream";
    }
}
