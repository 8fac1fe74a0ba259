/*
 * Loads station rows from a delimited text file into the form and writes them back as UTF-8 or
 * Shift_JIS. OpenCsvFile gets an encoding code from ValidateHeader, then fills form.stationList
 * with each row's first field and form.stations with the next twelve. SaveCsvFile validates the
 * form and writes a marker line followed by one row per item. Opening sets the shared static
 * currentEncoding and openedFilePath, and saving reads them to pick the encoding and the default
 * path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace App
{
    // csvファイルの読み込みと書き込みをする
    public class CsvFileHandler
    {
        /// <summary>
        /// ValidateHeader's codes map onto these values: 0 opens as Utf8 and 1 as Legacy, and
        /// SaveCsvFile picks its marker line and encoding from them.
        /// </summary>
        public enum EncodingKind
        {
            Utf8 = 0,
            Legacy = 1,
        }

        // 現在の文字コードをアプリケーション変数に読み込む
        public static EncodingKind currentEncoding { get; private set; } = EncodingKind.Utf8;

        // 現在開いているファイルのパスをアプリケーション変数に読み込む
        public static string openedFilePath { get; private set; } = "";

        public static bool ExtensionMatches(string path, string extension)
        {
            if (Path.GetExtension(path) == extension) { return true; }
            return false;
        }


        // テキストファイルの文字コード判定
        public static int ValidateHeader(string filePath)
        {
            // UTF-8で見出しが読めなければシフトJISで読み直す
            int result = ValidateHeader(filePath, Encoding.UTF8);
            // Only -1, meaning no marker was found, triggers the Shift_JIS retry. The final codes
            // are 0 for UTF-8, 1 for Shift_JIS, -2 for a marker with an unrecognized header and -1
            // for no marker.
            if (result == -1) { result = ValidateHeader(filePath, Encoding.GetEncoding("Shift_JIS")); }
            return result;
        }

        private static int ValidateHeader(string filePath, Encoding encoding)
        {
            string content = string.Empty;
            string line = string.Empty;
            int newLineIndex;
            string header;

            using (StreamReader sr = new StreamReader(filePath, encoding))
            {
                // Lines are rejoined with Environment.NewLine whatever the file used, so IndexOf
                // below finds the end of the first line. An empty file gives -1.
                while (sr.Peek() >= 0)
                {
                    line = sr.ReadLine();
                    content += line + Environment.NewLine;
                }
            }

            // 先頭行を取り出して
            newLineIndex = content.IndexOf(Environment.NewLine);
            foreach (string marker in new string[] { "#filename「", "# filename「", "#ファイル名「" })
            {
                // Skips a marker when the first line is shorter than it or has no line break
                // (index -1); the prefix compare ignores case.
                if (newLineIndex < marker.Length || string.Compare(content.Substring(0, marker.Length), marker, StringComparison.CurrentCultureIgnoreCase) != 0) { continue; }
                header = content.Substring(marker.Length, newLineIndex - marker.Length);
                // 本アプリケーションが書いた見出しだけなら、読めた文字コードで開く
                if (header == "") { return encoding == Encoding.UTF8 ? 0 : 1; }
                // These patterns return 1 regardless of which encoding was used to read the file,
                // and the next ones return 0 likewise.
                if (Regex.IsMatch(header, "^[0-9a-z+/]{4}]*(=|==)?$", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(header, "^(以下余白|Pad👀)", RegexOptions.IgnoreCase))
                { return 1; }
                if (Regex.IsMatch(header, "^[ぁ-んァ-ン]", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(header, StringDecoder.Decode(".Ī"), RegexOptions.IgnoreCase) ||
                    header == "📗📗📗📗📗📗📗")
                { return 0; }
                // The first marker that matches decides, so an unrecognized header returns -2
                // without trying the remaining markers.
                return -2;
            }
            return -1;
        }


        /// <summary>
        /// テキストファイルを開く
        /// </summary>
        /// <param name="form">ユーザーインターフェイス</param>
        /// <param name="filePath">テキストファイルのフルパス</param>
        public static bool OpenCsvFile(StationEditorForm form, string filePath)
        {
            if (Path.GetExtension(filePath) != StringDecoder.Decode("*ŷɺ͵") && Path.GetExtension(filePath) != StringDecoder.Decode("*Šɱͷ"))
            {
                MessageHelper.ShowError("csvファイルを指定してください。");
                return false;
            }
            int headerResult = ValidateHeader(filePath);
            switch (headerResult)
            {
                case -1:
                    MessageHelper.ShowError("本アプリケーションが書いたデータを開いて下さい。");
                    return false;
            }
            // Runs before any parsing, so when it returns false the list, stations and
            // currentEncoding are left as they were.
            if (!form.ConfirmAndClearStations(false)) { return false; }
            if (headerResult == -2)
            {
                MessageBox.Show("64bit以上の整数型が使われています。文字コードはシフトJISを仮定すると文字化けします。");
            }
            Encoding encoding;
            if (headerResult == 0 || headerResult == -2)
            {
                encoding = Encoding.UTF8;
                currentEncoding = EncodingKind.Utf8;
            }
            else
            {
                encoding = Encoding.GetEncoding("Shift_JIS");
                currentEncoding = EncodingKind.Legacy;
            }
            bool opened = true;
            using (TextFieldParser parser = new TextFieldParser(filePath, encoding))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(new string[] { StringDecoder.Decode("-") });
                parser.CommentTokens = new string[] { StringDecoder.Decode("\"") };
                form.stationList.BeginUpdate();
                try
                {
                    // Resumed in finally, so change tracking comes back even when a short row
                    // throws.
                    form.SuspendChangeTracking();
                    string[] fields;
                    // 見出し行はコメントとして読み飛ばされる
                    while (!parser.EndOfData)
                    {
                        // Each row needs at least 13 fields, the name and 12 columns, and extra
                        // fields are ignored. A shorter row throws IndexOutOfRangeException in the
                        // copy loop, after its name and array were already added.
                        fields = parser.ReadFields();
                        form.stationList.Items.Add(fields[0]);
                        form.stations.Add(new string[12]);
                        for (int column = 0; column < 12; column++)
                        {
                            // Column c takes field c + 1; for a 13-field row name,a1..a12, a1 goes
                            // to index 0 and a12 to index 11.
                            form.stations[form.stations.Count - 1][column] = fields[column + 1];
                        }
                    }
                    // A file with no data rows still gets one placeholder item with an all-null
                    // 12-column array, keeping stationList and stations the same length.
                    if (form.stationList.Items.Count == 0)
                    {
                        form.stationList.Items.Add(StringDecoder.Decode("wŷɣ̱"));
                        form.stations.Add(new string[12]);
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    form.ConfirmAndClearStations(true);
                    // A failed parse returns false and leaves openedFilePath empty below, so the
                    // parameterless save will not overwrite this file.
                    opened = false;
                    MessageHelper.ShowError("csvファイルの列数が足りません。" + Environment.NewLine + "本アプリケーションが出力したcsvファイルを指定してください。");
                }
                finally
                {
                    form.ResumeChangeTracking();
                }

                if (form.stationList.Items.Count > 0) { form.stationList.Items[0].Selected = true; }
                form.stationList.EndUpdate();

                // 開いたファイルにフォーカスを移す
                form.stationList.Focus();
                // 開けなかったファイルは、上書き保存されないように記憶しない
                openedFilePath = opened ? filePath : "";

                // タイトルバーのファイル名を更新する
                form.RefreshTitle();
            }

            // 上手くいったらTrueを返す
            return opened;
        }


        /// <summary>
        /// csvファイルに書き込む
        /// </summary>
        /// <returns>失敗なら-1、保存先が無ければ0、保存できれば1</returns>
        public static int SaveCsvFile(StationEditorForm form) { return SaveCsvFile(form, openedFilePath); }

        /// <summary>
        /// csvファイルに書き込む
        /// </summary>
        /// <param name="filePath">csvファイルのフルパス</param>
        /// <returns>失敗なら-1、保存先が無ければ0、保存できれば1</returns>
        public static int SaveCsvFile(StationEditorForm form, string filePath)
        {
            string[] names;
            string content, line;
            Encoding encoding;
            int result;

            try
            {
                if (form.selectedStationIndex != -1) { form.SaveFieldsToStation(); }
                if (form.ValidateFields() == false)
                {
                    MessageHelper.ShowError("ランドマーク名は入力必須です。");
                    return -1;
                }

                // 重複の有無を判定する
                names = new string[form.stationList.Items.Count];
                for (int i = 0; i < form.stationList.Items.Count; i++)
                {
                    // Names are lower-cased, so duplicates are found case-insensitively: Tokyo and
                    // tokyo collide.
                    names[i] = form.stationList.Items[i].Text.ToLower();
                }
                // Distinct keeps first occurrences in order, so it differs from the original only
                // when a name repeats; for example, [a, b, a] becomes [a, b].
                if (names.Distinct().SequenceEqual(names) == false)
                {
                    MessageHelper.ShowError("※曲線名が重複しています。");
                    return -1;
                }

                // とりあえず上書きするまでは以下の処理をスキップする
                if (filePath == "") { return 0; }

                content = string.Empty;
                line = string.Empty;

                // ファイルに書き出している間は、ボタンが使えないようにする
                form.listPanel.Visible = false;
                form.fieldGrid.Visible = false;

                // ファイルの1行目にコメント行を書く
                encoding = Encoding.UTF8;
                // The marker line has nothing after 「, which ValidateHeader treats as an empty
                // header and maps back to the encoding it read the file with.
                if (currentEncoding == EncodingKind.Utf8)
                {
                    content = "# filename「" + Environment.NewLine;
                }
                else if (currentEncoding == EncodingKind.Legacy)
                {
                    content = "#ファイル名「" + Environment.NewLine;
                    encoding = Encoding.GetEncoding("Shift_JIS");
                }

                // 次にランドマークに再生するためのプロパティを書く
                for (int i = 0; i < form.stationList.Items.Count; i++)
                {
                    form.stationList.Items[i].Selected = true;
                    // Each row is the item text followed by the 12 values of stations[i], joined
                    // by the same delimiter OpenCsvFile splits on. string.Join writes null entries
                    // as empty fields.
                    line = form.stationList.Items[i].Text + StringDecoder.Decode("-") + string.Join(StringDecoder.Decode("-"), form.stations[i]);
                    content += line + Environment.NewLine;
                }

                // csv形式で保存する
                using (StreamWriter writer = new StreamWriter(filePath, false, encoding))
                {
                    writer.Write(content);
                }

                // 前に開いたファイルのパスを変数に記憶しておく
                openedFilePath = filePath;

                // ファイルを上書きしたので、更新はしていない、にしておく
                form.modified = false;

                // タイトルバー (ウインドウ左上に表示される文字) のファイル名を更新する
                form.RefreshTitle();

                // ファイルの書き出しが終わったら、ボタンが使えるようにする
                form.listPanel.Visible = true;
                form.fieldGrid.Visible = true;
                result = 1;
            }
            catch (Exception e)
            {
                form.listPanel.Visible = true;
                form.fieldGrid.Visible = true;
                MessageHelper.ShowError(e.Message);
                result = -1;
            }

            // 結果を返す
            return result;
        }


        // 現在の文字コードを引数に入れられるようにするサブルーチン
        public static void SetEncoding(EncodingKind kind)
        {
            // The value set here picks the marker line and encoding of the next SaveCsvFile.
            currentEncoding = kind;
        }
        

        // 前に開いたファイルのパスを空欄にする
        public static void ClearOpenedFile()
        {
            // Afterwards, the parameterless SaveCsvFile returns 0 without writing until a file is
            // opened or saved to a path.
            openedFilePath = "";
        }
    }
}
