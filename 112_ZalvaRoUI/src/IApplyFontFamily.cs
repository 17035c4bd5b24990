/*
 * Contract for objects that take a font family name to apply.
 */
namespace ZalvaRo.UI
{
    public interface IApplyFontFamily
    {
        void ApplyFontFamily(string fontFamily);

    }
}
