// Stand-in for the Unity engine: the player loop and scene loading, reduced to what a host
// program needs to drive the project's scripts (frames, coroutines, serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: steps frames, clears every live object between runs and
    /// writes serialized fields by name, as scene loading does.
    /// </summary>
    public static class EngineLoop
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<Component> components = new List<Component>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines =
            new List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)>();

        /// <summary>
        /// One frame: advances the time, runs Start and Update on the live enabled behaviours in the
        /// order they were made, then resumes the coroutines that are due.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
            {
                if (!IsRunning(behaviour)) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                if (IsRunning(behaviour)) Call(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                // Any yielded value other than WaitForSeconds, a nested routine included, resumes
                // on the next Step, unlike Unity, which waits for a yielded nested routine to
                // finish.
                if (coroutine.resumeAt > Time.time) continue;
                coroutines.Remove(coroutine);
                // Only a destroyed owner drops its routine here; an owner whose object was set
                // inactive still resumes, unlike Unity, which stops its coroutines on
                // deactivation.
                if (coroutine.owner) Resume(coroutine.owner, coroutine.routine);
            }
        }

        /// <summary>
        /// Destroys every live object and drops the coroutines, so the next run starts empty.
        /// </summary>
        public static void Clear()
        {
            foreach (Component component in components.ToArray())
            {
                if (component) Object.Destroy(component.gameObject);
            }
            components.Clear();
            coroutines.Clear();
        }

        /// <summary>
        /// Writes a field by name, private ones too, as the engine does when it loads a scene.
        /// </summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Declared);
                if (info == null) continue;
                info.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static bool IsRunning(Behaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private static bool IsEnabled(Component component) => component is not Behaviour behaviour || behaviour.enabled;

        private static void Call(Component component, string method)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, Declared, Type.EmptyTypes);
                if (info == null) continue;
                info.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly) yield return field;
                }
            }
        }

        /// <summary>
        /// Like the engine's serializer, sets the null serialized arrays and lists empty.
        /// </summary>
        internal static void FillEmptyCollections(Object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null) continue;
                if (field.FieldType.IsArray) field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(field.FieldType));
            }
        }

        internal static void Register(Component component)
        {
            FillEmptyCollections(component);
            components.Add(component);
        }

        internal static void Enable(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            if (IsEnabled(component)) Call(component, "OnEnable");
        }

        internal static void SetActiveInHierarchy(GameObject gameObject, bool active)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (active) Enable(component);
                else if (component.awoken && IsEnabled(component)) Call(component, "OnDisable");
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) SetActiveInHierarchy(child.gameObject, active);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds waitForSeconds ? waitForSeconds.seconds : 0f;
            coroutines.Add((owner, routine, Time.time + wait));
        }

        /// <summary>
        /// Destruction is immediate here: OnDisable and OnDestroy run and the components leave the
        /// frame list within the call, unlike Unity, which delays destruction until after the
        /// current Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            // A destroyed component is only flagged: it stays in the frame list and gets no
            // OnDestroy, unlike Unity, which calls OnDestroy on it.
            if (obj is not GameObject gameObject) return;
            if (gameObject.activeInHierarchy) SetActiveInHierarchy(gameObject, false);
            DestroyHierarchy(gameObject);
            gameObject.transform.parent = null;
        }

        private static void DestroyHierarchy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                if (component.awoken) Call(component, "OnDestroy");
                component.destroyed = true;
                components.Remove(component);
            }
            foreach (Transform child in gameObject.transform.children.ToArray()) DestroyHierarchy(child.gameObject);
        }

        internal static T[] FindObjectsOfType<T>() where T : Object =>
            components.OfType<T>().Where(x => x && ((Component) (Object) x).gameObject.activeInHierarchy).ToArray();

        internal static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { activeSelf = false };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(x => x is not Transform))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        /// <summary>
        /// Copies the serialized fields of each copied component; a reference to an object inside
        /// the copied hierarchy, alone or in an array, points at its copy.
        /// </summary>
        internal static void CopyFields(Dictionary<Object, Object> copies)
        {
            foreach (var (original, copy) in copies)
            {
                if (original is not Component || original is Transform) continue;
                foreach (FieldInfo field in SerializedFields(original.GetType()))
                {
                    // Values are copied by reference, so a serializable class or a list is shared
                    // between original and copy, and objects inside a list are not remapped,
                    // unlike Unity's Instantiate, which clones such data.
                    field.SetValue(copy, Remap(field.GetValue(original), copies));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj) return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is not Array array || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            var result = (Array) array.Clone();
            for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), copies), i);
            return result;
        }
    }
}
