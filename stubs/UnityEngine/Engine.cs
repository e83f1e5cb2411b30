// Stand-in for the Unity engine: the scene's live objects and the frame loop that runs the scripts.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        // The live objects of the scene, in the order they were made.
        public static IReadOnlyList<GameObject> Objects => objects;

        // Empties the scene, so that the host can build a new one.
        public static void Clear() => objects.Clear();

        // One frame: Start once for each new behaviour, in the order the objects were made (objects made
        // meanwhile included), then Update, LateUpdate and OnGUI. Objects that are not active are skipped.
        public static void Step(float deltaTime, KeyCode? pressed = null)
        {
            Time.deltaTime = deltaTime;
            Input.pressed = pressed;
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour behaviour in Behaviours(objects[i]).Where(b => !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" })
            {
                foreach (GameObject gameObject in objects.ToList())
                {
                    foreach (MonoBehaviour behaviour in Behaviours(gameObject).Where(b => b.started))
                    {
                        Call(behaviour, message);
                    }
                }
            }
            Input.pressed = null;
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject gameObject) =>
            gameObject.activeSelf ? gameObject.components.OfType<MonoBehaviour>() : Enumerable.Empty<MonoBehaviour>();

        static void Call(MonoBehaviour behaviour, string message) =>
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
