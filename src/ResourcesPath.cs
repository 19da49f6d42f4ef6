// The game's Resources path helper, written from its caller (UIResManager).
using StreamLoad;

public static class ResourcesPath
{
    public static string GetUIResPath(string name)
    {
        return "Prefabs/GamePages/" + name;
    }

    public static string GetResourceFilePath(string name, ResourceType type)
    {
        switch (type)
        {
            // UI names take the page prefab folder from GetUIResPath, so "Shop" becomes
            // "Prefabs/GamePages/Shop".
            case ResourceType.UI:
                return GetUIResPath(name);
            // Both audio kinds share the Sound/ folder.
            case ResourceType.AudioClip:
            case ResourceType.RT_AUDIOCLIP:
                return "Sound/" + name;
            case ResourceType.Texture2D:
            case ResourceType.RT_TEXTURE:
                return "Texture/" + name;
            // Any other type returns the name unchanged, with no folder prefix.
            default:
                return name;
        }
    }
}
