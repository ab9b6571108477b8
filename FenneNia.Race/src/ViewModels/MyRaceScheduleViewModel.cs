/*
 * Holds a player's own tournament schedule as a list of MyRaceItemModel entries, created empty and
 * replaceable.
 */
using System.Collections.Generic;
using FenneNia.Race.Models;

namespace FenneNia.Race.ViewModels
{
    public class MyRaceScheduleViewModel
    {
        /// <summary>
        /// 个人参赛赛程列表
        /// </summary>
        public List<MyRaceItemModel> RaceScheduleList { get; set; }

        public MyRaceScheduleViewModel()
        {
            RaceScheduleList = new List<MyRaceItemModel>();
        }
    }
}
