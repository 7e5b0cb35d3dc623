/*
 * Enumerates map kinds as 16-bit values numbered from zero.
 */
namespace Halo3Map.Map
{
    public enum Map_Type : short
    {
        single_player,
        multi_player,
        mainmenu,
        shared,
        single_player_shared,
    }
}
