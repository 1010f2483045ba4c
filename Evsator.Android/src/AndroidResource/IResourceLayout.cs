/*
 * Layout resource ids that the screens inflate, obtained through the application's resolver.
 */
namespace Evsator.AndroidResource
{
    public interface IResourceLayout
    {
        int BarcodeRead { get; }
        int ActionBar { get; }
        int CustomToast { get; }
        int Web { get; }
        int Splash { get; }
    }
}
