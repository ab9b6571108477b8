/*
 * Event arguments that carry the player model the event is about.
 */
using System;
using FenneNia.Domain.Models;

namespace FenneNia.Client.Events
{
    public class UserEventArgs : EventArgs
    {
        public PlayerModel UserProfile { get; set; }
        public UserEventArgs(PlayerModel user)
        {
            UserProfile = user;
        }
    }
}
