/*
 * Tags of the more-games showcase; the lower-case name is sent as the request's tag.
 */
namespace RentaBex.CrossPromo.Plugin.Domain
{
    public enum MoreGamesFilters
    {
        None,
        Featured,
        Gamer,
        Family,
        Board
    }
}
