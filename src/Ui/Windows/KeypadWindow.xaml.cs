/*
 * Shows one keypad layout in a window whose ButtonGrid holds one KeypadButton per cell, with
 * placeholders filling the empty cells. When the window source is initialized, the saved bounds
 * are applied and the grid is built from the Layout. Once the window is loaded, the sim adapter is
 * initialized, a message hook is added so that finished moves and resizes are saved, and edit mode
 * may be entered. Outside edit mode, a left press and release on the same button sends a
 * ButtonPressCommand. In edit mode, drops and context-menu edits reshape the grid and then rewrite
 * mLayout from each button's attached Row and Column before saving it.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using BelnoBex.FlightSimulation.FsKeypad.Commands;
using BelnoBex.FlightSimulation.FsKeypad.Exceptions;
using BelnoBex.FlightSimulation.FsKeypad.Layouts;
using BelnoBex.FlightSimulation.FsKeypad.Simulator;
using BelnoBex.FlightSimulation.FsKeypad.Ui.Controls;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using WpfScreenHelper;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    /// <summary>
    /// Interaction logic for KeypadWindow.xaml
    /// </summary>
    public partial class KeypadWindow : Window
    {
        #region Public methods
        /// <summary>
        /// Only stores its collaborators, because the grid is built later in
        /// Window_SourceInitialized. The simulator state becomes the data context before
        /// InitializeComponent, so it is already set when the XAML tree is created.
        /// </summary>
        public KeypadWindow(Layout layout, bool enterEditMode, ISimAdapter simAdapter, ICommandManager commandManager, ILayoutRepository layoutRepository,
            SimulatorState simulatorState)
        {
            mLayout = layout;
            mEnterEditMode = enterEditMode;
            mSimAdapter = simAdapter;
            mCommandManager = commandManager;
            mLayoutRepository = layoutRepository;
            DataContext = simulatorState;

            InitializeComponent();

            // SetTitle writes to TitleText, which exists only after InitializeComponent, so this
            // call must come after it.
            SetTitle();
        }
        /// <summary>
        /// Renames the layout in memory and refreshes both the window title and the caption text.
        /// Nothing is saved here, so the new name persists only when a later SaveLayout or
        /// window-property save writes mLayout.
        /// </summary>
        public void SetName(string name)
        {
            mLayout.Name = name;
            SetTitle();
        }
        public bool AddRow(bool fillWithPlaceholders = false, int insertAt = -1)
        {
            // An insertAt of -1 appends after the last row, and any other value inserts at that
            // index. Inserting a definition does not change the Grid.Row of existing buttons, so a
            // caller inserting mid-grid must run ShiftRows first, as the insert-row handlers do.
            var insertAtRow = insertAt == -1 ? ButtonGrid.RowDefinitions.Count : insertAt;
            ButtonGrid.RowDefinitions.Insert(insertAtRow, new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            // Fills one placeholder per current column, so with three columns the new row gets
            // three placeholders. Without filling, the row stays empty and the caller must add the
            // buttons itself, as PopulateButtonGrid does.
            if (fillWithPlaceholders)
            {
                for (var column = 0; column < ButtonGrid.ColumnDefinitions.Count; column++)
                    AddButton(ButtonIds.Placeholder, insertAtRow, column);
            }

            return true;
        }
        public bool AddColumn(bool fillWithPlaceholders = false, int insertAt = -1)
        {
            // Follows the same rules as AddRow: -1 appends, and existing buttons keep their
            // Grid.Column, so ShiftColumns must move them before a mid-grid insert.
            var insertAtColumn = insertAt == -1 ? ButtonGrid.ColumnDefinitions.Count : insertAt;
            ButtonGrid.ColumnDefinitions.Insert(insertAtColumn, new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            if (fillWithPlaceholders)
            {
                for (var row = 0; row < ButtonGrid.RowDefinitions.Count; row++)
                    AddButton(ButtonIds.Placeholder, row, insertAtColumn);
            }

            return true;
        }
        /// <summary>
        /// Removes the last row but never goes below one row, and it warns about that even when
        /// onlyIfEmpty is set. If the row holds any real button, onlyIfEmpty makes it return false
        /// quietly; otherwise the user must confirm. The result says whether the row was actually
        /// removed.
        /// </summary>
        public bool RemoveBottomRow(bool onlyIfEmpty = false)
        {
            // Make sure we have a row to remove.
            if (ButtonGrid.RowDefinitions.Count <= 1)
            {
                MessageBox.Show(this, "Keypads must have at least one row.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            int bottomRow = ButtonGrid.RowDefinitions.Count - 1;
            var buttons = GetButtonsByRow(bottomRow);
            if (!buttons.AreAllPlaceholders())
            {
                if (onlyIfEmpty)
                    return false;
                if (!Confirm("Removing the bottom row will remove one or more buttons. Continue?"))
                    return false;
            }
            // The buttons are removed before the definition, so no child is left pointing at a row
            // index that no longer exists.
            foreach (var keypadButton in buttons)
                ButtonGrid.Children.Remove(keypadButton);
            ButtonGrid.RowDefinitions.RemoveAt(ButtonGrid.RowDefinitions.Count - 1);
            return true;
        }
        /// <summary>
        /// This is the column counterpart of RemoveBottomRow, with the same one-column minimum,
        /// warning, onlyIfEmpty behaviour and confirmation.
        /// </summary>
        public bool RemoveRightmostColumn(bool onlyIfEmpty = false)
        {
            // Make sure we have a column to remove.
            if (ButtonGrid.ColumnDefinitions.Count <= 1)
            {
                MessageBox.Show(this, "Keypads must have at least one column.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            int rightmostColumn = ButtonGrid.ColumnDefinitions.Count - 1;
            var buttons = GetButtonsByColumn(rightmostColumn);
            if (!buttons.AreAllPlaceholders())
            {
                if (onlyIfEmpty)
                    return false;
                if (!Confirm("Removing the rightmost column will remove one or more buttons. Continue?"))
                    return false;
            }
            foreach (var keypadButton in buttons)
                ButtonGrid.Children.Remove(keypadButton);
            ButtonGrid.ColumnDefinitions.RemoveAt(ButtonGrid.ColumnDefinitions.Count - 1);
            return true;
        }
        /// <summary>
        /// Puts a placeholder into the freed cell so that every cell keeps exactly one child. The
        /// grid size does not change and nothing is saved.
        /// </summary>
        public void DeleteButton(KeypadButton button)
        {
            var column = Grid.GetColumn(button);
            var row = Grid.GetRow(button);
            ButtonGrid.Children.Remove(button);
            AddButton(ButtonIds.Placeholder, row, column);
        }
        public void SaveLayout()
        {
            // Update the layout row/column counts.
            mLayout.ColumnCount = ButtonGrid.ColumnDefinitions.Count;
            mLayout.RowCount = ButtonGrid.RowDefinitions.Count;

            // Convert the buttons in the UI to button specifications.
            mLayout.Buttons.Clear();
            // Placeholders are not stored, because PopulateButtonGrid refills any cell that has no
            // spec. Sorting by row and then column gives a stable order: specs at (1,0), (0,2) and
            // (0,1) are saved as (0,1), (0,2), (1,0).
            mLayout.Buttons.AddRange(
                GetAllButtons()
                    .Where(b => b.ButtonId != ButtonIds.Placeholder)
                    .Select(b => new { Button = b, Row = Grid.GetRow(b), Column = Grid.GetColumn(b) })
                    .Select(w => new ButtonSpec() { ButtonId = w.Button.ButtonId, Column = w.Column, Row = w.Row })
                    .OrderBy(s => s.Row)
                    .ThenBy(s => s.Column));

            // Save the whole thing.
            mLayoutRepository.Save(mLayout);
        }
        /// <summary>
        /// Only clears the flag. The handlers switch back to click behaviour at once, and
        /// EditButton_Click can open a new edit panel.
        /// </summary>
        public void ExitEditMode()
        {
            mInEditMode = false;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Every routed command bound to this handler is always executable.
        /// </summary>
        private void Command_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void CloseWindow_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }
        private void Minimize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }
        private void Maximize_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }
        private void Restore_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }
        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            // Stops a second edit panel from opening while edit mode is already on.
            if (mInEditMode)
                return;
            EnterEditMode();
        }
        /// <summary>
        /// Runs after Window_SourceInitialized, so the grid already exists when the sim adapter is
        /// initialized with this window. The hook is added only after the await, so a move or
        /// resize that ends before initialization finishes is not saved through it.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await mSimAdapter.Initialize(this);

            // Add a window message hook.
            var helper = new WindowInteropHelper(this);
            var source = HwndSource.FromHwnd(helper.Handle);
            // If no HwndSource is found for the handle, the null-conditional skips the hook.
            source?.AddHook(HwndMessageHook);

            // Edit mode is entered after loading, so ActualWidth is already set when the edit
            // panel is placed.
            if (mEnterEditMode)
                EnterEditMode();
        }
        /// <summary>
        /// The bounds are applied before the window is first shown, and the grid is built here so
        /// that it exists before Loaded fires.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            SetWindowBounds();
            PopulateButtonGrid();
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
        }
        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }
        private void SetWindowBounds()
        {
            // Logs every screen to help diagnose placement, then restores the saved position and
            // size.
            foreach (var screen in Screen.AllScreens)
                Log.Debug($"DeviceName:{screen.DeviceName} Bounds:{screen.Bounds} Primary:{screen.Primary} WorkingArea:{screen.WorkingArea}");

            // Make sure the location is valid.
            if (!IsOnAnyScreen(mLayout.Bounds.Location))
            {
                Log.Debug($"Saved window position {mLayout.Bounds.Location} not on any screen.");
                mLayout.Bounds = new Rect(new Point(), mLayout.Bounds.Size);
            }

            // Set the window bounds.
            Left = mLayout.Bounds.Left;
            Top = mLayout.Bounds.Top;
            Width = mLayout.Bounds.Width;
            Height = mLayout.Bounds.Height;

            // Restore maximization.
            if (mLayout.Maximized)
                WindowState = WindowState.Maximized;
        }
        /// <summary>
        /// Adds the definitions first without placeholders, then gives every cell exactly one
        /// button: the layout's spec for that cell, or a placeholder. For two rows and three
        /// columns, this adds 3 columns, 2 rows and 6 buttons. Specs outside those counts never
        /// match and are dropped, and when two specs share a cell the first in the list wins.
        /// </summary>
        private void PopulateButtonGrid()
        {
            var cols = mLayout.ColumnCount;
            var rows = mLayout.RowCount;
            for (int i = 0; i < cols; i++)
                AddColumn();
            for (int i = 0; i < rows; i++)
                AddRow();

            for (int column = 0; column < cols; column++)
            {
                for (int row = 0; row < rows; row++)
                {
                    var buttonSpec = mLayout.Buttons.FirstOrDefault(s => s.Row == row && s.Column == column);
                    AddButton(buttonSpec?.ButtonId ?? ButtonIds.Placeholder, row, column);
                }
            }
        }
        /// <summary>
        /// Every button gets the same handlers and the ButtonMenu resource as its context menu. The
        /// handlers branch on mInEditMode, so buttons need no rewiring when the mode changes.
        /// </summary>
        private void AddButton(ButtonIds buttonId, int row, int column)
        {
            var keypadButton = ButtonFactory.Create(buttonId);
            keypadButton.MouseDown += Button_MouseDown;
            keypadButton.MouseUp += Button_MouseUp;
            keypadButton.MouseLeave += Button_MouseLeave;

            keypadButton.DragEnter += Button_DragEnter;
            keypadButton.DragOver += Button_DragOver;
            keypadButton.DragLeave += Button_DragLeave;
            keypadButton.Drop += Button_Drop;

            // If the resource is not a ContextMenu, the as cast yields null and the button has no
            // menu.
            keypadButton.ContextMenu = FindResource("ButtonMenu") as ContextMenu;
            keypadButton.ContextMenuOpening += Button_ContextMenuOpening;

            Grid.SetColumn(keypadButton, column);
            Grid.SetRow(keypadButton, row);
            ButtonGrid.Children.Add(keypadButton);
        }
        /// <summary>
        /// Acts only on left presses over real buttons. In edit mode, the press starts a drag that
        /// carries the button under the KeypadButton type key, which the drag handlers look for.
        /// Otherwise it records and highlights the pressed button, and Button_MouseUp decides
        /// whether a click happened.
        /// </summary>
        private void Button_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;
            var button = sender as KeypadButton;
            if (button == null)
                return;
            // Ignore placeholders.
            if (button.ButtonId == ButtonIds.Placeholder)
                return;

            // Start drag in edit mode; track mouse for button click in non-edit mode.
            if (mInEditMode)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                    DragDrop.DoDragDrop(button, new DataObject(typeof(KeypadButton), sender), DragDropEffects.Move);
            }
            else
            {
                mClickedButton = sender as UIElement;
                button.Background = (Brush)Application.Current.FindResource("HighlightBrush");
            }
            e.Handled = true;
        }
        /// <summary>
        /// Sends a command only when the release lands on the same button that got the press.
        /// Button_MouseLeave clears mClickedButton, so pressing, sliding off and releasing
        /// elsewhere sends nothing. The highlight is reset on any left release over a real button.
        /// </summary>
        private void Button_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var button = sender as KeypadButton;
            if (button == null)
                return;
            if (mInEditMode)
                return;
            if (e.ChangedButton != MouseButton.Left)
                return;
            if (button.ButtonId == ButtonIds.Placeholder)
                return;

            button.Background = (Brush)Application.Current.FindResource("ButtonBackgroundBrush");
            if (sender == mClickedButton)
            {
                try
                {
                    mCommandManager.Process(new ButtonPressCommand(button.ButtonId));
                }
                catch (CommandValidationException ex)
                {
                    // A rejected command is logged and signalled with a beep rather than thrown,
                    // so a bad press does not escape this event handler.
                    Log.Error("Command validation error: {Message}", ex.Message);
                    SystemSounds.Beep.Play();
                }
            }
            // Cleared whether or not a command was sent, so the next click needs a fresh press.
            mClickedButton = null;
            e.Handled = true;
        }
        /// <summary>
        /// Leaving a real button cancels any pending click and drops the highlight. In edit mode
        /// the event is left unhandled.
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            var button = sender as KeypadButton;
            if (button == null)
                return;
            // Ignore placeholders.
            if (button.ButtonId == ButtonIds.Placeholder)
                return;

            if (!mInEditMode)
            {
                mClickedButton = null;
                button.Background = (Brush)Application.Current.FindResource("ButtonBackgroundBrush");
                e.Handled = true;
            }
        }
        private void Button_DragEnter(object sender, DragEventArgs e)
        {
            if (!mInEditMode)
                return;
            // Shows the dragging border only when a drop would do something: moving a different
            // button here, or adding a new button from data that carries a ButtonIds value.
            // Dragging a button over itself leaves the border unchanged.
            var effect = DragDropEffects.None;

            // Moving existing buttons around.
            if (e.Data.GetDataPresent(typeof(KeypadButton)))
            {
                var source = e.Data.GetData(typeof(KeypadButton)) as KeypadButton;
                if (source != sender)
                    effect = DragDropEffects.Move;
            }
            // Adding new buttons.
            else if (e.Data.GetDataPresent(typeof(ButtonIds)))
            {
                effect = DragDropEffects.Move;
            }
            if (effect != DragDropEffects.None)
                (sender as KeypadButton).BorderBrush = KeypadButton.DraggingBrush;
            e.Handled = true;
        }
        private void Button_DragOver(object sender, DragEventArgs e)
        {
            // Sets the effect only for button moves, and refuses a drop onto the dragged button
            // itself. Drags that carry a ButtonIds value are not handled here.
            if (!mInEditMode)
                return;
            if (!e.Data.GetDataPresent(typeof(KeypadButton)))
                return;
            var target = e.Data.GetData(typeof(KeypadButton)) as KeypadButton;
            e.Effects = target == sender ? DragDropEffects.None : DragDropEffects.Move;

            e.Handled = true;
        }
        private void Button_DragLeave(object sender, DragEventArgs e)
        {
            if (!mInEditMode)
                return;
            (sender as KeypadButton).BorderBrush = KeypadButton.DefaultBorderBrush;
            e.Handled = true;
        }
        /// <summary>
        /// A move swaps the two buttons and clears the target's dragging border, while an add
        /// replaces the target cell. Any other data returns before saving and leaves the event
        /// unhandled.
        /// </summary>
        private void Button_Drop(object sender, DragEventArgs e)
        {
            if (!mInEditMode)
                return;
            var target = sender as KeypadButton;
            if (e.Data.GetDataPresent(typeof(KeypadButton)))
            {
                var source = e.Data.GetData(typeof(KeypadButton)) as KeypadButton;
                HandleButtonMoved(source, target);
                target.BorderBrush = KeypadButton.DefaultBorderBrush;
            }
            else if (e.Data.GetDataPresent(typeof(ButtonIds)))
            {
                var buttonId = (ButtonIds)e.Data.GetData(typeof(ButtonIds));
                // HandleButtonAdded removes the target from the grid, so its border needs no
                // reset.
                HandleButtonAdded(buttonId, target);
            }
            else
            {
                return;
            }
            SaveLayout();
            e.Handled = true;
        }
        /// <summary>
        /// Swaps the two buttons' cells by exchanging their attached Row and Column values, and
        /// adds or removes no child. A source at (0,0) and a target at (1,2) end at (1,2) and
        /// (0,0). A drop onto the source itself changes nothing.
        /// </summary>
        private void HandleButtonMoved(KeypadButton source, KeypadButton target)
        {
            var sourceColumn = Grid.GetColumn(source);
            var sourceRow = Grid.GetRow(source);
            var targetColumn = Grid.GetColumn(target);
            var targetRow = Grid.GetRow(target);
            Grid.SetColumn(source, targetColumn);
            Grid.SetRow(source, targetRow);
            Grid.SetColumn(target, sourceColumn);
            Grid.SetRow(target, sourceRow);
        }
        /// <summary>
        /// Replaces whatever is in the target cell, placeholder or real button, with a new button
        /// of the given id, so the cell still has one child.
        /// </summary>
        private void HandleButtonAdded(ButtonIds buttonId, KeypadButton target)
        {
            var column = Grid.GetColumn(target);
            var row = Grid.GetRow(target);
            // Bye!
            ButtonGrid.Children.Remove(target);
            // Hello!
            AddButton(buttonId, row, column);
        }
        /// <summary>
        /// WM_EXIT_SIZE_MOVE arrives when the user finishes moving or resizing, so bounds are saved
        /// once per drag rather than on every change. Setting handled stops further processing of
        /// that message.
        /// </summary>
        private IntPtr HwndMessageHook(IntPtr wnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_EXIT_SIZE_MOVE)
            {
                SaveWindowProperties();
                handled = true;
            }
            return IntPtr.Zero;
        }
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Save properties when maximizing.
            if (WindowState == WindowState.Normal || WindowState == WindowState.Maximized)
                SaveWindowProperties();
            SetCaptionButtonStates();
        }
        /// <summary>
        /// Shows only the caption button that applies to the current state, and sets the border
        /// thickness for maximized and other states.
        /// </summary>
        private void SetCaptionButtonStates()
        {
            if (WindowState == WindowState.Maximized)
            {
                MainWindowBorder.BorderThickness = new Thickness(8);
                RestoreButton.Visibility = Visibility.Visible;
                MaximizeButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                MainWindowBorder.BorderThickness = new Thickness(0);
                RestoreButton.Visibility = Visibility.Collapsed;
                MaximizeButton.Visibility = Visibility.Visible;
            }
        }
        private void SaveWindowProperties()
        {
            // RestoreBounds holds the normal-state bounds even while the window is maximized, so
            // the saved bounds stay the ones to return to after un-maximizing.
            mLayout.Bounds = RestoreBounds;
            mLayout.Maximized = WindowState == WindowState.Maximized;
            try
            {
                mLayoutRepository.Save(mLayout);
            }
            catch
            {
                // Ignore any error, like the window being moved before the repository is loaded.
            }
        }
        private void SetTitle()
        {
            // The same string is used as the window title and as the custom caption text.
            Title = $"FS-Keypad - {mLayout.Name}";
            TitleText.Text = Title;
        }
        private bool Confirm(string prompt)
        {
            // Yes is the default result, so pressing Enter confirms.
            return MessageBox.Show(
                this, prompt, "Confirm", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes;
        }
        private KeypadButton[] GetButtonsByRow(int row)
        {
            return GetAllButtons().Where(b => Grid.GetRow(b) == row).ToArray();
        }
        private KeypadButton[] GetButtonsByColumn(int column)
        {
            return GetAllButtons().Where(b => Grid.GetColumn(b) == column).ToArray();
        }
        /// <summary>
        /// Requires every child of ButtonGrid to be a KeypadButton, because Cast throws otherwise.
        /// A new array is returned, so callers can remove children while looping over it.
        /// </summary>
        private KeypadButton[] GetAllButtons()
        {
            return ButtonGrid.Children.Cast<KeypadButton>().ToArray();
        }
        /// <summary>
        /// Places the edit panel left of the keypad if the panel's top-left falls on the keypad's
        /// screen. Otherwise it goes right of the keypad if the panel's top-right does, and failing
        /// both it sits 50 units inside the keypad. For example, a keypad at Left 100 with a
        /// 300-wide panel gives x = -200, which lies on no screen if every screen starts at 0, so
        /// the right side is tried.
        /// </summary>
        private void EnterEditMode()
        {
            mInEditMode = true;

            // Show the edit panel, trying to place it on the same screen as the keypad window.
            var panel = new EditPanel(mLayout.Name) { Owner = this };
            var keypadWindowScreen = GetScreenFromPoint(new Point(Left, Top));
            var panelTopLeft = new Point(Left - panel.Width, Top);
            // A point on no screen yields null, which differs from the keypad screen's name and so
            // counts as another screen, unless the keypad's own corner is also on no screen.
            if (GetScreenFromPoint(panelTopLeft)?.DeviceName != keypadWindowScreen?.DeviceName)
            {
                // Try right first.
                panelTopLeft = new Point(Left + ActualWidth, Top);
                var panelTopRight = new Point(Left + ActualWidth + panel.Width, Top);
                if (GetScreenFromPoint(panelTopRight)?.DeviceName != keypadWindowScreen?.DeviceName)
                {
                    // Overlap the keypad window for lack of a better place.
                    panelTopLeft = new Point(Left + 50, Top + 50);
                }
            }
            panel.Left = panelTopLeft.X;
            panel.Top = panelTopLeft.Y;
            panel.Show();
        }
        private Screen GetScreenFromPoint(Point point)
        {
            // Returns the first screen whose bounds contain the point, or null when none does.
            return Screen.AllScreens.FirstOrDefault(s => s.Bounds.Contains(point));
        }
        private bool IsOnAnyScreen(Point point)
        {
            return GetScreenFromPoint(point) != null;
        }
        /// <summary>
        /// Moves every button at or after startingRow one row down or up, without touching the
        /// definitions. The insert handlers shift first and then add a row at the freed index,
        /// while DeleteRow_Click removes the definition first and then moves the rows after it up.
        /// </summary>
        private void ShiftRows(int startingRow, bool shiftDown)
        {
            var buttons =
                GetAllButtons()
                    .Where(b => Grid.GetRow(b) >= startingRow)
                    .ToArray();

            foreach (var button in buttons)
                Grid.SetRow(button, Grid.GetRow(button) + (shiftDown ? 1 : -1));
        }
        /// <summary>
        /// This is the column counterpart of ShiftRows: buttons at or after startingColumn move one
        /// column right or left, and the definitions are untouched.
        /// </summary>
        private void ShiftColumns(int startingColumn, bool shiftRight)
        {
            var buttons =
                GetAllButtons()
                    .Where(b => Grid.GetColumn(b) >= startingColumn)
                    .ToArray();

            foreach (var button in buttons)
                Grid.SetColumn(button, Grid.GetColumn(button) + (shiftRight ? 1 : -1));
        }
        /// <summary>
        /// Shifts one row's cells from startingColumn one place right or left. Before a right
        /// shift, a placeholder column is appended if the row's last cell is real, so no real
        /// button falls off, and then the button pushed past the last column is removed. For
        /// [A,B,C] shifting from column 1 with C real, B goes to 2, C to 3 and the new placeholder
        /// to 4, which is removed. A left shift leaves two buttons at startingColumn - 1 and none
        /// in the last cell, for the caller to resolve.
        /// </summary>
        private void ShiftCellsHorizontally(int row, int startingColumn, bool shiftRight)
        {
            if (shiftRight && !IsPlaceholder(row, ButtonGrid.ColumnDefinitions.Count - 1))
                AddColumn(true);

            var buttons =
                GetAllButtons()
                    .Where(b => Grid.GetRow(b) == row && Grid.GetColumn(b) >= startingColumn)
                    .ToArray();

            foreach (var button in buttons)
                Grid.SetColumn(button, Grid.GetColumn(button) + (shiftRight ? 1 : -1));

            if (shiftRight)
                ButtonGrid.Children.Remove(GetButton(row, ButtonGrid.ColumnDefinitions.Count));
        }
        /// <summary>
        /// This is the vertical counterpart of ShiftCellsHorizontally for one column. A downward
        /// shift appends a placeholder row when the bottom cell is real, then removes the button
        /// pushed past the last row. An upward shift leaves two buttons at startingRow - 1 and an
        /// empty bottom cell, for the caller to fix.
        /// </summary>
        private void ShiftCellsVertically(int startingRow, int column, bool shiftDown)
        {
            if (shiftDown && !IsPlaceholder(ButtonGrid.RowDefinitions.Count - 1, column))
                AddRow(true);

            var buttons =
                GetAllButtons()
                    .Where(b => Grid.GetRow(b) >= startingRow && Grid.GetColumn(b) == column)
                    .ToArray();

            foreach (var button in buttons)
                Grid.SetRow(button, Grid.GetRow(button) + (shiftDown ? 1 : -1));

            if (shiftDown)
                ButtonGrid.Children.Remove(GetButton(ButtonGrid.RowDefinitions.Count, column));
        }
        /// <summary>
        /// Requires a button in the cell, because First throws when the cell is empty; if several
        /// share the cell, only the first is returned.
        /// </summary>
        private KeypadButton GetButton(int row, int column)
        {
            return GetAllButtons().First(b => Grid.GetRow(b) == row && Grid.GetColumn(b) == column);
        }
        private bool IsPlaceholder(int row, int column)
        {
            return GetButton(row, column).ButtonId == ButtonIds.Placeholder;
        }
        /// <summary>
        /// Outside edit mode, marking the event handled suppresses the menu. In edit mode, items
        /// are enabled by name: deleting a row or column needs more than one, shift-up is off on
        /// the bottom row, shift-left is off in the rightmost column, and the Delete Cell submenu
        /// is on when any of its entries is.
        /// </summary>
        private void Button_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!mInEditMode)
            {
                e.Handled = true;
                return;
            }
            var button = sender as KeypadButton;
            var buttonMenu = button.ContextMenu;

            // Check whether the button is on the bottom row/rightmost column.
            bool isBottomRow = Grid.GetRow(button) == ButtonGrid.RowDefinitions.Count - 1;
            bool isRightmostColumn = Grid.GetColumn(button) == ButtonGrid.ColumnDefinitions.Count - 1;

            // Enable or disable row/column deletions.
            foreach (var item in buttonMenu.Items)
            {
                if (item is MenuItem menuItem)
                {
                    if (menuItem.Name == "DeleteRowItem")
                    {
                        menuItem.IsEnabled = ButtonGrid.RowDefinitions.Count > 1;
                    }
                    else if (menuItem.Name == "DeleteColumnItem")
                    {
                        menuItem.IsEnabled = ButtonGrid.ColumnDefinitions.Count > 1;
                    }
                    else if (menuItem.Name == "DeleteCellItem")
                    {
                        menuItem.IsEnabled = false;
                        foreach (var subItem in menuItem.Items)
                        {
                            if (subItem is MenuItem subMenuItem)
                            {
                                // Enable to delete only if the button is not already a placeholder.
                                if (subMenuItem.Name == "DeleteCellLeaveBlankItem")
                                    subMenuItem.IsEnabled = button.ButtonId != ButtonIds.Placeholder;
                                else if (subMenuItem.Name == "DeleteCellShiftUpItem")
                                    subMenuItem.IsEnabled = !isBottomRow;
                                else if (subMenuItem.Name == "DeleteCellShiftLeftItem")
                                    subMenuItem.IsEnabled = !isRightmostColumn;

                                // Enable parent submenu if any of its subitems are enabled.
                                if (subMenuItem.IsEnabled)
                                    menuItem.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The owning context menu's PlacementTarget gives the right-clicked button. Buttons from
        /// this row down are shifted first, so the new placeholder row at the same index fills the
        /// freed space.
        /// </summary>
        private void InsertRowAbove_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var row = Grid.GetRow(button);
            ShiftRows(row, true);
            AddRow(true, row);

            SaveLayout();
        }
        /// <summary>
        /// Works like InsertRowAbove_Click but one row lower, so the clicked row stays in place.
        /// Clicking row 1 of three moves row 2 to 3 and fills a new row 2.
        /// </summary>
        private void InsertRowBelow_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var row = Grid.GetRow(button);
            ShiftRows(row + 1, true);
            AddRow(true, row + 1);

            SaveLayout();
        }
        /// <summary>
        /// Moves buttons from this column rightward first, then fills the freed column with
        /// placeholders.
        /// </summary>
        private void InsertColumnLeft_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var column = Grid.GetColumn(button);
            ShiftColumns(column, true);
            AddColumn(true, column);

            SaveLayout();
        }
        /// <summary>
        /// Works like InsertColumnLeft_Click but one column further right, so the clicked column
        /// keeps its index.
        /// </summary>
        private void InsertColumnRight_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var column = Grid.GetColumn(button);
            ShiftColumns(column + 1, true);
            AddColumn(true, column + 1);

            SaveLayout();
        }
        /// <summary>
        /// Cell submenu items sit one level deeper, so the context menu is the parent of the item's
        /// parent. After the row's cells shift right from this column, the vacated cell gets a
        /// placeholder.
        /// </summary>
        private void InsertCellShiftRight_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var innerMenuItem = sender as MenuItem;
            var outerMenuItem = innerMenuItem.Parent as MenuItem;
            var parentMenu = outerMenuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var row = Grid.GetRow(button);
            var column = Grid.GetColumn(button);
            ShiftCellsHorizontally(row, column, true);
            AddButton(ButtonIds.Placeholder, row, column);

            SaveLayout();
        }
        /// <summary>
        /// Shifts this column's cells down from the clicked row, possibly adding a placeholder row,
        /// then fills the vacated cell.
        /// </summary>
        private void InsertCellShiftDown_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var innerMenuItem = sender as MenuItem;
            var outerMenuItem = innerMenuItem.Parent as MenuItem;
            var parentMenu = outerMenuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var row = Grid.GetRow(button);
            var column = Grid.GetColumn(button);
            ShiftCellsVertically(row, column, true);
            AddButton(ButtonIds.Placeholder, row, column);

            SaveLayout();
        }
        /// <summary>
        /// Rejects deleting the only row with a warning. The row's buttons are removed, then its
        /// definition, then later rows move up, so deleting row 1 of four moves rows 2 and 3 to 1
        /// and 2.
        /// </summary>
        private void DeleteRow_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (ButtonGrid.RowDefinitions.Count <= 1)
            {
                MessageBox.Show(this, "Keypads must have at least one row.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var deletingRow = Grid.GetRow(button);
            var buttons = GetButtonsByRow(deletingRow);
            if (!buttons.AreAllPlaceholders() && !Confirm("Deleting this row will remove one or more buttons. Continue?"))
                return;

            foreach (var keypadButton in buttons)
                ButtonGrid.Children.Remove(keypadButton);

            ButtonGrid.RowDefinitions.RemoveAt(deletingRow);
            ShiftRows(deletingRow + 1, false);

            SaveLayout();
        }
        /// <summary>
        /// This is the column counterpart of DeleteRow_Click, with the same one-column minimum and
        /// confirmation when real buttons would be lost.
        /// </summary>
        private void DeleteColumn_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            if (ButtonGrid.ColumnDefinitions.Count <= 1)
            {
                MessageBox.Show(this, "Keypads must have at least one column.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var menuItem = sender as MenuItem;
            var parentMenu = menuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            var deletingColumn = Grid.GetColumn(button);
            var buttons = GetButtonsByColumn(deletingColumn);
            if (!buttons.AreAllPlaceholders() && !Confirm("Deleting this column will remove one or more buttons. Continue?"))
                return;

            foreach (var keypadButton in buttons)
                ButtonGrid.Children.Remove(keypadButton);

            ButtonGrid.ColumnDefinitions.RemoveAt(deletingColumn);
            ShiftColumns(deletingColumn + 1, false);

            SaveLayout();
        }
        /// <summary>
        /// Does nothing for a placeholder. After confirmation it leaves a placeholder in the cell,
        /// and the grid size does not change.
        /// </summary>
        private void DeleteCellLeaveBlank_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var innerMenuItem = sender as MenuItem;
            var outerMenuItem = innerMenuItem.Parent as MenuItem;
            var parentMenu = outerMenuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            if (button.ButtonId == ButtonIds.Placeholder)
                return;

            if (!Confirm("Are you sure you want to delete this button?"))
                return;

            var row = Grid.GetRow(button);
            var column = Grid.GetColumn(button);
            ButtonGrid.Children.Remove(button);
            AddButton(ButtonIds.Placeholder, row, column);

            SaveLayout();
        }
        /// <summary>
        /// Placeholders are deleted without asking. Cells to the right move left, so the button and
        /// its right neighbour briefly share its column until the button is removed, and the last
        /// cell then gets a placeholder. The last column is dropped only if it now holds only
        /// placeholders: [A,B,C] becomes [A,C,_], and the third column goes if every row has a
        /// placeholder there.
        /// </summary>
        private void DeleteCellShiftLeft_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var innerMenuItem = sender as MenuItem;
            var outerMenuItem = innerMenuItem.Parent as MenuItem;
            var parentMenu = outerMenuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            if (button.ButtonId != ButtonIds.Placeholder && !Confirm("Are you sure you want to delete this button?"))
                return;

            var row = Grid.GetRow(button);
            var column = Grid.GetColumn(button);
            ShiftCellsHorizontally(row, column + 1, false);
            ButtonGrid.Children.Remove(button);
            AddButton(ButtonIds.Placeholder, row, ButtonGrid.ColumnDefinitions.Count - 1);
            RemoveRightmostColumn(true);

            SaveLayout();
        }
        /// <summary>
        /// This is the vertical counterpart of DeleteCellShiftLeft_Click. Cells below move up, the
        /// freed bottom cell gets a placeholder, and the bottom row is dropped only when it holds
        /// nothing but placeholders.
        /// </summary>
        private void DeleteCellShiftUp_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var innerMenuItem = sender as MenuItem;
            var outerMenuItem = innerMenuItem.Parent as MenuItem;
            var parentMenu = outerMenuItem.Parent as ContextMenu;
            var button = parentMenu.PlacementTarget as KeypadButton;
            if (button.ButtonId != ButtonIds.Placeholder && !Confirm("Are you sure you want to delete this button?"))
                return;

            var row = Grid.GetRow(button);
            var column = Grid.GetColumn(button);
            ShiftCellsVertically(row + 1, column, false);
            ButtonGrid.Children.Remove(button);
            AddButton(ButtonIds.Placeholder, ButtonGrid.RowDefinitions.Count - 1, column);
            RemoveBottomRow(true);

            SaveLayout();
        }
        #endregion

        #region Data members
        /// <summary>
        /// Windows message sent when a move or resize ends, and checked in HwndMessageHook.
        /// </summary>
        private const int WM_EXIT_SIZE_MOVE = 562;
        /// <summary>
        /// Holds the button that got the last left press outside edit mode. A click counts only
        /// when the release lands on it, and MouseUp and MouseLeave clear it.
        /// </summary>
        private UIElement mClickedButton;
        /// <summary>
        /// Set by the caller to enter edit mode once the window has loaded.
        /// </summary>
        private readonly bool mEnterEditMode;
        /// <summary>
        /// The current mode, which the mouse, drag and context-menu handlers branch on.
        /// </summary>
        private bool mInEditMode;
        /// <summary>
        /// The layout shown in this window, updated in place and saved through mLayoutRepository.
        /// </summary>
        private readonly Layout mLayout;
        private readonly ISimAdapter mSimAdapter;
        private readonly ICommandManager mCommandManager;
        private readonly ILayoutRepository mLayoutRepository;
        #endregion
    }
}
