/*
 * Drives the keypad chooser window, which lists the layouts returned by the repository and offers,
 * for each row, launching, copying, creating a desktop shortcut or deleting. The window keeps its
 * own observable list of layouts bound to KeypadList. Each handler that creates or deletes through
 * the repository also updates that list, so the view follows without reloading. Launching or
 * creating a keypad opens a window from the factory and then closes this one. Name checks for
 * copies and new keypads are made only against this in-memory list.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Controls;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    public partial class MainWindow : Window
    {
        public MainWindow(
            ILayoutRepository layoutRepository,
            IKeypadWindowFactory keypadWindowFactory)
        {
            mLayoutRepository = layoutRepository;
            mKeypadWindowFactory = keypadWindowFactory;

            InitializeComponent();

            TitleText.Text = Title;
            // Binding the observable collection here means later Add and Remove calls on mLayouts
            // update the list shown.
            KeypadList.ItemsSource = mLayouts;
        }

        private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        
        private void CloseWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Layouts are loaded once, sorted by name; entries added later by copy or create are
            // appended at the end rather than sorted in.
            foreach (var layout in mLayoutRepository.FindAll().OrderBy(l => l.Name))
                mLayouts.Add(layout);
        }

        private void Keypad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click launches; single clicks fall through unhandled.
            if (e.ClickCount!=2)
                return;

            // The clicked element's DataContext is the Layout of its row in KeypadList.
            LaunchKeypad((sender as FrameworkElement).DataContext as Layout);
            Close();
            e.Handled = true;
        }

        private void LaunchKeypad(
            Layout layout,
            bool   enterEditMode = false)
        {
            var wnd = mKeypadWindowFactory.CreateKeypadWindow(layout, enterEditMode);
            wnd.Show();
        }

        private void CopyIconBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CreateCopy((sender as FrameworkElement).DataContext as Layout);
        }

        private void CreateCopy(Layout layout)
        {
            var copy = mLayoutRepository.Clone(layout);
            // The clone gets a name before saving so that it does not match the name of any listed
            // layout.
            copy.Name = CreateCopyName(layout.Name);

            mLayoutRepository.SaveAsNew(copy);
            mLayouts.Add(copy);
        }

        private string CreateCopyName(string name)
        {
            string copyName = name+" - Copy";
            int    n        = 2;

            // Tries 'Name - Copy', then 'Name - Copy (2)', '(3)' and so on; for example, if 'Alpha
            // - Copy' and 'Alpha - Copy (2)' exist, the result is 'Alpha - Copy (3)'. This
            // comparison is case-sensitive, unlike the check in CreateKeypad_Click.
            while (mLayouts.Any(l => l.Name==copyName))
            {
                copyName = string.Format("{0} - Copy ({1})", name, n);
                n++;
            }

            return copyName;
        }

        private void CreateShortcutIconBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Layout layout = (sender as FrameworkElement).DataContext as Layout;
            var    result = MessageBox.Show(this, "Would you like to create a desktop shortcut to launch this keypad?\r\n\r\n"+layout.Name,
                                            "Confirm Create Shortcut", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result!=MessageBoxResult.Yes)
                return;

            CreateShortcut(layout);
        }

        private void CreateShortcut(Layout layout)
        {
            // The shortcut targets the running executable and starts in its folder.
            string exePath = Environment.ProcessPath;

            // A COM object is created late-bound from its CLSID, and its SpecialFolders and
            // CreateShortcut members are reached through dynamic.
            dynamic shell     = Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            dynamic desktop   = shell.SpecialFolders.Item("Desktop");
            // Invalid filename characters are stripped from the layout name for the file, while
            // the description keeps the full name.
            string  shortPath = desktop+"\\FS-Keypad - "+PrepareNameForFilename(layout.Name)+".lnk";
            dynamic shortcut  = shell.CreateShortcut(shortPath);

            shortcut.Description      = "FS-Keypad - "+layout.Name;
            shortcut.TargetPath       = exePath;
            // The layout path is quoted so that a path with spaces reaches the program as one
            // argument.
            shortcut.Arguments        = "\""+layout.Path+"\"";
            shortcut.WorkingDirectory = Path.GetDirectoryName(exePath);
            shortcut.Save();
        }

        private string PrepareNameForFilename(string name)
        {
            // Each invalid character is removed rather than replaced, so 'A/B' becomes 'AB'.
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c.ToString(), "");

            return name;
        }

        private void DeleteIconBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var layout = (sender as FrameworkElement).DataContext as Layout;
            var result = MessageBox.Show(this, "Are you sure you want to delete this keypad?\r\n\r\n"+layout.Name,
                                         "Confirm Delete", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result!=MessageBoxResult.Yes)
                return;

            // A failed delete is reported in a message box instead of propagating.
            try {
                mLayoutRepository.Delete(layout);
            }
            catch (Exception ex) {
                MessageBox.Show(this, "Error deleting keypad layout file: "+ex.Message,
                                "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            // Runs after the try/catch, so the row leaves the list whether or not the repository
            // delete succeeded.
            mLayouts.Remove(layout);
        }

        private void CreateKeypad_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            string name = "";

            // Loops until the user enters a non-empty name that no listed layout uses, ignoring
            // case; cancelling the prompt exits without creating anything.
            while (string.IsNullOrEmpty(name)) {
                var prompt = new PromptWindow("Enter a name for the new keypad:") { Owner = this };

                if (prompt.ShowDialog()==false)
                    return;

                if (string.IsNullOrEmpty(prompt.Response))
                    MessageBox.Show(this, "Please enter a name for the new keypad.",
                                                          "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                else if (mLayouts.Any(l => l.Name.Equals(prompt.Response, StringComparison.OrdinalIgnoreCase)))
                    MessageBox.Show(this, "The name you entered is already in use. Please enter a different name", "Error",
                                                                          MessageBoxButton.OK, MessageBoxImage.Exclamation);
                else
                    name = prompt.Response;
            }

            // The repository creates the layout, which is then added to the list and opened in
            // edit mode before this window closes.
            Layout layout = mLayoutRepository.Create(name);

            mLayouts.Add(layout);

            LaunchKeypad(layout, true);
            Close();
        }

        private readonly ILayoutRepository      mLayoutRepository;
        private readonly IKeypadWindowFactory   mKeypadWindowFactory;
        /// <summary>
        /// Shared by all handlers: it is the source of KeypadList and the set that copy and
        /// new-keypad names are checked against.
        /// </summary>
        private readonly ObservableCollection<Layout> mLayouts = new ObservableCollection<Layout>();
    }
}
