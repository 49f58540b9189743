namespace MicroLecturer.Model
{
    /// <summary>
    /// Contract for CommonDataHelper's ID-to-name table; ID must not be null when an implementer is
    /// added there.
    /// </summary>
    public interface INameInfo
    {
        string ID { get; }
        string Name { get; }
    }
}
