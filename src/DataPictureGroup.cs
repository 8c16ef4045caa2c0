/*
 * Holds DataPicture entries keyed by TID, built from a JSON array in bytes that Init reads from
 * local file storage or that UpdateVersionByServer receives and saves. Both paths go through
 * GenData, and the list getters only read the resulting dictionary.
 */
using System.Collections.Generic;
using LitJson;

public class DataPictureGroup
{
    private Dictionary<string, DataPicture> _dicPictures = new Dictionary<string, DataPicture>();

    /// <summary>
    /// Returns the live dictionary itself, so callers can change the entries the other methods
    /// read.
    /// </summary>
    public Dictionary<string, DataPicture> dicPictures
    {
        get { return _dicPictures; }
    }

    public DataPicture GetImage(string TID)
    {
        DataPicture picture;
        // When TID is absent, picture stays at its default value, which is what gets returned.
        _dicPictures.TryGetValue(TID, out picture);
        return picture;
    }

    public List<string> GetAllPictures()
    {
        List<string> list = new List<string>();
        foreach (DataPicture picture in _dicPictures.Values)
        {
            list.Add(picture.TID);
        }
        return list;
    }

    public List<string> GetRankPictureList()
    {
        List<string> list = new List<string>();
        List<DataPicture> pictures = new List<DataPicture>();
        foreach (DataPicture picture in _dicPictures.Values)
        {
            pictures.Add(picture);
        }
        // List.Sort with no comparer uses DataPicture's own comparison to set the rank order.
        pictures.Sort();
        foreach (DataPicture picture in pictures)
        {
            list.Add(picture.TID);
        }
        return list;
    }

    public List<string> GetDefaultPictureList()
    {
        List<string> list = new List<string>();
        List<DataPicture> pictures = new List<DataPicture>();
        foreach (DataPicture picture in _dicPictures.Values)
        {
            // Only entries whose order is 0 are kept before sorting.
            if (picture.order == 0)
                pictures.Add(picture);
        }
        pictures.Sort();
        foreach (DataPicture picture in pictures)
        {
            list.Add(picture.TID);
        }
        return list;
    }

    public void Init()
    {
        LoadByLocal(AssetConfig.Instance.GetVersionFileName());
    }

    private void LoadByLocal(string name)
    {
        //版本信息只在本地存储和更新，不使用WWW读取
        byte[] bin = DynamicFileControl.QueryFileContent(name);
        GenData(bin);
    }

    public void UpdateVersionByServer(byte[] bin)
    {
        // The bytes are saved before GenData validates them, so a rejected payload is still
        // written to the upgrade file.
        DynamicFileControl.ReplaceFileStream(bin, AssetConfig.Instance.UpgradeVersionName());
        GenData(bin);
    }

    private void GenData(byte[] bin)
    {
        // Null or badly formatted input leaves the current entries untouched; only valid input
        // clears and rebuilds them.
        if (bin != null)
        {
            bool isValid = JsonHelper.VerifyFormat(bin);
            if (!isValid)
            {
                return;
            }
            _dicPictures.Clear();
            string jsonStr = StringHelper.ReadFromBytes(bin,false);
            JSONNode jsonData = JSON.Parse(jsonStr);
            int len = jsonData.Count;
            for (int i = 0; i < len; i++)
            {
                DataPicture info = new DataPicture();
                // Load gets the array index and element and returns the key; a repeated TID makes
                // Add throw, keeping only earlier entries.
                string TID = info.Load(i, jsonData[i]);
                _dicPictures.Add(TID, info);
            }
        }
    }
}
