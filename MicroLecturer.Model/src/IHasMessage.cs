namespace MicroLecturer.Model
{
    /// <summary>
    /// Members use mixed-case names exactly as declared, so implementers must match them.
    /// </summary>
    public interface IHasMessage
    {
        string id { get; set; }
        bool hasMessage { get; set; }
        string Icon { get; set; }
        string LastIcon { get; set; }
        string nodeName { get; set; }
    }
}
