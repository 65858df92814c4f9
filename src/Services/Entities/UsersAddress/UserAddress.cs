namespace SynoTia.Services.Entities.UsersAddress
{
    public class UserAddress
    {
    }
}
