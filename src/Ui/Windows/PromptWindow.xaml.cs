/*
 * Modal text prompt: the caller passes the question text, shows the window with ShowDialog, and on
 * OK reads Response.
 */
using System.Windows;

namespace BelnoBex.FlightSimulation.FsKeypad.Ui.Windows
{
    public partial class PromptWindow : Window
    {
        public string Response
        {
            get
            {
                return ResponseTextBox.Text;
            }
        }

        public PromptWindow(string prompt)
        {
            InitializeComponent();

            PromptText.Text = prompt;
            ResponseTextBox.Focus();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and makes ShowDialog return true; closing it
            // any other way gives false.
            DialogResult = true;
        }
    }
}
