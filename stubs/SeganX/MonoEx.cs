// Stand-in for the SeganX framework's MonoEx extension helpers (global namespace).
public static class MonoEx
{
    public static T As<T>(this object o) where T : class
    {
        return o as T;
    }

    public static bool IsNullOrEmpty(this string s)
    {
        return string.IsNullOrEmpty(s);
    }
}
