/*
 * Contract for a club's pending applications: read them, then answer several at once, by their
 * Ids, with one status.
 */
using System;
using System.Collections.Generic;
namespace FenneNia.Club.Interfaces
{
    public interface IManageApplayPlayerService
    {
        void GetApplyListArgs(Action<Exception> onException, Action<byte[]> onResult);
        void ManageApplArgs(List<long> applyIdList, long status, long clubId, Action<Exception> onException, Action<byte[]> onResult);
    }
}
