/// <summary>
/// Plain data holders for resource hot-fix work: one describes a resource by name, type, resource
/// name and file size, casting an integer to ResHotfixType; the other pairs a callback with a file
/// size.
/// </summary>
public class ResourceHotfixUnit
{
    public string name;
    public ResHotfixType type;
    public string resName;
    public int fileSize;

    public ResourceHotfixUnit()
    {
    }

    public ResourceHotfixUnit(string _name, int _type, string _resName, int _fileSize)
    {
        name = _name;
        type = (ResHotfixType)_type;
        resName = _resName;
        fileSize = _fileSize;
    }

}

public class ResHotfixLoadedCallBackUnit
{
    public int fileSize;
    public ResHotfixLoadedCallBack cb;
    
    public ResHotfixLoadedCallBackUnit(ResHotfixLoadedCallBack _cb, int _fileSize)
    {
        cb = _cb;
        fileSize = _fileSize;
    }
}
