/*
 * Exposes the player given at construction and a lazily created game list for the view to bind to.
 */
using System.Collections.ObjectModel;
using FenneNia.Domain.Models;
using FenneNia.Games.Models;

namespace FenneNia.Games.ViewModels
{
    public class MainViewModel
    {
        private ObservableCollection<ItemModel> _gamesList;

        public MainViewModel( PlayerModel player )
        {
            Player = player;
        }

        public PlayerModel Player { get; set; }

        public ObservableCollection<ItemModel> GamesList
        {
            // Created on first read and then reused, so every caller gets the same non-null
            // collection.
            get { return _gamesList ?? (_gamesList = new ObservableCollection<ItemModel>()); }
        }

        public bool IsVerifyModule( string uid )
        {
           return true;
        }
    }
}
