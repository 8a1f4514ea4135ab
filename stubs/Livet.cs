// Stand-in for the Livet MVVM library, which no registry here serves: only what the program calls.
using System.Windows.Threading;

namespace Livet
{
    public static class DispatcherHelper
    {
        public static Dispatcher UIDispatcher { get; set; }
    }

    public class ViewModel
    {
    }
}
