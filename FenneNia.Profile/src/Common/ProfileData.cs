/*
 * Holds the current player in one static property that the whole module shares.
 */
using FenneNia.Domain.Models;

namespace FenneNia.Profile.Common
{
    public class ProfileData
    {
        public static PlayerModel Player { get; set; }
    }
}
