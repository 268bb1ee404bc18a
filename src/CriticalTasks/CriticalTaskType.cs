namespace Missions.CriticalTasks
{
    /// <summary>
    /// The kinds of critical task. Each has its own task asset class.
    /// </summary>
    public enum CriticalTaskType
    {
        Salvage,
        Extraction,
        Raid
    }
}
