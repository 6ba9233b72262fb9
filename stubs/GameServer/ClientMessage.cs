// The stand-in game server: one message from the client, decoded by the wire in use.
using System.Collections.Generic;

namespace StandInServer
{
    public enum ClientKind { Login, CreateRole, DeleteRole, ChooseRole, Ready, Custom, Unknown }

    public class ClientMessage
    {
        public ClientKind Kind;
        public string Account;
        public string Password;
        /// <summary>The role name of create, delete and choose.</summary>
        public string Name;
        public int Slot;
        /// <summary>Create role: config and photo id. Custom: the command first, then its arguments.</summary>
        public List<object> Args = new List<object>();
        /// <summary>The message in readable form, for the server's log.</summary>
        public string Text;
    }
}
