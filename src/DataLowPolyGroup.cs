/*
 * Stores parsed low-poly data per TID. ParseBundle fills it from each pack's deciphered JSON, and
 * GenGameTexture reads the piece count back.
 */
using System.Collections.Generic;
using LitJson;

public class DataLowPolyGroup
{
    private Dictionary<string, DataLowPoly> _dicLowPolys = new Dictionary<string, DataLowPoly>();

    public Dictionary<string, DataLowPoly> dicLowPolys
    {
        get { return _dicLowPolys; }
    }

    public DataLowPoly GetLowPoly(string TID)
    {
        DataLowPoly dataLowPoly;
        _dicLowPolys.TryGetValue(TID, out dataLowPoly);

        return dataLowPoly;
    }

    public DataLowPoly SetLowPoly(string TID, string content)
    {
        JSONNode json = JSON.Parse(content);

        DataLowPoly dataLowPoly = new DataLowPoly();
        dataLowPoly.Load(TID, json);

        // Dictionary.Add throws if the TID already has data, so each TID can be set only once.
        _dicLowPolys.Add(TID, dataLowPoly);

        return dataLowPoly;
    }
}
