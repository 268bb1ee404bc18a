namespace Missions.CriticalTasks
{
    /// <summary>
    /// The kinds of critical task. Salvage and Raid each have their own task asset class.
    /// </summary>
    public enum CriticalTaskType
    {
        Salvage,
        Extraction,
        Raid
    }
}
