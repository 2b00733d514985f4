/// <summary>
/// Declares the handler type for item events, which is given the item's id.
/// </summary>
public class ItemManagerEvent
{
    public delegate void ItemManagerEventHandler(int itemId);
}
