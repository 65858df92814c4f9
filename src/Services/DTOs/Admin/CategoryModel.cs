using SynoTia.Services.DTOs.Products;

namespace SynoTia.Services.DTOs.Admin
{
    public class CategoryModel
    {
        public int Category_ID { get; set; }

        public string CategoryName { get; set; }

        public string CategoryDescription { get; set; }

        public string ImageCategory { get; set; }

        public List<ProjectViewModel> Projects { get; set; }
    }
}
