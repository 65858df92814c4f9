// Stand-in for MAUI Essentials permissions (see README): a desktop has no storage prompt, so the
// permission is granted.
namespace Microsoft.Maui.ApplicationModel
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    public static class Permissions
    {
        public abstract class BasePermission { }

        public class StorageWrite : BasePermission { }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }
}
