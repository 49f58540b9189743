/*
 * An internal class with no state, holding only an empty constructor.
 */
namespace IMControl.Model
{
    class QuickRelayItem
    {
        public QuickRelayItem()
        {
        }
    }
}
