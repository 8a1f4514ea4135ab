/*
 * Code-behind for the main window: once its content has first rendered, it calls Initialize on the
 * view model, and does nothing if the DataContext is not a MainWindowViewModel.
 */
using SoftwareUpdateCheckLightTool.ViewModels;
using System;
using System.Windows;

namespace SoftwareUpdateCheckLightTool.Views
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            (DataContext as MainWindowViewModel)?.Initialize();
        }
    }
}
