/// <summary>
/// A routine the game keeps a handle on; Sandbox only declares a field of it.
/// </summary>
public class ManagedRoutine
{
}
