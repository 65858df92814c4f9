/*
 * Publish/subscribe contract keyed by message strings; Subscribe returns an Action, and
 * PubSubMessages defines the two message keys.
 */
using System;

namespace SynoTia.Services.Canstract
{
    public interface IPubSubService
    {
        void Publish(string message, object payload);
        Action Subscribe(string message, Action<object> handler);
    }

    public static class PubSubMessages
    {
        public const string PROFILE_UPDATED = "PROFILEUPDATED";
        public const string SHOW_MESSAGE = "SHOWMESSAGE";
    }
}
