// Stand-in for Mono's I18N.West assembly (not served): SplashActivity only constructs CP437 so that
// the assembly is loaded before the container scan.
namespace I18N.West
{
    public class CP437
    {
    }
}
