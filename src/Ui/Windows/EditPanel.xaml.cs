/*
 * Drives the editing tool window of a KeypadWindow. It renames the keypad, offers every button id
 * in collapsible categories to drag onto the keypad, deletes buttons dropped on its delete area,
 * and adds or removes rows and columns. Each change is handed to the owning KeypadWindow and
 * followed by SaveLayout, and closing the panel ends the owner's edit mode. All handlers require
 * Owner to be set to a KeypadWindow before the user interacts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Controls;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    /// <summary>
    /// Interaction logic for EditPanel.xaml
    /// </summary>
    public partial class EditPanel : Window
    {
        public EditPanel(string keypadName)
        {
            InitializeComponent();
            // The header text copies the window Title set in XAML.
            TitleText.Text = Title;
            NameText.Text = keypadName;
            // The name is committed only when the text box loses focus, not on each keystroke.
            NameText.LostFocus += NameText_LostFocus;
            PopulateButtonLibrary();
        }

        private void NameText_LostFocus(object sender, RoutedEventArgs e)
        {
            var keypadWindow = Owner as KeypadWindow;
            keypadWindow.SetName(NameText.Text);
            keypadWindow.SaveLayout();
        }

        private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every command routed to this handler is always enabled.
            e.CanExecute = true;
        }

        private void CloseWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        private void PopulateButtonLibrary()
        {
            // Placeholder is left out of the library. The remaining ids are grouped by GetCategory
            // and the groups sorted by category, while ids keep enum declaration order within each
            // group.
            var categories = Enum
                .GetValues(typeof(ButtonIds))
                .Cast<ButtonIds>().Where(i => i != ButtonIds.Placeholder)
                .GroupBy(id => id.GetCategory())
                .Select(g => (Name: g.Key, ButtonIds: g))
                .OrderBy(c => c.Name);

            foreach (var category in categories)
            {
                var stackPanel = new StackPanel() { Margin = new Thickness(10, 0, 0, 0) };

                foreach (var button in category.ButtonIds)
                {
                    // Uses the KeypadButton default corner, border and brush so that library
                    // entries look like buttons on the keypad.
                    var keypadButton = new KeypadButton()
                    {
                        ButtonId = button,
                        CornerRadius = KeypadButton.DefaultCornerRadius,
                        Background = (System.Windows.Media.Brush)Application.Current.FindResource("ButtonBackgroundBrush"),
                        BorderBrush = KeypadButton.DefaultBorderBrush,
                        BorderThickness = KeypadButton.DefaultBorderThickness,
                        Padding = new Thickness(5),
                        Child = new TextBlock() { Text = button.GetFormattedName(), Margin = new Thickness(3, 0, 0, 0), FontSize = 12 }
                    };

                    keypadButton.MouseDown += LibraryButton_MouseDown;

                    stackPanel.Children.Add(keypadButton);
                }

                var expander = new Expander
                {
                    Header = category.Name,
                    Content = stackPanel,
                    FontSize = 16,
                    // Use the simple expander style for the library buttons
                    Template = (System.Windows.Controls.ControlTemplate)Application.Current.FindResource("SimpleExpander")
                };
                ButtonList.Children.Add(expander);
            }
        }

        /// <summary>
        /// Starts a drag carrying the ButtonIds value under the ButtonIds type key; DoDragDrop
        /// blocks until the drag ends. The event is marked handled even for non-left presses.
        /// </summary>
        private void LibraryButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is KeypadButton keypadButton)) { return; }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragDrop.DoDragDrop(keypadButton, new DataObject(typeof(ButtonIds), keypadButton.ButtonId), DragDropEffects.Move);
            }

            e.Handled = true;
        }

        private void DeleteArea_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts only data stored under the KeypadButton type; library entries carry
            // ButtonIds, so they get no drop effect and the border stays unchanged.
            e.Effects = e.Data.GetDataPresent(typeof(KeypadButton)) ? DragDropEffects.Move : DragDropEffects.None;
            if (e.Effects != DragDropEffects.None)
            {
                (sender as Border).BorderBrush = KeypadButton.DraggingBrush;
            }

            e.Handled = true;
        }

        private void DeleteArea_DragOver(object sender, DragEventArgs e)
        {
            // Each DragOver event carries its own Effects value, so the same check is repeated
            // here.
            e.Effects = e.Data.GetDataPresent(typeof(KeypadButton)) ? DragDropEffects.Move : DragDropEffects.None;
            e.Handled = true;
        }

        private void DeleteArea_DragLeave(object sender, DragEventArgs e)
        {
            (sender as Border).BorderBrush = KeypadButton.DefaultBorderBrush;
            e.Handled = true;
        }

        private void DeleteArea_Drop(object sender, DragEventArgs e)
        {
            // Only KeypadButton data is acted on; any other drop is ignored.
            if (!e.Data.GetDataPresent(typeof(KeypadButton))) { return; }

            var button = e.Data.GetData(typeof(KeypadButton)) as KeypadButton;
            (sender as Border).BorderBrush = KeypadButton.DefaultBorderBrush;

            var keypadWindow = Owner as KeypadWindow;
            // The button is removed first and the updated layout saved afterwards.
            keypadWindow.DeleteButton(button);
            keypadWindow.SaveLayout();

            e.Handled = true;
        }

        /// <summary>
        /// Runs however the panel closes, so the owner always leaves edit mode together with it.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (Owner as KeypadWindow).ExitEditMode();
        }

        private void AddColumn_Click(object sender, RoutedEventArgs e)
        {
            var keypadWindow = Owner as KeypadWindow;
            // The layout is saved only when the call returns true.
            if (keypadWindow.AddColumn(true))
            {
                keypadWindow.SaveLayout();
            }

            e.Handled = true;
        }

        private void RemoveColumn_Click(object sender, RoutedEventArgs e)
        {
            var keypadWindow = Owner as KeypadWindow;
            // As with adding, saving follows only a true result.
            if (keypadWindow.RemoveRightmostColumn(false))
            {
                keypadWindow.SaveLayout();
            }

            e.Handled = true;
        }

        private void AddRow_Click(object sender, RoutedEventArgs e)
        {
            var keypadWindow = Owner as KeypadWindow;
            // Same pattern for rows: save only when AddRow returns true.
            if (keypadWindow.AddRow(true))
            {
                keypadWindow.SaveLayout();
            }

            e.Handled = true;
        }

        private void RemoveRow_Click(object sender, RoutedEventArgs e)
        {
            var keypadWindow = Owner as KeypadWindow;
            // Removing the bottom row saves only on a true result.
            if (keypadWindow.RemoveBottomRow(false))
            {
                keypadWindow.SaveLayout();
            }

            e.Handled = true;
        }
    }
}
