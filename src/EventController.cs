/*
 * Routes game events to handlers registered per event id, calling them in registration order;
 * handlers can be dropped singly or all those bound to one object at once. msgBuilding pairs a
 * building id with a level.
 */
using System;
using System.Collections.Generic;

public class EventController
{
    public delegate void Handler(GameEvent e);

    Dictionary<GameEvent.EVENT, List<Handler>> _map = new Dictionary<GameEvent.EVENT, List<Handler>>();

    public void AddHandler(GameEvent.EVENT id, Handler handler)
    {
        if (!_map.ContainsKey(id))
            _map[id] = new List<Handler>();

        List<Handler> list = _map[id];

        Assert.assert(!list.Contains(handler), "unknown");
        list.Add(handler);
    }

    public void RemoveHandler(GameEvent.EVENT id, Handler handler)
    {
        if (!_map.ContainsKey(id))
            _map[id] = new List<Handler>();

        List<Handler> list = _map[id];

        list.Remove(handler);
    }

    public void Dispatch(GameEvent e)
    {
        if (_map.ContainsKey(e.id))
        {
            List<Handler> handlers = _map[e.id];
            // Handlers must not add or remove handlers for this id while it runs, since a List
            // throws when changed during foreach.
            foreach (Handler handler in handlers)
            {
                handler(e);
            }
        }
    }

    public void RemoveAllHandleBelongTo(object target)
    {
        foreach (var pair in _map)
        {
            GameEvent.EVENT id = pair.Key;
            // Iterates a copy because RemoveHandler changes the original list; the id is already a
            // key, so _map itself is untouched.
            foreach (Handler handler in new List<Handler>(pair.Value))
            {
                if (handler.Target == target)
                {
                    RemoveHandler(id, handler);
                }
            }
        }
    }
}

public class msgBuilding
{
    public int buildingId;
    public int buildingLevel;

    public msgBuilding(int buildingId , int buildingLevel)
    {
        this.buildingId = buildingId;
        this.buildingLevel = buildingLevel;
    }
}
