/*
 * Seven side mission location types, numbered from zero in declared order.
 */
namespace Missions
{
    public enum SideMissionLocationType
    {
        Bunker,
        City,
        Facility,
        OilRefinery,
        Tundra,
        Suburb,
        Jungle
    }
}
