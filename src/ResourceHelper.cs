using UnityEngine;

public class ResourceHelper
{
    /// <summary>
    /// Puts a copy of the prefab at path into the scene and returns it. A missing resource throws.
    /// </summary>
    public static GameObject Load(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        return Object.Instantiate(prefab);
    }
}
