/// <summary>
/// Game-wide services; the controller manager is made here, so it exists before any scene object
/// asks for it.
/// </summary>
public class GlobalManager
{
    public static MogaControllerManager MogaControllerManager = new MogaControllerManager();
}
