namespace ChannelImporter
{
    partial class ChannelImporterForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.connectionLabel = new System.Windows.Forms.Label();
            this.connectionTextBox = new System.Windows.Forms.TextBox();
            this.connectButton = new System.Windows.Forms.Button();
            this.cardLabel = new System.Windows.Forms.Label();
            this.cardComboBox = new System.Windows.Forms.ComboBox();
            this.channelCountLabel = new System.Windows.Forms.Label();
            this.exportButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.exportGroupsButton = new System.Windows.Forms.Button();
            this.importGroupsButton = new System.Windows.Forms.Button();
            this.scriptLabel = new System.Windows.Forms.Label();
            this.scriptComboBox = new System.Windows.Forms.ComboBox();
            this.runScriptButton = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            //
            // connectionLabel
            //
            this.connectionLabel.Location = new System.Drawing.Point(12, 15);
            this.connectionLabel.Name = "connectionLabel";
            this.connectionLabel.AutoSize = true;
            this.connectionLabel.Text = "Verbindung:";
            //
            // connectionTextBox
            //
            this.connectionTextBox.Location = new System.Drawing.Point(90, 12);
            this.connectionTextBox.Name = "connectionTextBox";
            this.connectionTextBox.Size = new System.Drawing.Size(360, 20);
            //
            // connectButton
            //
            this.connectButton.Location = new System.Drawing.Point(460, 10);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(92, 25);
            this.connectButton.Text = "Verbinden";
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            //
            // cardLabel
            //
            this.cardLabel.Location = new System.Drawing.Point(12, 48);
            this.cardLabel.Name = "cardLabel";
            this.cardLabel.AutoSize = true;
            this.cardLabel.Text = "Karte:";
            //
            // cardComboBox
            //
            this.cardComboBox.Location = new System.Drawing.Point(90, 45);
            this.cardComboBox.Name = "cardComboBox";
            this.cardComboBox.Size = new System.Drawing.Size(200, 21);
            this.cardComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cardComboBox.SelectedIndexChanged += new System.EventHandler(this.cardComboBox_SelectedIndexChanged);
            //
            // channelCountLabel
            //
            this.channelCountLabel.Location = new System.Drawing.Point(300, 48);
            this.channelCountLabel.Name = "channelCountLabel";
            this.channelCountLabel.AutoSize = true;
            this.channelCountLabel.Text = "Anzahl Sender: -";
            //
            // exportButton
            //
            this.exportButton.Location = new System.Drawing.Point(90, 78);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(170, 25);
            this.exportButton.Text = "Sender exportieren";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            //
            // importButton
            //
            this.importButton.Location = new System.Drawing.Point(270, 78);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(170, 25);
            this.importButton.Text = "Sender importieren";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            //
            // exportGroupsButton
            //
            this.exportGroupsButton.Location = new System.Drawing.Point(90, 110);
            this.exportGroupsButton.Name = "exportGroupsButton";
            this.exportGroupsButton.Size = new System.Drawing.Size(170, 25);
            this.exportGroupsButton.Text = "Gruppen exportieren";
            this.exportGroupsButton.Click += new System.EventHandler(this.exportGroupsButton_Click);
            //
            // importGroupsButton
            //
            this.importGroupsButton.Location = new System.Drawing.Point(270, 110);
            this.importGroupsButton.Name = "importGroupsButton";
            this.importGroupsButton.Size = new System.Drawing.Size(170, 25);
            this.importGroupsButton.Text = "Gruppen importieren";
            this.importGroupsButton.Click += new System.EventHandler(this.importGroupsButton_Click);
            //
            // scriptLabel
            //
            this.scriptLabel.Location = new System.Drawing.Point(12, 153);
            this.scriptLabel.Name = "scriptLabel";
            this.scriptLabel.AutoSize = true;
            this.scriptLabel.Text = "Skript:";
            //
            // scriptComboBox
            //
            this.scriptComboBox.Location = new System.Drawing.Point(90, 150);
            this.scriptComboBox.Name = "scriptComboBox";
            this.scriptComboBox.Size = new System.Drawing.Size(360, 21);
            this.scriptComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scriptComboBox.Items.AddRange(new object[] {
            "Sender ohne Gruppe im Guide ausblenden",
            "Anzeigenamen aus den Tuning-Namen setzen"});
            //
            // runScriptButton
            //
            this.runScriptButton.Location = new System.Drawing.Point(460, 148);
            this.runScriptButton.Name = "runScriptButton";
            this.runScriptButton.Size = new System.Drawing.Size(92, 25);
            this.runScriptButton.Text = "Ausführen";
            this.runScriptButton.Click += new System.EventHandler(this.runScriptButton_Click);
            //
            // saveFileDialog, openFileDialog
            //
            this.saveFileDialog.Filter = "Textdateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            this.openFileDialog.Filter = "Textdateien (*.txt)|*.txt|Alle Dateien (*.*)|*.*";
            //
            // ChannelImporterForm
            //
            this.ClientSize = new System.Drawing.Size(564, 190);
            this.Controls.Add(this.connectionLabel);
            this.Controls.Add(this.connectionTextBox);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.cardLabel);
            this.Controls.Add(this.cardComboBox);
            this.Controls.Add(this.channelCountLabel);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.exportGroupsButton);
            this.Controls.Add(this.importGroupsButton);
            this.Controls.Add(this.scriptLabel);
            this.Controls.Add(this.scriptComboBox);
            this.Controls.Add(this.runScriptButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ChannelImporterForm";
            this.Text = "Channel Importer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal System.Windows.Forms.Label connectionLabel;
        internal System.Windows.Forms.TextBox connectionTextBox;
        internal System.Windows.Forms.Button connectButton;
        internal System.Windows.Forms.Label cardLabel;
        internal System.Windows.Forms.ComboBox cardComboBox;
        internal System.Windows.Forms.Label channelCountLabel;
        internal System.Windows.Forms.Button exportButton;
        internal System.Windows.Forms.Button importButton;
        internal System.Windows.Forms.Button exportGroupsButton;
        internal System.Windows.Forms.Button importGroupsButton;
        internal System.Windows.Forms.Label scriptLabel;
        internal System.Windows.Forms.ComboBox scriptComboBox;
        internal System.Windows.Forms.Button runScriptButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
