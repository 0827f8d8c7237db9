/*
 * These are the shared steps for the UI tests: open a shown Form1, make fresh temp folders and
 * files, click a button and pump messages until a text shows in the textBox2 log, and read the
 * grid back. Parallel runs are off because tests change the current directory and environment
 * variables of the whole process.
 */
using System.Diagnostics;
using file_touroku;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace file_touroku.Tests
{
    /// <summary>
    /// テストの共通部分: 窓を開き、ボタンを押して、ログに文字が出るまでメッセージを回す
    /// </summary>
    static class form_helper
    {
        public static Form1 form_open()
        {
            Form1 form1 = new Form1();
            form1.Show();
            return form1;
        }

        //空の一時フォルダ
        public static string temp_folder()
        {
            string path = Path.Combine(Path.GetTempPath(), "file_touroku_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        //ファイルを書いて、そのパスを返す
        public static string file_write(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        //ボタンを押して、ログにuntilが出るまで待つ
        public static void click_wait(Form1 form1, Button button, string until = "終わりました。")
        {
            // Clearing first keeps text left by the previous run from ending the wait at once.
            form1.textBox2.Clear();
            button.PerformClick();
            log_wait(form1, until);
        }

        public static void log_wait(Form1 form1, string until)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!form1.textBox2.Text.Contains(until))
            {
                // DoEvents lets the form's queued work and UI updates run on this thread; after 60
                // seconds the log goes into the exception.
                Application.DoEvents();
                if (sw.Elapsed > TimeSpan.FromSeconds(60))
                {
                    throw new TimeoutException(until + " が出ませんでした。ログ:" + form1.textBox2.Text);
                }
            }
        }

        //表の行 (パス → チェック)
        public static Dictionary<string, bool> grid_rows(Form1 form1)
        {
            Dictionary<string, bool> rows = new Dictionary<string, bool>();
            foreach (DataGridViewRow row in form1.dataGridView1.Rows)
            {
                // Cell 2 holds the path and cell 0 the check; a path shown twice would make Add
                // throw.
                rows.Add(row.Cells[2].Value.ToString(), (bool)row.Cells[0].Value);
            }
            return rows;
        }
    }
}
