/*
 * Runs the main window that edits a list of stations, each holding a name and 12 values. The name
 * lives only in the text of a stationList item, while the 12 values sit in the stations entry at
 * the same index, so every insert or clear changes both together. One set of input fields shows
 * the selected station. Changing the selection writes the fields back to the old station and loads
 * the new one. Edits set modified, which puts " *" in the title, and New, Exit and window closing
 * ask before dropping unsaved changes. Files go through the static CsvFileHandler, and the
 * settings file stores the folder of the last opened file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace App
{
    // 駅リストを編集するメインウインドウ
    public class StationEditorForm : Form
    {
        // 駅ごとの12個の値 (stationList と同じ並び)
        public List<string[]> stations = new List<string[]>();

        // 入力欄に表示している駅の番号 (無ければ-1)
        public int selectedStationIndex = -1;

        // 開いてから変更したかどうか
        public bool modified;

        // 変更の記録を止めている数
        private int changeTrackingSuspended;

        // アプリケーションの設定値とその保存先
        internal AppSettings settings = new AppSettings();
        /// <summary>
        /// Kept beside the executable, so every start of the program reads and writes the same
        /// settings file.
        /// </summary>
        private static readonly string settingsFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.xml");

        // 駅を挿入する位置を選ぶダイアログ
        private ChoiceDialog choiceDialog;

        private System.ComponentModel.IContainer components;
        internal MenuStrip menuStrip;
        internal ToolStripMenuItem fileMenu;
        internal ToolStripMenuItem newMenuItem;
        internal ToolStripMenuItem openMenuItem;
        internal ToolStripMenuItem saveMenuItem;
        internal ToolStripMenuItem saveAsMenuItem;
        internal ToolStripMenuItem exitMenuItem;
        internal ToolStripMenuItem editMenu;
        internal ToolStripMenuItem insertMenuItem;
        internal ToolStripMenuItem encodingMenu;
        internal ToolStripMenuItem utf8MenuItem;
        internal ToolStripMenuItem shiftJisMenuItem;
        internal ToolStripMenuItem helpMenu;
        internal ToolStripMenuItem aboutMenuItem;
        internal ToolStripMenuItem updateMenuItem;
        public Panel listPanel;
        /// <summary>
        /// Item i here and stations[i] are one station, so the two must always keep the same count
        /// and order.
        /// </summary>
        public ListView stationList;
        private ColumnHeader nameColumn;
        public TableLayoutPanel fieldGrid;
        private Label nameLabel;
        internal WatermarkTextBox nameTextBox;
        /// <summary>
        /// Filled in the constructor, not in InitializeComponent, and placed in grid rows 1 to 12
        /// below the name row.
        /// </summary>
        internal WatermarkTextBox[] valueTextBoxes = new WatermarkTextBox[12];

        /// <summary>
        /// InitializeComponent must run first, because the loop adds rows to fieldGrid.
        /// </summary>
        public StationEditorForm()
        {
            InitializeComponent();

            // 12個の値の入力欄を作る
            for (int i = 0; i < valueTextBoxes.Length; i++)
            {
                valueTextBoxes[i] = new WatermarkTextBox();
                valueTextBoxes[i].Dock = DockStyle.Fill;
                // Each value field shares the name field's handler, so any typed change marks the
                // document modified.
                valueTextBoxes[i].TextChanged += new EventHandler(this.Field_TextChanged);
                this.fieldGrid.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = "値" + (i + 1) }, 0, i + 1);
                this.fieldGrid.Controls.Add(valueTextBoxes[i], 1, i + 1);
            }

            // 設定ファイルがあれば読み込む
            if (File.Exists(settingsFilePath))
            {
                // The loaded settings replace the defaults; when the file is missing, the defaults
                // from the field initializer stay.
                settings = settings.LoadSettings(settingsFilePath, settings);
            }
        }

        private void StationEditorForm_Load(object sender, EventArgs e)
        {
            // Starting through New leaves one blank station selected, so the fields always have a
            // station to edit.
            NewMenuItem_Click(sender, e);
        }

        // 閉じる前に未保存の変更を確かめ、設定を保存する
        private void StationEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the user cancels, or a Yes save fails or is cancelled, the window stays open and
            // settings are not saved.
            if (!ConfirmSaveChanges())
            {
                e.Cancel = true;
                return;
            }
            // An empty path means no file is open, and then the stored folder is kept.
            if (CsvFileHandler.openedFilePath != "")
            {
                settings.InitialDirectoryPath = Path.GetDirectoryName(CsvFileHandler.openedFilePath);
            }
            settings.SaveSettings(settingsFilePath, settings);
        }

        // タイトルバーと文字コードのメニューを更新する
        public void RefreshTitle()
        {
            // For example, after opening a file named 駅.csv and typing, the title reads "駅.csv * -
            // " followed by the product name.
            string fileName = CsvFileHandler.openedFilePath == "" ? "無題" : Path.GetFileName(CsvFileHandler.openedFilePath);
            this.Text = fileName + (modified ? " *" : "") + " - " + Application.ProductName;
            this.utf8MenuItem.Checked = CsvFileHandler.currentEncoding == CsvFileHandler.EncodingKind.Utf8;
            this.shiftJisMenuItem.Checked = CsvFileHandler.currentEncoding == CsvFileHandler.EncodingKind.Legacy;
        }

        public void SuspendChangeTracking()
        {
            // This is a counter, not a flag, so nested suspend and resume pairs only re-enable
            // tracking at the outermost resume.
            changeTrackingSuspended++;
        }

        public void ResumeChangeTracking()
        {
            changeTrackingSuspended--;
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            // Text set by code while tracking is suspended, such as loading a station, does not
            // count as a user edit.
            if (changeTrackingSuspended > 0) { return; }
            modified = true;
            RefreshTitle();
        }

        // 入力欄の内容を選択中の駅に書き戻す
        public void SaveFieldsToStation()
        {
            // Needs selectedStationIndex to point at an existing station; callers check for -1
            // first.
            stationList.Items[selectedStationIndex].Text = nameTextBox.Text;
            for (int i = 0; i < valueTextBoxes.Length; i++)
            {
                stations[selectedStationIndex][i] = valueTextBoxes[i].Text;
            }
        }

        // 駅名が空の駅があればFalseを返す
        public bool ValidateFields()
        {
            // Checks the list items because the station name is stored only there, not in
            // stations.
            foreach (ListViewItem item in stationList.Items)
            {
                if (item.Text == "") { return false; }
            }
            return true;
        }

        // 別の駅を選んだら、前の駅に入力欄を書き戻して新しい駅を表示する
        private void StationList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The count is zero while the ListView briefly clears its selection, and the same
            // index would reload fields that were never saved.
            if (stationList.SelectedIndices.Count == 0 || stationList.SelectedIndices[0] == selectedStationIndex) { return; }
            // Writes the fields back before the index moves; otherwise edits to the old station
            // would be lost.
            if (selectedStationIndex != -1) { SaveFieldsToStation(); }
            selectedStationIndex = stationList.SelectedIndices[0];
            // Loading is suspended so that showing a station does not mark the document modified;
            // stored nulls come back as empty text.
            SuspendChangeTracking();
            nameTextBox.Text = stationList.Items[selectedStationIndex].Text;
            for (int i = 0; i < valueTextBoxes.Length; i++)
            {
                valueTextBoxes[i].Text = stations[selectedStationIndex][i];
            }
            ResumeChangeTracking();
        }

        // 未保存の変更があれば保存するか尋ねる。キャンセルならFalseを返す
        private bool ConfirmSaveChanges()
        {
            if (!modified) { return true; }
            switch (MessageBox.Show("変更を保存しますか？", "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return Save();
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 駅をすべて消す
        /// </summary>
        /// <param name="discard">Trueなら未保存の変更を確かめない</param>
        /// <returns>キャンセルされたらFalse</returns>
        public bool ConfirmAndClearStations(bool discard)
        {
            // With discard true, the prompt is skipped and changes are thrown away without asking.
            if (!discard && !ConfirmSaveChanges()) { return false; }
            // Reset before Clear so that any selection event raised during clearing does not write
            // fields into a removed station.
            selectedStationIndex = -1;
            stationList.Items.Clear();
            stations.Clear();
            SuspendChangeTracking();
            nameTextBox.Text = "";
            foreach (WatermarkTextBox textBox in valueTextBoxes)
            {
                textBox.Text = "";
            }
            ResumeChangeTracking();
            // Set after the clear, because the old changes are gone and the blank fields are not
            // an edit.
            modified = false;
            return true;
        }

        // 新しい駅を挿入して選択する
        private void InsertStation(int index)
        {
            // The list item and the value array are inserted at the same index, which keeps the
            // two collections aligned.
            stationList.Items.Insert(index, StringDecoder.Decode("wŷɣ̱"));
            // The array starts with 12 nulls, and these show as empty fields once the station is
            // loaded.
            stations.Insert(index, new string[12]);
            // Selecting the item raises SelectedIndexChanged, which loads the new blank station
            // into the fields.
            stationList.Items[index].Selected = true;
        }

        // 挿入ダイアログのOKで、選択中の駅の後ろか前に駅を挿入する
        public void AddStation()
        {
            // Saved now, because the insert below shifts the indexes after the insertion point.
            if (selectedStationIndex != -1) { SaveFieldsToStation(); }
            // With defaultOption checked the station goes after the selected one, otherwise before
            // it. With station 2 selected this gives 3 or 2, and with none selected (-1) it gives
            // 0 or max(-1, 0) = 0.
            int index = Math.Max(selectedStationIndex + (choiceDialog.defaultOption.Checked ? 1 : 0), 0);
            // Needed when inserting before the selection: the new station takes the old index, and
            // without the reset the selection handler would return early without loading it. It
            // also stops a second write-back into a shifted index.
            selectedStationIndex = -1;
            InsertStation(index);
            modified = true;
            RefreshTitle();
        }

        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            if (!ConfirmAndClearStations(false)) { return; }
            // Drops the file path, so the next save asks for a new file name.
            CsvFileHandler.ClearOpenedFile();
            InsertStation(0);
            RefreshTitle();
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "csvファイル (*.csv)|*.csv";
                dialog.InitialDirectory = settings.InitialDirectoryPath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Choosing a file does not ask about unsaved changes here.
                    CsvFileHandler.OpenCsvFile(this, dialog.FileName);
                }
            }
        }

        // 上書き保存する。保存先が無ければ名前を付けて保存する
        private bool Save()
        {
            // 0 means there is no file to overwrite, 1 means success, and any other value means
            // the save failed.
            int result = CsvFileHandler.SaveCsvFile(this);
            if (result == 0) { return SaveAs(); }
            return result == 1;
        }

        private bool SaveAs()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "csvファイル (*.csv)|*.csv";
                dialog.InitialDirectory = settings.InitialDirectoryPath;
                // Cancelling the file dialog returns false, so a close or New that asked for this
                // save is cancelled too.
                return dialog.ShowDialog(this) == DialogResult.OK && CsvFileHandler.SaveCsvFile(this, dialog.FileName) == 1;
            }
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InsertMenuItem_Click(object sender, EventArgs e)
        {
            // Kept in a field because AddStation reads defaultOption from this dialog while it is
            // still open.
            using (choiceDialog = new ChoiceDialog())
            {
                // Gives the dialog a way back to this form, so that its OK can call AddStation.
                choiceDialog.mainForm = this;
                choiceDialog.ShowDialog(this);
            }
        }

        // 文字コードを切り替える前に確認する
        private void EncodingMenuItem_Click(object sender, EventArgs e)
        {
            // Both encoding items share this handler, and the sender tells which one was clicked.
            CsvFileHandler.EncodingKind kind = sender == utf8MenuItem ? CsvFileHandler.EncodingKind.Utf8 : CsvFileHandler.EncodingKind.Legacy;
            // Choosing the encoding already in use does nothing, so the document is not marked
            // modified.
            if (kind == CsvFileHandler.currentEncoding) { return; }
            using (ConfirmDialog dialog = new ConfirmDialog(kind))
            {
                if (dialog.ShowDialog(this) != DialogResult.Yes) { return; }
            }
            CsvFileHandler.SetEncoding(kind);
            // The encoding change marks the document modified, because the file on disk is still
            // in the old encoding until it is saved.
            modified = true;
            RefreshTitle();
        }

        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutDialog dialog = new AboutDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void UpdateMenuItem_Click(object sender, EventArgs e)
        {
            UpdateChecker.CheckForUpdates();
        }

        // フォームの使用に使われているすべてのリソースに後処理をする
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, the list docked left and the field grid filling the rest. The
        /// fill-docked grid is added to Controls before the docked list and menu so that they keep
        /// their edges.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new MenuStrip();
            this.fileMenu = new ToolStripMenuItem();
            this.newMenuItem = new ToolStripMenuItem();
            this.openMenuItem = new ToolStripMenuItem();
            this.saveMenuItem = new ToolStripMenuItem();
            this.saveAsMenuItem = new ToolStripMenuItem();
            this.exitMenuItem = new ToolStripMenuItem();
            this.editMenu = new ToolStripMenuItem();
            this.insertMenuItem = new ToolStripMenuItem();
            this.encodingMenu = new ToolStripMenuItem();
            this.utf8MenuItem = new ToolStripMenuItem();
            this.shiftJisMenuItem = new ToolStripMenuItem();
            this.helpMenu = new ToolStripMenuItem();
            this.aboutMenuItem = new ToolStripMenuItem();
            this.updateMenuItem = new ToolStripMenuItem();
            this.listPanel = new Panel();
            this.stationList = new ListView();
            this.nameColumn = new ColumnHeader();
            this.fieldGrid = new TableLayoutPanel();
            this.nameLabel = new Label();
            this.nameTextBox = new WatermarkTextBox();
            this.menuStrip.SuspendLayout();
            this.listPanel.SuspendLayout();
            this.fieldGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenu, this.editMenu, this.encodingMenu, this.helpMenu });
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(640, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] { this.newMenuItem, this.openMenuItem, this.saveMenuItem, this.saveAsMenuItem, this.exitMenuItem });
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Text = "ファイル(&F)";
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.ShortcutKeys = Keys.Control | Keys.N;
            this.newMenuItem.Text = "新規作成(&N)";
            this.newMenuItem.Click += new EventHandler(this.NewMenuItem_Click);
            this.openMenuItem.Name = "openMenuItem";
            this.openMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openMenuItem.Text = "開く(&O)...";
            this.openMenuItem.Click += new EventHandler(this.OpenMenuItem_Click);
            this.saveMenuItem.Name = "saveMenuItem";
            this.saveMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveMenuItem.Text = "上書き保存(&S)";
            this.saveMenuItem.Click += new EventHandler(this.SaveMenuItem_Click);
            this.saveAsMenuItem.Name = "saveAsMenuItem";
            this.saveAsMenuItem.Text = "名前を付けて保存(&A)...";
            this.saveAsMenuItem.Click += new EventHandler(this.SaveAsMenuItem_Click);
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Text = "終了(&X)";
            this.exitMenuItem.Click += new EventHandler(this.ExitMenuItem_Click);
            // 
            // editMenu
            // 
            this.editMenu.DropDownItems.AddRange(new ToolStripItem[] { this.insertMenuItem });
            this.editMenu.Name = "editMenu";
            this.editMenu.Text = "編集(&E)";
            this.insertMenuItem.Name = "insertMenuItem";
            this.insertMenuItem.ShortcutKeys = Keys.Control | Keys.I;
            this.insertMenuItem.Text = "駅を挿入(&I)...";
            this.insertMenuItem.Click += new EventHandler(this.InsertMenuItem_Click);
            // 
            // encodingMenu
            // 
            this.encodingMenu.DropDownItems.AddRange(new ToolStripItem[] { this.utf8MenuItem, this.shiftJisMenuItem });
            this.encodingMenu.Name = "encodingMenu";
            this.encodingMenu.Text = "文字コード(&C)";
            this.utf8MenuItem.Name = "utf8MenuItem";
            this.utf8MenuItem.Text = "UTF-8";
            this.utf8MenuItem.Click += new EventHandler(this.EncodingMenuItem_Click);
            this.shiftJisMenuItem.Name = "shiftJisMenuItem";
            this.shiftJisMenuItem.Text = "シフトJIS";
            this.shiftJisMenuItem.Click += new EventHandler(this.EncodingMenuItem_Click);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new ToolStripItem[] { this.updateMenuItem, this.aboutMenuItem });
            this.helpMenu.Name = "helpMenu";
            this.helpMenu.Text = "ヘルプ(&H)";
            this.updateMenuItem.Name = "updateMenuItem";
            this.updateMenuItem.Text = "更新を確認(&U)";
            this.updateMenuItem.Click += new EventHandler(this.UpdateMenuItem_Click);
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Text = "バージョン情報(&A)";
            this.aboutMenuItem.Click += new EventHandler(this.AboutMenuItem_Click);
            // 
            // listPanel
            // 
            this.listPanel.Controls.Add(this.stationList);
            this.listPanel.Dock = DockStyle.Left;
            this.listPanel.Name = "listPanel";
            this.listPanel.Padding = new Padding(6);
            this.listPanel.Size = new Size(220, 436);
            this.listPanel.TabIndex = 1;
            // 
            // stationList
            // 
            this.stationList.Columns.AddRange(new ColumnHeader[] { this.nameColumn });
            this.stationList.Dock = DockStyle.Fill;
            this.stationList.FullRowSelect = true;
            this.stationList.HideSelection = false;
            this.stationList.MultiSelect = false;
            this.stationList.Name = "stationList";
            this.stationList.TabIndex = 0;
            this.stationList.View = View.Details;
            this.stationList.SelectedIndexChanged += new EventHandler(this.StationList_SelectedIndexChanged);
            this.nameColumn.Text = "駅名";
            this.nameColumn.Width = 180;
            // 
            // fieldGrid
            // 
            this.fieldGrid.AutoScroll = true;
            this.fieldGrid.ColumnCount = 2;
            this.fieldGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.fieldGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.fieldGrid.Controls.Add(this.nameLabel, 0, 0);
            this.fieldGrid.Controls.Add(this.nameTextBox, 1, 0);
            this.fieldGrid.Dock = DockStyle.Fill;
            this.fieldGrid.Name = "fieldGrid";
            this.fieldGrid.Padding = new Padding(6);
            this.fieldGrid.RowCount = 14;
            this.fieldGrid.TabIndex = 2;
            // 
            // nameLabel
            // 
            this.nameLabel.Anchor = AnchorStyles.Left;
            this.nameLabel.AutoSize = true;
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "駅名";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Dock = DockStyle.Fill;
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.WatermarkText = "駅名は入力必須です";
            this.nameTextBox.TextChanged += new EventHandler(this.Field_TextChanged);
            // 
            // StationEditorForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(640, 460);
            this.Controls.Add(this.fieldGrid);
            this.Controls.Add(this.listPanel);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "StationEditorForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.StationEditorForm_FormClosing);
            this.Load += new EventHandler(this.StationEditorForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.listPanel.ResumeLayout(false);
            this.fieldGrid.ResumeLayout(false);
            this.fieldGrid.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
