/*
 * Static publish and subscribe hub for critical task events: success, failure, countdown ticks,
 * warnings, task start and progress ticks. Callers raise events through the Invoke methods, which
 * do nothing when no handler is attached. Because the events are static, handlers stay attached
 * until they are removed.
 */
using System;
using UnityEngine;

namespace Missions.CriticalTasks
{
    public static class CriticalTaskMessageBus
    {
        public static event Action CriticalTaskSuccess;
        public static void InvokeCriticalTaskSuccess()
        {
            CriticalTaskSuccess?.Invoke();
        }        
        
        public static event Action CriticalTaskFailure;
        public static void InvokeCriticalTaskFailure()
        {
            CriticalTaskFailure?.Invoke();
        }        
        
        public static event Action<float> CriticalTaskCountdownTick;
        public static void InvokeCriticalTaskCountdownTick(float remaining)
        {
            CriticalTaskCountdownTick?.Invoke(remaining);
        }        
        
        public static event Action<CriticalTask> CriticalTaskWarning;
        public static void InvokeCriticalTaskWarning(CriticalTask criticalTask)
        {
            CriticalTaskWarning?.Invoke(criticalTask);
        }        
        
        public static event Action<CriticalTask, Transform> CriticalTaskStart;
        public static void InvokeCriticalTaskStart(CriticalTask criticalTask, Transform transform)
        {
            CriticalTaskStart?.Invoke(criticalTask, transform);
        }        
        
        public static event Action<float> CriticalTaskTick;
        /// <summary>
        /// Raised by the objective zones and the raid group with completion from 0 to 1.
        /// </summary>
        public static void InvokeCriticalTaskTick(float percentage)
        {
            CriticalTaskTick?.Invoke(percentage);
        }
    }
}
