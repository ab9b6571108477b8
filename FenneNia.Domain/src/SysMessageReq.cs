/*
 * A local system-message request: name, content, an optional parameter and a type, stamped with an
 * id, a creation time and a fixed timeout, with an optional callback run through SetResult. The
 * short constructors chain to the four-argument one, filling in NoticeType and a null callback.
 */
using System;

namespace FenneNia.Domain
{
    public class SysMessageReq
    {
        public long Uid { get; private set; }

        public string Name { get; private set; }

        public string Content { get; private set; }

        public object Parameter { get; private set; }

        /// <summary>
        /// Each constructor copies this 3000 into MillisecondsTimeout; no constructor accepts
        /// another value, and the setter is private.
        /// </summary>
        private const int Timeout = 3000;

        /// <summary>
        /// Set once by the field initializer when the object is built, using local DateTime.Now
        /// rather than UTC.
        /// </summary>
        private readonly DateTime _createTime = DateTime.Now;

        public DateTime CreateTime
        {
            get { return _createTime; }
        }

        public int MillisecondsTimeout { get; private set; }

        private readonly Action<SysMessageResp> _onResult;

        public SysMessageType SystemMessageType { get; private set; }

        public SysMessageReq(string name, string content, SysMessageType messageType, Action<SysMessageResp> onResult)
        {
            // Uid is a sequence number taken from InterlockedUtil, not a user id; the int it
            // returns widens to long.
            this.Uid = NextRequestSeqId();
            this.Name = name;
            this.Content = content;
            this.MillisecondsTimeout = Timeout;
            this.SystemMessageType = messageType;
            this._onResult = onResult;
        }

        /// <summary>
        /// Only this constructor sets Parameter; the others leave it null.
        /// </summary>
        public SysMessageReq(string name, string content, object parameter, SysMessageType messageType,
            Action<SysMessageResp> onResult)
        {
            this.Uid = NextRequestSeqId();
            this.Name = name;
            this.Content = content;
            this.Parameter = parameter;
            this.MillisecondsTimeout = Timeout;
            this.SystemMessageType = messageType;
            this._onResult = onResult;
        }

        /// <summary>
        /// Equivalent to calling the four-argument constructor with NoticeType and no callback, so
        /// SetResult does nothing on such a request.
        /// </summary>
        public SysMessageReq(string name, string content)
            : this(name, content, SysMessageType.NoticeType, null)
        {
        }

        public SysMessageReq(string name, string content, SysMessageType messageType)
            : this(name, content, messageType, null)
        {
        }

        /// <summary>
        /// With no callback, as after the two- or three-argument constructors, the response is
        /// dropped silently.
        /// </summary>
        public void SetResult(SysMessageResp respone)
        {
            if (_onResult == null) return;
            _onResult(respone);
        }

        /// <summary>
        /// Uses no instance state; it only forwards to InterlockedUtil.NextRequestSeqId.
        /// </summary>
        private int NextRequestSeqId()
        {
            return InterlockedUtil.NextRequestSeqId();
        }
    }
}
