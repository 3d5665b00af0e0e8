// Plain stand-in for Awesome.Iiko.ViewSession, a library outside this project that no registry
// serves: it lets the plug-in start and stop its view session and does nothing more.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
