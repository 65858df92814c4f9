/*
 * Navigation contract that goes back asynchronously or navigates to a URI, with an optional
 * replace flag.
 */
using System.Threading.Tasks;

namespace SynoTia.Services.INavigationServices
{
    public interface INavigationService
    {
        Task GoBackAsync();

        void NavigateTo(string uri, bool replace = false);
    }
}
