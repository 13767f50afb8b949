using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The first direct child (active or not) with exactly this name, or null; grandchildren are
    /// not searched.
    /// </summary>
    public static GameObject GetChildByName(this GameObject gameObject, string name)
    {
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Like GetComponent, but a missing component throws at once (naming the object's path)
    /// instead of giving null that fails later.
    /// </summary>
    public static T GetRequiredComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            throw new UnityException("Required component " + typeof(T).Name + " missing on " + gameObject.GetEditorPath());
        }
        return component;
    }

    public static RectTransform GetRectTransform(this GameObject gameObject)
    {
        return gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Reparents the object under parent keeping its local position, rotation and scale (as the
    /// prefab has them), rather than keeping its world placement as SetParent does by default.
    /// </summary>
    public static void SetParentKeepingTransform(this GameObject gameObject, GameObject parent)
    {
        gameObject.transform.SetParent(parent.transform, false);
    }

    /// <summary>
    /// The object's place in the hierarchy as the editor shows it, for messages: the names from the
    /// root down, separated by '/', for example "Canvas/Game/Poem".
    /// </summary>
    public static string GetEditorPath(this GameObject gameObject)
    {
        string path = gameObject.name;
        Transform parent = gameObject.transform.parent;
        while (parent != null)
        {
            path = parent.gameObject.name + "/" + path;
            parent = parent.parent;
        }
        return path;
    }
}
