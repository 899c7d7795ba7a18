using System.Collections.Generic;

public interface IUpdateSchedulable
{
    void ScheduledUpdate();
}

/// <summary>
/// Calls ScheduledUpdate on every scheduled item once a frame; Director drives it.
/// </summary>
public static class UpdateManager
{
    static private readonly List<IUpdateSchedulable> _items = new List<IUpdateSchedulable>();

    static public void ScheduleUpdate(IUpdateSchedulable item)
    {
        if (!_items.Contains(item))
            _items.Add(item);
    }

    static public void UnscheduleUpdate(IUpdateSchedulable item)
    {
        _items.Remove(item);
    }

    static public void Update()
    {
        // An item unscheduled by another one during this frame is skipped.
        foreach (var item in _items.ToArray())
        {
            if (_items.Contains(item))
                item.ScheduledUpdate();
        }
    }
}
