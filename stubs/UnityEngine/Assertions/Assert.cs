// Stand-in for the Unity engine: UnityEngine.Assertions. The game's scripts import the namespace but call nothing
// in it; a namespace needs a type to exist in the assembly, so an empty internal Assert holds its place.
namespace UnityEngine.Assertions
{
    static class Assert { }
}
