using System;

namespace FenneNia.Domain
{
    public class SysMessageResp
    {
        /// <summary>
        /// 返回的自定义数据
        /// </summary>
        public Object OutParam { get; set; }
        
        /// <summary>
        /// 处理结果
        /// </summary>
        public SysMessageResult Result { get; set; }
    }
}
