namespace SynoTia.Services.Entities.Categorys
{
    public class Category
    {
    }
}
