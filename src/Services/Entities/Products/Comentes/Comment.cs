namespace SynoTia.Services.Entities.Products.Comentes
{
    public class Comment
    {
    }
}
