/*
 * Declares an empty public class with no members or behavior.
 */
namespace MicroLecturer.Model
{
    public class Class1
    {
    }
}
