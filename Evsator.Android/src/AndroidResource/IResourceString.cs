/*
 * String resource ids whose text is a Font Awesome glyph, shown as an icon.
 */
namespace Evsator.AndroidResource
{
    public interface IResourceString
    {
        int FontAwesomeWarning { get; }
        int FontAwesomeAngleLeft { get; }
    }
}
