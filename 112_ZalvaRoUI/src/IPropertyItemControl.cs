/*
 * Contract with a single Reset method that takes no arguments and returns nothing.
 */
namespace ZalvaRo.UI
{
    public interface IPropertyItemControl
    {
        void Reset();
    }
}
