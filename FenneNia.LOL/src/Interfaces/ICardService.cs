using System;

namespace FenneNia.LOL.Interfaces
{
    /// <summary>
    /// 英雄管理接口
    /// </summary>
    public interface ICardService
    {
        /// <summary>
        /// 获取英雄列表
        /// </summary>
        /// <param name="onResult"></param>
        void GetMatchModelListArgs(Action<byte[]> onResult);
    }
}
