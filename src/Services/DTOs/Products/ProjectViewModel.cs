using SynoTia.Services.Entities.Projects;

namespace SynoTia.Services.DTOs.Products
{
    public class ProjectViewModel
    {
        public int Project_ID { get; set; }

        public string ProjectName { get; set; }

        public string BoxIcon { get; set; }

        public string UrlToPage { get; set; }

        public string GameUrl { get; set; }

        public bool IsGame { get; set; }

        public bool RequireAuth { get; set; }

        public DateTime DateCreateProject { get; set; }

        public List<ProjectImage> ProjectImages { get; set; }
    }
}
