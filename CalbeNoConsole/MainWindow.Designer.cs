namespace CalbeNoConsole
{
    partial class MainWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used; the robot is disposed with the window, and later
        /// messages no longer reach it.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (robot != null)
                {
                    robot.Dispose();
                    robot = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionLabel = new System.Windows.Forms.Label();
            this.pauseButton = new System.Windows.Forms.Button();
            this.setHomeButton = new System.Windows.Forms.Button();
            this.currentPositionLabel = new System.Windows.Forms.Label();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.positionUnitLabel = new System.Windows.Forms.Label();
            this.positionUnitComboBox = new System.Windows.Forms.ComboBox();
            this.speedUnitLabel = new System.Windows.Forms.Label();
            this.speedUnitComboBox = new System.Windows.Forms.ComboBox();
            this.up1Button = new CalbeNoConsole.BigSpinnerButton();
            this.target1Label = new System.Windows.Forms.Label();
            this.down1Button = new CalbeNoConsole.BigSpinnerButton();
            this.up2Button = new CalbeNoConsole.BigSpinnerButton();
            this.target2Label = new System.Windows.Forms.Label();
            this.down2Button = new CalbeNoConsole.BigSpinnerButton();
            this.up3Button = new CalbeNoConsole.BigSpinnerButton();
            this.target3Label = new System.Windows.Forms.Label();
            this.down3Button = new CalbeNoConsole.BigSpinnerButton();
            this.up4Button = new CalbeNoConsole.BigSpinnerButton();
            this.target4Label = new System.Windows.Forms.Label();
            this.down4Button = new CalbeNoConsole.BigSpinnerButton();
            this.speedLabel = new System.Windows.Forms.Label();
            this.speedTextBox = new System.Windows.Forms.TextBox();
            this.programGrid = new System.Windows.Forms.DataGridView();
            this.m1Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m3Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m4Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.speedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pauseColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addRowButton = new System.Windows.Forms.Button();
            this.removeRowButton = new System.Windows.Forms.Button();
            this.loopCheckBox = new System.Windows.Forms.CheckBox();
            this.runButton = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.programGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.editMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(640, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openMenuItem,
            this.saveMenuItem,
            this.exitMenuItem});
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Text = "&File";
            // 
            // openMenuItem
            // 
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.Text = "&Open...";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.Text = "&Save...";
            this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // editMenuItem
            // 
            this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoMenuItem,
            this.redoMenuItem});
            this.editMenuItem.Name = "editMenuItem";
            this.editMenuItem.Text = "&Edit";
            // 
            // undoMenuItem
            // 
            this.undoMenuItem.Name = "undoMenuItem";
            this.undoMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.undoMenuItem.Text = "Undo";
            this.undoMenuItem.Click += new System.EventHandler(this.undoMenuItem_Click);
            // 
            // redoMenuItem
            // 
            this.redoMenuItem.Name = "redoMenuItem";
            this.redoMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.redoMenuItem.Text = "Redo";
            this.redoMenuItem.Click += new System.EventHandler(this.redoMenuItem_Click);
            // 
            // connectionLabel
            // 
            this.connectionLabel.AutoSize = false;
            this.connectionLabel.Location = new System.Drawing.Point(12, 36);
            this.connectionLabel.Name = "connectionLabel";
            this.connectionLabel.Size = new System.Drawing.Size(150, 23);
            this.connectionLabel.TabIndex = 1;
            this.connectionLabel.Text = "Not connected";
            // 
            // pauseButton
            // 
            this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
            this.pauseButton.Location = new System.Drawing.Point(170, 32);
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(90, 25);
            this.pauseButton.TabIndex = 2;
            this.pauseButton.Text = "Pause";
            // 
            // setHomeButton
            // 
            this.setHomeButton.Click += new System.EventHandler(this.setHomeButton_Click);
            this.setHomeButton.Location = new System.Drawing.Point(270, 32);
            this.setHomeButton.Name = "setHomeButton";
            this.setHomeButton.Size = new System.Drawing.Size(90, 25);
            this.setHomeButton.TabIndex = 3;
            this.setHomeButton.Text = "Set Home";
            // 
            // currentPositionLabel
            // 
            this.currentPositionLabel.AutoSize = false;
            this.currentPositionLabel.Location = new System.Drawing.Point(12, 66);
            this.currentPositionLabel.Name = "currentPositionLabel";
            this.currentPositionLabel.Size = new System.Drawing.Size(600, 23);
            this.currentPositionLabel.TabIndex = 4;
            this.currentPositionLabel.Text = "Position:";
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // positionUnitLabel
            // 
            this.positionUnitLabel.AutoSize = false;
            this.positionUnitLabel.Location = new System.Drawing.Point(12, 99);
            this.positionUnitLabel.Name = "positionUnitLabel";
            this.positionUnitLabel.Size = new System.Drawing.Size(90, 23);
            this.positionUnitLabel.TabIndex = 5;
            this.positionUnitLabel.Text = "Position unit";
            // 
            // positionUnitComboBox
            // 
            this.positionUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.positionUnitComboBox_SelectedIndexChanged);
            this.positionUnitComboBox.Location = new System.Drawing.Point(105, 96);
            this.positionUnitComboBox.Name = "positionUnitComboBox";
            this.positionUnitComboBox.Size = new System.Drawing.Size(100, 21);
            this.positionUnitComboBox.TabIndex = 6;
            // 
            // speedUnitLabel
            // 
            this.speedUnitLabel.AutoSize = false;
            this.speedUnitLabel.Location = new System.Drawing.Point(230, 99);
            this.speedUnitLabel.Name = "speedUnitLabel";
            this.speedUnitLabel.Size = new System.Drawing.Size(80, 23);
            this.speedUnitLabel.TabIndex = 7;
            this.speedUnitLabel.Text = "Speed unit";
            // 
            // speedUnitComboBox
            // 
            this.speedUnitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.speedUnitComboBox.SelectedIndexChanged += new System.EventHandler(this.speedUnitComboBox_SelectedIndexChanged);
            this.speedUnitComboBox.Location = new System.Drawing.Point(315, 96);
            this.speedUnitComboBox.Name = "speedUnitComboBox";
            this.speedUnitComboBox.Size = new System.Drawing.Size(100, 21);
            this.speedUnitComboBox.TabIndex = 8;
            // 
            // up1Button
            // 
            this.up1Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.up1Button.Location = new System.Drawing.Point(12, 130);
            this.up1Button.Name = "up1Button";
            this.up1Button.Size = new System.Drawing.Size(48, 32);
            this.up1Button.TabIndex = 9;
            // 
            // target1Label
            // 
            this.target1Label.AutoSize = false;
            this.target1Label.Location = new System.Drawing.Point(12, 168);
            this.target1Label.Name = "target1Label";
            this.target1Label.Size = new System.Drawing.Size(100, 23);
            this.target1Label.TabIndex = 10;
            this.target1Label.Text = "M1";
            // 
            // down1Button
            // 
            this.down1Button.Direction = true;
            this.down1Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.down1Button.Location = new System.Drawing.Point(12, 195);
            this.down1Button.Name = "down1Button";
            this.down1Button.Size = new System.Drawing.Size(48, 32);
            this.down1Button.TabIndex = 11;
            // 
            // up2Button
            // 
            this.up2Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.up2Button.Location = new System.Drawing.Point(122, 130);
            this.up2Button.Name = "up2Button";
            this.up2Button.Size = new System.Drawing.Size(48, 32);
            this.up2Button.TabIndex = 12;
            // 
            // target2Label
            // 
            this.target2Label.AutoSize = false;
            this.target2Label.Location = new System.Drawing.Point(122, 168);
            this.target2Label.Name = "target2Label";
            this.target2Label.Size = new System.Drawing.Size(100, 23);
            this.target2Label.TabIndex = 13;
            this.target2Label.Text = "M2";
            // 
            // down2Button
            // 
            this.down2Button.Direction = true;
            this.down2Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.down2Button.Location = new System.Drawing.Point(122, 195);
            this.down2Button.Name = "down2Button";
            this.down2Button.Size = new System.Drawing.Size(48, 32);
            this.down2Button.TabIndex = 14;
            // 
            // up3Button
            // 
            this.up3Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.up3Button.Location = new System.Drawing.Point(232, 130);
            this.up3Button.Name = "up3Button";
            this.up3Button.Size = new System.Drawing.Size(48, 32);
            this.up3Button.TabIndex = 15;
            // 
            // target3Label
            // 
            this.target3Label.AutoSize = false;
            this.target3Label.Location = new System.Drawing.Point(232, 168);
            this.target3Label.Name = "target3Label";
            this.target3Label.Size = new System.Drawing.Size(100, 23);
            this.target3Label.TabIndex = 16;
            this.target3Label.Text = "M3";
            // 
            // down3Button
            // 
            this.down3Button.Direction = true;
            this.down3Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.down3Button.Location = new System.Drawing.Point(232, 195);
            this.down3Button.Name = "down3Button";
            this.down3Button.Size = new System.Drawing.Size(48, 32);
            this.down3Button.TabIndex = 17;
            // 
            // up4Button
            // 
            this.up4Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.up4Button.Location = new System.Drawing.Point(342, 130);
            this.up4Button.Name = "up4Button";
            this.up4Button.Size = new System.Drawing.Size(48, 32);
            this.up4Button.TabIndex = 18;
            // 
            // target4Label
            // 
            this.target4Label.AutoSize = false;
            this.target4Label.Location = new System.Drawing.Point(342, 168);
            this.target4Label.Name = "target4Label";
            this.target4Label.Size = new System.Drawing.Size(100, 23);
            this.target4Label.TabIndex = 19;
            this.target4Label.Text = "M4";
            // 
            // down4Button
            // 
            this.down4Button.Direction = true;
            this.down4Button.Tick += new System.EventHandler(this.jogButton_Tick);
            this.down4Button.Location = new System.Drawing.Point(342, 195);
            this.down4Button.Name = "down4Button";
            this.down4Button.Size = new System.Drawing.Size(48, 32);
            this.down4Button.TabIndex = 20;
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = false;
            this.speedLabel.Location = new System.Drawing.Point(460, 140);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size(50, 23);
            this.speedLabel.TabIndex = 21;
            this.speedLabel.Text = "Speed";
            // 
            // speedTextBox
            // 
            this.speedTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.speedTextBox_KeyDown);
            this.speedTextBox.Leave += new System.EventHandler(this.speedTextBox_Leave);
            this.speedTextBox.Location = new System.Drawing.Point(515, 137);
            this.speedTextBox.Name = "speedTextBox";
            this.speedTextBox.Size = new System.Drawing.Size(80, 20);
            this.speedTextBox.TabIndex = 22;
            // 
            // programGrid
            // 
            this.programGrid.AllowUserToAddRows = false;
            this.programGrid.AllowUserToDeleteRows = false;
            this.programGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.programGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m1Column,
            this.m2Column,
            this.m3Column,
            this.m4Column,
            this.speedColumn,
            this.pauseColumn});
            this.programGrid.Location = new System.Drawing.Point(12, 240);
            this.programGrid.Name = "programGrid";
            this.programGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.programGrid.Size = new System.Drawing.Size(616, 200);
            this.programGrid.TabIndex = 23;
            this.programGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.programGrid_CellEndEdit);
            // 
            // m1Column
            // 
            this.m1Column.HeaderText = "M1";
            this.m1Column.Name = "m1Column";
            this.m1Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m2Column
            // 
            this.m2Column.HeaderText = "M2";
            this.m2Column.Name = "m2Column";
            this.m2Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m3Column
            // 
            this.m3Column.HeaderText = "M3";
            this.m3Column.Name = "m3Column";
            this.m3Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m4Column
            // 
            this.m4Column.HeaderText = "M4";
            this.m4Column.Name = "m4Column";
            this.m4Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // speedColumn
            // 
            this.speedColumn.HeaderText = "Speed";
            this.speedColumn.Name = "speedColumn";
            this.speedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // pauseColumn
            // 
            this.pauseColumn.HeaderText = "Pause";
            this.pauseColumn.Name = "pauseColumn";
            this.pauseColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // addRowButton
            // 
            this.addRowButton.Click += new System.EventHandler(this.addRowButton_Click);
            this.addRowButton.Location = new System.Drawing.Point(12, 450);
            this.addRowButton.Name = "addRowButton";
            this.addRowButton.Size = new System.Drawing.Size(90, 25);
            this.addRowButton.TabIndex = 24;
            this.addRowButton.Text = "Add Row";
            // 
            // removeRowButton
            // 
            this.removeRowButton.Click += new System.EventHandler(this.removeRowButton_Click);
            this.removeRowButton.Location = new System.Drawing.Point(110, 450);
            this.removeRowButton.Name = "removeRowButton";
            this.removeRowButton.Size = new System.Drawing.Size(90, 25);
            this.removeRowButton.TabIndex = 25;
            this.removeRowButton.Text = "Remove Row";
            // 
            // loopCheckBox
            // 
            this.loopCheckBox.AutoSize = false;
            this.loopCheckBox.Location = new System.Drawing.Point(440, 454);
            this.loopCheckBox.Name = "loopCheckBox";
            this.loopCheckBox.Size = new System.Drawing.Size(60, 20);
            this.loopCheckBox.TabIndex = 26;
            this.loopCheckBox.Text = "Loop";
            // 
            // runButton
            // 
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            this.runButton.Location = new System.Drawing.Point(538, 450);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(90, 25);
            this.runButton.TabIndex = 27;
            this.runButton.Text = "Run";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "All files (*.*)|*.*";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "All files (*.*)|*.*";
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 487);
            this.Controls.Add(this.runButton);
            this.Controls.Add(this.loopCheckBox);
            this.Controls.Add(this.removeRowButton);
            this.Controls.Add(this.addRowButton);
            this.Controls.Add(this.programGrid);
            this.Controls.Add(this.speedTextBox);
            this.Controls.Add(this.speedLabel);
            this.Controls.Add(this.down4Button);
            this.Controls.Add(this.target4Label);
            this.Controls.Add(this.up4Button);
            this.Controls.Add(this.down3Button);
            this.Controls.Add(this.target3Label);
            this.Controls.Add(this.up3Button);
            this.Controls.Add(this.down2Button);
            this.Controls.Add(this.target2Label);
            this.Controls.Add(this.up2Button);
            this.Controls.Add(this.down1Button);
            this.Controls.Add(this.target1Label);
            this.Controls.Add(this.up1Button);
            this.Controls.Add(this.speedUnitComboBox);
            this.Controls.Add(this.speedUnitLabel);
            this.Controls.Add(this.positionUnitComboBox);
            this.Controls.Add(this.positionUnitLabel);
            this.Controls.Add(this.currentPositionLabel);
            this.Controls.Add(this.setHomeButton);
            this.Controls.Add(this.pauseButton);
            this.Controls.Add(this.connectionLabel);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainWindow";
            this.Text = "CalbeNo Console";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.programGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoMenuItem;
        private System.Windows.Forms.Label connectionLabel;
        private System.Windows.Forms.Button pauseButton;
        private System.Windows.Forms.Button setHomeButton;
        private System.Windows.Forms.Label currentPositionLabel;
        private System.Windows.Forms.Timer updateTimer;
        private System.Windows.Forms.Label positionUnitLabel;
        private System.Windows.Forms.ComboBox positionUnitComboBox;
        private System.Windows.Forms.Label speedUnitLabel;
        private System.Windows.Forms.ComboBox speedUnitComboBox;
        private CalbeNoConsole.BigSpinnerButton up1Button;
        private System.Windows.Forms.Label target1Label;
        private CalbeNoConsole.BigSpinnerButton down1Button;
        private CalbeNoConsole.BigSpinnerButton up2Button;
        private System.Windows.Forms.Label target2Label;
        private CalbeNoConsole.BigSpinnerButton down2Button;
        private CalbeNoConsole.BigSpinnerButton up3Button;
        private System.Windows.Forms.Label target3Label;
        private CalbeNoConsole.BigSpinnerButton down3Button;
        private CalbeNoConsole.BigSpinnerButton up4Button;
        private System.Windows.Forms.Label target4Label;
        private CalbeNoConsole.BigSpinnerButton down4Button;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.TextBox speedTextBox;
        private System.Windows.Forms.DataGridView programGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn m1Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn m2Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn m3Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn m4Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn speedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn pauseColumn;
        private System.Windows.Forms.Button addRowButton;
        private System.Windows.Forms.Button removeRowButton;
        private System.Windows.Forms.CheckBox loopCheckBox;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
