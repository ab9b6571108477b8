/*
 * Contract for race creation parts: initialise, validate with a string result, and release the
 * view model.
 */
using System.Windows.Controls;
using FenneNia.Domain.Interfaces;
using FenneNia.Race.Models;

namespace FenneNia.Race.Interfaces
{
    /// <summary>
    /// 创建
    /// </summary>
    public interface ICreateRace
    {
        void Init();
        string ValidationData();
        void ReleaseViewModel();
    }
}
