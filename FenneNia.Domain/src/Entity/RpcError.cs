/*
 * Error reply pairing ErrorMsg text with an Exception. The constructor presets a plain Exception,
 * so the property starts non-null.
 */
using System;
using FenneNia.NetCore.Packet;

namespace FenneNia.Domain.Entity
{
    public class RpcError : IMessage
    {
        public string ErrorMsg { get; set; }

        public Exception Exception { get; set; }

        public RpcError()
        {
            Exception = new Exception();
        }
    }
}
