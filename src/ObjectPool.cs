/*
 * Reuses objects loaded from Resources, keyed by "bundle/name". Get hands back an inactive
 * instance if one exists and instantiates a new one otherwise, so callers return an object simply
 * by deactivating it. GetSprite loads a sprite by the same path scheme without pooling.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : Singleton<ObjectPool>
{
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public GameObject Get(string bundle, string name, bool active = true)
    {
        string path = bundle + "/" + name;
        if (!pool.TryGetValue(path, out List<GameObject> list))
        {
            list = new List<GameObject>();
            pool.Add(path, list);
        }
        // Drops entries whose objects were destroyed, which Unity compares equal to null, before
        // searching.
        list.RemoveAll(go => go == null);
        // An inactive instance is free to be used again.
        GameObject obj = list.Find(go => !go.activeSelf);
        if (obj == null)
        {
            obj = GameObject.Instantiate(Resources.Load<GameObject>(path));
            list.Add(obj);
        }
        // With active false the object stays inactive, so the next Get may hand out the same
        // object again.
        obj.SetActive(active);
        return obj;
    }

    public static Sprite GetSprite(string atlas, string name)
    {
        return Resources.Load<Sprite>(atlas + "/" + name);
    }
}
