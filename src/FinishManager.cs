/// <summary>
/// Savers subscribe to SaveData; Main invokes it on quit and pause (and resets it at its start).
/// </summary>
public class FinishManager
{
    public static System.Action SaveData = delegate { };
}
