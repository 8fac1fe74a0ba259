/*
 * Tests the main window by opening a real StationEditorForm, clicking its menu items and checking
 * its fields, title, station lists and the files written. Answer drives each action while a
 * Windows Forms timer finds the modal forms that open during it and answers them in order, and it
 * fails when the number of forms differs from the number of answers given. Each test gets a fresh
 * temp folder and starts from UTF-8, because the encoding and opened file live in static
 * CsvFileHandler state. That shared state and the shared settings file are why parallel test runs
 * are turned off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    // Program と同じようにメインウインドウを開き、メニューを操作する
    public class StationEditorTests : IDisposable
    {
        private readonly StationEditorForm form;
        /// <summary>
        /// A new GUID folder per test keeps files from different tests apart, and Dispose deletes
        /// it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string path;

        public StationEditorTests()
        {
            Directory.CreateDirectory(folder);
            path = Path.Combine(folder, "駅.csv");
            // Reset each time, because the encoding is static and an earlier test may have
            // switched it.
            CsvFileHandler.SetEncoding(CsvFileHandler.EncodingKind.Utf8);
            // Show raises Load, so every test starts with one blank station selected and no opened
            // file.
            form = Start();
        }

        public void Dispose()
        {
            if (!form.IsDisposed)
            {
                // Cleared so that Close does not ask about unsaved changes with no one there to
                // answer.
                form.modified = false;
                form.Close();
            }
            Directory.Delete(folder, true);
        }

        private static StationEditorForm Start()
        {
            StationEditorForm started = new StationEditorForm();
            started.Show();
            return started;
        }

        // 操作の間に開くモーダルなフォームに順に答え、開いたフォームを返す
        private static List<Form> Answer(Action action, params Action<Form>[] answers)
        {
            List<Form> seen = new List<Form>();
            // This timer ticks on the UI thread, so its ticks also run inside the message loop of
            // a modal form that action is blocked in.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Picks the newest modal form not handled yet, so a form that stays open
                    // across several ticks is answered only once.
                    Form shown = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !seen.Contains(f));
                    if (shown == null) { return; }
                    seen.Add(shown);
                    // The nth form gets the nth answer; any form beyond the list is cancelled so
                    // the test cannot hang.
                    if (seen.Count <= answers.Length) { answers[seen.Count - 1](shown); }
                    else { shown.DialogResult = DialogResult.Cancel; }
                };
                timer.Start();
                action();
            }
            // Called with no answers, this asserts that the action opened no modal form at all.
            Assert.Equal(answers.Length, seen.Count);
            return seen;
        }

        private static Action<Form> Press(DialogResult result)
        {
            // Setting DialogResult on a modal form closes it with that result.
            return f => f.DialogResult = result;
        }

        private static Action<Form> Insert(bool before)
        {
            return f =>
            {
                ((ChoiceDialog)f).alternateOption.Checked = before;
                // Clicks the dialog's accept button, so insertion follows the same path as a user
                // pressing OK.
                f.AcceptButton.PerformClick();
            };
        }

        private string[] Names()
        {
            // Station names come from the list items, because stations holds only the 12 values.
            return form.stationList.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        [Fact]
        public void EditedStationIsWrittenByFileSave()
        {
            // Saving first gives the form an opened path, so the save menu overwrites the file
            // with no dialog.
            Assert.Equal(1, CsvFileHandler.SaveCsvFile(form, path));
            form.nameTextBox.Text = "品川";
            form.valueTextBoxes[2].Text = "42";
            // The edit adds " *" to the title, and the save below removes it again.
            Assert.StartsWith("駅.csv * ", form.Text);
            Answer(form.saveMenuItem.PerformClick);
            Assert.StartsWith("駅.csv - ", form.Text);
            Assert.Contains("品川", File.ReadAllText(path));
            Assert.Contains("42", File.ReadAllText(path));
        }

        [Fact]
        public void InsertPutsNewStationAfterOrBeforeSelected()
        {
            string newName = StringDecoder.Decode("wŷɣ̱");
            form.nameTextBox.Text = "A";
            // Trace: the one station is named A, inserting after it gives [A, new] and selects
            // index 1.
            Answer(form.insertMenuItem.PerformClick, Insert(false));
            Assert.Equal(new[] { "A", newName }, Names());
            Assert.Equal(1, form.selectedStationIndex);
            form.nameTextBox.Text = "C";
            // Selecting station 0 writes C back into station 1 before the insert, so the result is
            // [new, A, C] with index 0 selected.
            form.stationList.Items[0].Selected = true;
            Answer(form.insertMenuItem.PerformClick, Insert(true));
            Assert.Equal(new[] { newName, "A", "C" }, Names());
            Assert.Equal(0, form.selectedStationIndex);
            Assert.Equal(3, form.stations.Count);
            Assert.True(form.modified);
        }

        [Fact]
        public void SaveIsRefusedForEmptyOrRepeatedName()
        {
            form.nameTextBox.Text = "";
            // An empty name refuses the save with one form, answered OK.
            Answer(form.saveMenuItem.PerformClick, Press(DialogResult.OK));
            form.nameTextBox.Text = "東京";
            Answer(form.insertMenuItem.PerformClick, Insert(false));
            // Two stations with the same name are refused too, and modified stays true because
            // nothing was written.
            form.nameTextBox.Text = "東京";
            Answer(form.saveMenuItem.PerformClick, Press(DialogResult.OK));
            Assert.True(form.modified);
        }

        [Fact]
        public void NewAsksAboutUnsavedChanges()
        {
            form.nameTextBox.Text = "大阪";
            // Cancel keeps both the typed text and the modified flag.
            Answer(form.newMenuItem.PerformClick, Press(DialogResult.Cancel));
            Assert.Equal("大阪", form.nameTextBox.Text);
            Assert.True(form.modified);
            // No throws the edit away, leaving one new blank station and no pending changes.
            Answer(form.newMenuItem.PerformClick, Press(DialogResult.No));
            Assert.Equal(new[] { StringDecoder.Decode("wŷɣ̱") }, Names());
            Assert.False(form.modified);
        }

        [Fact]
        public void ExitAsksAndSavesOnYes()
        {
            // With a path set, Yes on exit overwrites this file instead of asking for a name.
            CsvFileHandler.SaveCsvFile(form, path);
            form.nameTextBox.Text = "京都";
            Answer(form.exitMenuItem.PerformClick, Press(DialogResult.Cancel));
            Assert.False(form.IsDisposed);
            Answer(form.exitMenuItem.PerformClick, Press(DialogResult.Yes));
            Assert.True(form.IsDisposed);
            Assert.Contains("京都", File.ReadAllText(path));
        }

        [Fact]
        public void EncodingChangesOnlyOnYes()
        {
            Answer(form.shiftJisMenuItem.PerformClick, Press(DialogResult.Cancel));
            Assert.Equal(CsvFileHandler.EncodingKind.Utf8, CsvFileHandler.currentEncoding);
            Assert.False(form.modified);
            // Yes switches the encoding, marks the document modified and moves the menu check
            // mark.
            Answer(form.shiftJisMenuItem.PerformClick, Press(DialogResult.Yes));
            Assert.Equal(CsvFileHandler.EncodingKind.Legacy, CsvFileHandler.currentEncoding);
            Assert.True(form.modified);
            Assert.True(form.shiftJisMenuItem.Checked);
            Assert.False(form.utf8MenuItem.Checked);
        }

        [Fact]
        public void AboutShowsProductVersionAndCopyright()
        {
            string text = "";
            Answer(form.aboutMenuItem.PerformClick, f =>
            {
                // Gathers the text of controls one level inside each child of the about form.
                text = string.Join("\n", f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Select(c => c.Text));
                f.Close();
            });
            Assert.Contains("StationEditor", text);
            Assert.Contains("1.0.0.0", text);
            Assert.Contains("Copyright © 2026", text);
        }

        [Fact]
        public void SettingsKeepFolderOfLastFile()
        {
            CsvFileHandler.SaveCsvFile(form, path);
            // Closing writes the folder of the opened file into the settings file, and the next
            // form's constructor reads it back.
            form.Close();
            using (StationEditorForm next = Start())
            {
                Assert.Equal(folder, next.settings.InitialDirectoryPath);
            }
        }

        [Theory]
        [InlineData(CsvFileHandler.EncodingKind.Utf8)]
        [InlineData(CsvFileHandler.EncodingKind.Legacy)]
        public void SavedFileOpensWithEveryStationInItsEncoding(CsvFileHandler.EncodingKind kind)
        {
            CsvFileHandler.SetEncoding(kind);
            form.nameTextBox.Text = "新宿";
            form.valueTextBoxes[11].Text = "終点";
            Answer(form.insertMenuItem.PerformClick, Insert(false));
            form.nameTextBox.Text = "渋谷";
            form.valueTextBoxes[0].Text = "始点";
            Assert.Equal(1, CsvFileHandler.SaveCsvFile(form, path));
            Answer(form.newMenuItem.PerformClick);
            // Switches to the other encoding through 1 minus the value, so the file must open in
            // its own encoding, not the current one.
            CsvFileHandler.SetEncoding((CsvFileHandler.EncodingKind)(1 - (int)kind));

            bool opened = false;
            // Opening asks nothing here, and it must restore both stations, their values and the
            // file's encoding.
            Answer(() => opened = CsvFileHandler.OpenCsvFile(form, path));
            Assert.True(opened);
            Assert.Equal(new[] { "新宿", "渋谷" }, Names());
            Assert.Equal("終点", form.stations[0][11]);
            Assert.Equal("始点", form.stations[1][0]);
            Assert.Equal(kind, CsvFileHandler.currentEncoding);
            Assert.Equal(kind == CsvFileHandler.EncodingKind.Legacy, form.shiftJisMenuItem.Checked);
            Assert.False(form.modified);
        }

        [Fact]
        public void FileWithForeignFirstLineOrShortRowIsRefused()
        {
            File.WriteAllText(path, "駅名の一覧" + Environment.NewLine);
            bool opened = true;
            // A first line that is not the expected header is refused with one form, and
            // ValidateHeader gives -1 for it.
            Answer(() => opened = CsvFileHandler.OpenCsvFile(form, path), Press(DialogResult.OK));
            Assert.False(opened);
            Assert.Equal(-1, CsvFileHandler.ValidateHeader(path));

            // 列数が足りないファイルは開いたことにならず、上書き保存で消されない
            string shortRow = "# filename「" + Environment.NewLine + "品川,1,2" + Environment.NewLine;
            File.WriteAllText(path, shortRow);
            // A row with only three fields is refused. The file is then not counted as open, so
            // SaveCsvFile returns 0 and the file stays as it was.
            Answer(() => opened = CsvFileHandler.OpenCsvFile(form, path), Press(DialogResult.OK));
            Assert.False(opened);
            Assert.Equal(0, CsvFileHandler.SaveCsvFile(form));
            Assert.Equal(shortRow, File.ReadAllText(path));
        }

        // スタブの更新サーバーが返す番号が新しければダウンロードを勧め (はい/いいえ)、そうでなければ無いと知らせる (OK)
        [Theory]
        [InlineData("2147483647", 2)]
        [InlineData("0", 1)]
        public void CheckForUpdatesComparesServedVersion(string latest, int buttons)
        {
            // Starts the stub update server with the served version as its argument; its first
            // line of output is the address written into the environment variable.
            ProcessStartInfo info = new ProcessStartInfo("python3", "update_server.py " + latest)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process server = Process.Start(info))
            {
                try
                {
                    Environment.SetEnvironmentVariable("STATIONEDITOR_UPDATE_URL", server.StandardOutput.ReadLine());
                    int shown = 0;
                    Answer(UpdateChecker.CheckForUpdates, f =>
                    {
                        shown = f.Controls.OfType<Button>().Count();
                        // The Yes/No offer is answered No and the OK notice is answered OK, so
                        // neither starts a download.
                        f.DialogResult = buttons == 2 ? DialogResult.No : DialogResult.OK;
                    });
                    Assert.Equal(buttons, shown);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("STATIONEDITOR_UPDATE_URL", null);
                    // The variable is cleared and the server killed even when an assertion fails.
                    server.Kill();
                }
            }
        }
    }
}
