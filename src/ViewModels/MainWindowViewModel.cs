/*
 * View model for the debug-mode main window; its Initialize method does nothing.
 */
using Livet;

using SoftwareUpdateCheckLightTool.Models;

namespace SoftwareUpdateCheckLightTool.ViewModels
{
    public class MainWindowViewModel : ViewModel
    {
        public void Initialize()
        {
        }
    }
}
