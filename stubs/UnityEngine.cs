// Stand-in for the Unity engine: only the members that the plug-in and the stand-in game use.
namespace UnityEngine
{
    public class Object
    {
        // An object that exists is true, a missing one false.
        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null);
    }

    public class MonoBehaviour : Object
    {
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)System.Math.Floor(f);
    }
}
