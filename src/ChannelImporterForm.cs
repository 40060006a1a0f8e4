/*
 * Windows Forms front end that hands every user action to a ChannelController and shows what the
 * controller reports back. The controller is created in OnShown with this form and calls back into
 * it: LoadComplete fills the card list, displayAnzahlSender sets the count label, and Message and
 * Question talk to the user. Card actions pass the combo box's selected index, which follows the
 * order of the list given to LoadComplete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ChannelImporter
{
    public partial class ChannelImporterForm : Form
    {
        /// <summary>
        /// Null until OnShown runs, so handlers that can fire earlier must check it.
        /// </summary>
        private ChannelController controller;

        public ChannelImporterForm()
        {
            InitializeComponent();
            // The two script entries come from InitializeComponent, so index 0 always exists and
            // runScriptButton never passes -1.
            scriptComboBox.SelectedIndex = 0;
            // The list is still empty here, so the card buttons start disabled.
            EnableCardButtons();
        }

        /// <summary>
        /// The controller connects once the window is open, so that its error shows above it.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            controller = new ChannelController(this);
            // Shows the connection string the controller started with, so the user can correct it
            // and press connect.
            connectionTextBox.Text = controller.myConnectionString;
        }

        public void LoadComplete(List<CardBean> cards)
        {
            // Cleared first so that a reconnect replaces the cards instead of appending them.
            cardComboBox.Items.Clear();
            foreach (CardBean card in cards)
            {
                cardComboBox.Items.Add(card.Name);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which loads the channel count
            // once the controller field is set; an empty list leaves the index at -1.
            if (cardComboBox.Items.Count > 0)
                cardComboBox.SelectedIndex = 0;
            EnableCardButtons();
        }

        public virtual void Message(string text)
        {
            MessageBox.Show(text, Text);
        }

        /// <summary>
        /// Returns Yes, No or Cancel, and the caller decides what each one does.
        /// </summary>
        public virtual DialogResult Question(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public void displayAnzahlSender(int anzahl)
        {
            channelCountLabel.Text = "Anzahl Sender: " + anzahl;
        }

        /// <summary>
        /// Shows a file dialog and returns the chosen file, or null when it was cancelled.
        /// </summary>
        protected virtual string ChooseFile(FileDialog dialog)
        {
            // Virtual, like Message and Question, so a subclass can answer without showing a
            // window.
            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>
        /// exportGroupsButton is left out because group export takes no card index.
        /// </summary>
        private void EnableCardButtons()
        {
            bool cardSelected = cardComboBox.SelectedIndex >= 0;
            exportButton.Enabled = cardSelected;
            importButton.Enabled = cardSelected;
            importGroupsButton.Enabled = cardSelected;
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            // Uses whatever the text box holds now, not the string shown at start.
            controller.Reconnect(connectionTextBox.Text);
        }

        private void cardComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The controller calls LoadComplete while it is still being created.
            if (controller != null && cardComboBox.SelectedIndex >= 0)
                controller.LoadChannelDataCount(cardComboBox.SelectedIndex);
            EnableCardButtons();
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            string file = ChooseFile(saveFileDialog);
            // A null file means the dialog was cancelled, so nothing is exported; the other file
            // handlers follow the same rule.
            if (file != null)
                controller.Export2File(cardComboBox.SelectedIndex, file);
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            string file = ChooseFile(openFileDialog);
            if (file != null)
                controller.ImportFile(cardComboBox.SelectedIndex, file);
        }

        private void exportGroupsButton_Click(object sender, EventArgs e)
        {
            string file = ChooseFile(saveFileDialog);
            if (file != null)
                controller.ExportChannelGroups2File(file);
        }

        private void importGroupsButton_Click(object sender, EventArgs e)
        {
            string file = ChooseFile(openFileDialog);
            if (file != null)
                controller.ImportChannelGroupFile(file, cardComboBox.SelectedIndex);
        }

        private void runScriptButton_Click(object sender, EventArgs e)
        {
            // Index 0 is the guide-hiding script and index 1 sets display names, in the order the
            // designer adds them.
            controller.ExecuteScript(scriptComboBox.SelectedIndex);
        }
    }
}
