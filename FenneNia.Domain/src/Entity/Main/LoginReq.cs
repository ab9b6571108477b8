/*
 * Login request with user name, password, ip, integer client and login type codes and a version
 * string. The constructor presets ClientType to 1 and LoginType to 0, so a request that never sets
 * them still sends those values.
 */
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity.Main
{
    public class LoginReq : IMessage
    {
        public string UserName { get; set; }

        public string UserPwd { get; set; }

        public string Ip { get; set; }

        public int ClientType { get; set; }

        public int LoginType { get; set; }

        public string Version { get; set; }
        public LoginReq()
        {
            this.ClientType = 1; // 1 win , 2  , 3 andriod
            this.LoginType = 0;
        }
    }
}
