/*
 * View ids that the screens use at run time to find views and their fragment container.
 */
namespace Evsator.AndroidResource
{
    public interface IResourceId
    {
        int ActionBarBack { get; }
        int CustomToastLayout { get; }
        int IconContainer { get; }
        int TextToShow { get; }
        int FrameLayout { get; }
        int FragmentContainer { get; }
    }
}
