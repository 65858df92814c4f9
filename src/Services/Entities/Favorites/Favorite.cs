namespace SynoTia.Services.Entities.Favorites
{
    public class Favorite
    {
    }
}
