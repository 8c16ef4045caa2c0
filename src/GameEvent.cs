/// <summary>
/// An event sent through EventController: its id, and what it carries (e.g. a msgBuilding).
/// </summary>
public class GameEvent
{
    public enum EVENT
    {
        NONE,
        BUILDING_UPGRADE,
    }

    public EVENT id;
    public object data;

    public GameEvent(EVENT id, object data = null)
    {
        this.id = id;
        this.data = data;
    }
}
