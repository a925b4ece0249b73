// Stands in for the Unity engine: Fruit.cs names this namespace and calls nothing in it.
namespace UnityEngine.U2D
{
    internal static class Namespace
    {
    }
}
