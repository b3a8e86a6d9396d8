using System;
using System.Windows;
using System.Windows.Controls;
using Calrebex.Debugging.Common.Model;
using Calrebex.Debugging.Common.Enum.WiFi;
using Calrebex.Debugging.WiFi.ViewModel;

namespace Calrebex.Debugging.WiFi.View.DoorLock
{
    public partial class AddTemporaryPwdWin : Window
    {
        /// <summary>
        /// The return status.
        /// </summary>
        public ComboBoxInfoModel<Dp5ReturnStatusType> returnStatus;

        public int id=0;

        /// <summary>
        /// The model
        /// </summary>
        private DoorLockMCUViewModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddTemporaryPwdWin"/> class.
        /// </summary>
        public AddTemporaryPwdWin()
        {
            this.InitializeComponent();
            model = new DoorLockMCUViewModel();
            this.DataContext = model;
        }

        /// <summary>
        /// Handles the Click event of the ConfirmBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            int parsedId;
            // A non-numeric id returns here with nothing set and the window still open, so the
            // caller sees DialogResult true only together with a parsed id.
            if (!int.TryParse(TxtId.Text, out parsedId))
            {
                return;
            }

            DialogResult = true;
            // Null when CmbStatus has no selection; the caller reads this and id after ShowDialog
            // returns.
            returnStatus = CmbStatus.SelectedItem as ComboBoxInfoModel<Dp5ReturnStatusType>;
            id = parsedId;
            Close();
        }
    }
}
