// Stand-in for the Unity editor's UnityEditor namespace (the files only name it; nothing of it runs here).
namespace UnityEditor
{
    internal static class EditorNamespace
    {
    }
}
