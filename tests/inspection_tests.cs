/*
 * Runs whole inspections through the form and checks the grid of duplicates. The tests cover which
 * sources are scanned (one folder, folder.txt, the text box, a drop, a start path, the batch), how
 * the kept copy is chosen, each hash, the filters and the error paths. Most tests write small
 * files with equal or different content to fresh temp folders, set controls, click button1 and
 * compare grid_rows, which maps each path to its check. One Form1 is often reused over several
 * runs, so each run must replace the previous grid while the settings carry over.
 */
using Xunit;
using static file_touroku.Tests.form_helper;

namespace file_touroku.Tests
{
    public class inspection_tests
    {
        [Fact]
        public void one_folder_finds_the_identical_files_and_checks_one()
        {
            string folder = temp_folder();
            string a = file_write(folder, "a.txt", "hello");
            string b = file_write(folder, "b.txt", "hello");
            file_write(folder, "c.txt", "world");
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;

            click_wait(form1, form1.button1);

            Dictionary<string, bool> rows = grid_rows(form1);
            Assert.Equal(new[] { a, b }, rows.Keys.OrderBy(x => x));
            // c.txt has unique content and stays out; of the two copies exactly one is checked.
            Assert.Single(rows.Values, true);
        }

        [Fact]
        public void date_order_keeps_the_older_or_the_newer_copy_by_last_write()
        {
            string folder = temp_folder();
            string old_file = file_write(folder, "b_old.txt", "hello");
            // The names run opposite to the dates (a_new sorts before b_old), so a result taken
            // from name order would fail.
            string new_file = file_write(folder, "a_new.txt", "hello");
            DateTime old_date = DateTime.Today.AddDays(-10);
            DateTime new_date = DateTime.Today.AddDays(-1);
            File.SetLastWriteTime(old_file, old_date);
            File.SetLastWriteTime(new_file, new_date);
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;

            //昇順: 古いものを残す
            click_wait(form1, form1.button1);
            Assert.Equal(new Dictionary<string, bool> { { old_file, false }, { new_file, true } }, grid_rows(form1));
            foreach (DataGridViewRow row in form1.dataGridView1.Rows)
            {
                // Column 4 holds the last write time, which must equal the value set, for example
                // midnight ten days ago for old_file.
                Assert.Equal(row.Cells[2].Value.Equals(old_file) ? old_date : new_date, row.Cells[4].Value);
            }

            //降順: 新しいものを残す
            form1.radioButton11.Checked = true;
            // radioButton11 switches to descending order, so the newer copy now stays unchecked.
            click_wait(form1, form1.button1);
            Assert.Equal(new Dictionary<string, bool> { { old_file, true }, { new_file, false } }, grid_rows(form1));
        }

        //2つのフォルダに同じファイルを1つずつ置く
        static string[] two_folders(out string a, out string b)
        {
            // Each file sits alone in its folder, so a duplicate is only found when both folders
            // are scanned together.
            string[] folders = { temp_folder(), temp_folder() };
            a = file_write(folders[0], "a.txt", "hello");
            b = file_write(folders[1], "b.txt", "hello");
            return folders;
        }

        [Fact]
        public void folder_txt_inspection_finds_duplicates_across_its_folders_and_records_a_folder_once()
        {
            // folder.txt is read from and written to the current directory, so each test gets a
            // fresh one.
            Environment.CurrentDirectory = temp_folder();
            string[] folders = two_folders(out string a, out string b);
            File.WriteAllLines("folder.txt", folders);
            using Form1 form1 = form_open();
            form1.radioButton16.Checked = true;
            click_wait(form1, form1.button1);
            Dictionary<string, bool> rows = grid_rows(form1);
            Assert.Equal(new[] { a, b }.OrderBy(x => x), rows.Keys.OrderBy(x => x));
            Assert.Single(rows.Values, true);

            string folder = temp_folder();
            form1.radioButton9.Checked = true;
            form1.comboBox1.Text = folder;
            form1.checkBox4.Checked = true;
            click_wait(form1, form1.button1);
            // Two runs over the same folder with checkBox4 on must add it to folder.txt once,
            // after the lines already there.
            click_wait(form1, form1.button1);
            Assert.Equal(folders.Concat(new[] { folder }), File.ReadAllLines("folder.txt"));
        }

        [Fact]
        public void text_box_inspection_finds_duplicates_across_its_folders()
        {
            string[] folders = two_folders(out string a, out string b);
            using Form1 form1 = form_open();
            form1.radioButton17.Checked = true;
            // textBox11 takes one folder per line.
            form1.textBox11.Text = string.Join(Environment.NewLine, folders);
            click_wait(form1, form1.button1);
            Assert.Equal(new[] { a, b }.OrderBy(x => x), grid_rows(form1).Keys.OrderBy(x => x));
        }

        [Fact]
        public void dropped_file_and_folder_are_inspected_together()
        {
            string[] folders = two_folders(out string a, out string b);
            using Form1 form1 = form_open();
            // The drop holds a file and a folder, so both kinds of dropped path must be inspected
            // together.
            DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { a, folders[1] }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            // OnDragDrop is protected. Calling it through reflection raises the DragDrop event
            // that Form1_DragDrop handles, and since no button is clicked the wait uses log_wait
            // directly.
            typeof(Form).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form1, new object[] { drop });
            log_wait(form1, "終わりました。");
            Assert.Equal(new[] { a, b }.OrderBy(x => x), grid_rows(form1).Keys.OrderBy(x => x));
        }

        [Fact]
        public void start_with_a_folder_inspects_it_and_ignores_a_path_that_is_not_a_folder()
        {
            string[] folders = two_folders(out string a, out string b);
            string c = file_write(folders[0], "c.txt", "hello");
            using Form1 form1 = form_open();
            // A path that is a file leaves the log empty. The assertions follow each call at once,
            // so the test expects open_start to finish before it returns.
            new main_loop_class(form1).open_start(c);
            Assert.Equal("", form1.textBox2.Text);
            new main_loop_class(form1).open_start(folders[0]);
            // c.txt was added beside a.txt, so the start folder has its own duplicate pair, and
            // b.txt in the other folder stays out.
            Assert.Equal(new[] { a, c }, grid_rows(form1).Keys.OrderBy(x => x));
        }

        [Fact]
        public void batch_inspects_each_folder_of_folder_txt()
        {
            Environment.CurrentDirectory = temp_folder();
            string[] folders = two_folders(out string a, out string b);
            File.WriteAllLines("folder.txt", folders);
            using Form1 form1 = form_open();
            // The batch logs a line for each folder of folder.txt as it starts to read it.
            click_wait(form1, form1.button6);
            Assert.Contains(folders[0] + "を取得します", form1.textBox2.Text);
            Assert.Contains(folders[1] + "を取得します", form1.textBox2.Text);

            //1つ目のフォルダで停止しても終わりまで進む
            form1.textBox2.TextChanged += (sender, e) =>
            {
                // Stop is clicked from the log's TextChanged as soon as the first folder starts,
                // and this handler stays attached for the rest of the test.
                if (form1.textBox2.Text.Contains(folders[0] + "を取得します")) { form1.button2.PerformClick(); }
            };
            click_wait(form1, form1.button6);
            // The second folder must then never be started, while the batch still reaches the end
            // message that click_wait waits for.
            Assert.DoesNotContain(folders[1] + "を取得します", form1.textBox2.Text);
        }

        [Fact]
        public void no_duplicates_is_reported()
        {
            string folder = temp_folder();
            file_write(folder, "a.txt", "hello");
            file_write(folder, "b.txt", "world");
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            click_wait(form1, form1.button1);
            // With no duplicate, the log says so and the grid is left empty.
            Assert.Contains("重複ファイルは無いです。", form1.textBox2.Text);
            Assert.Empty(form1.dataGridView1.Rows);
        }

        [Fact]
        public void without_the_progress_bar_more_files_than_its_maximum_leave_no_exception_in_the_log()
        {
            string folder = temp_folder();
            foreach (string name in new[] { "a", "b", "c" })
            {
                file_write(folder, name + "1.txt", "hello");
                // Three files hold hello and three hold world!, so there are two groups of three
                // and six rows in all.
                file_write(folder, name + "2.txt", "world!");
            }
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            click_wait(form1, form1.button1);
            // The second run is made on the same form with the progress bar turned off, and its
            // log must hold no exception text.
            form1.checkBox3.Checked = false;
            click_wait(form1, form1.button1);
            Assert.DoesNotContain("Exception", form1.textBox2.Text);
            Assert.Equal(6, form1.dataGridView1.Rows.Count);
        }

        [Fact]
        public void each_hash_gives_the_known_digest_of_hello()
        {
            string folder = temp_folder();
            file_write(folder, "a.txt", "hello");
            file_write(folder, "b.txt", "hello");
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            // One form is reused and only the hash radio button changes, so each run must
            // recompute the digests. Cell 3 holds the digest text: lowercase for CRC32, SHA1 and
            // MD5, and uppercase for BLAKE3 and xxHash64, as written here.
            foreach ((RadioButton radio, string digest) in new[] {
                (form1.radioButton18, "3610a686"),
                (form1.radioButton21, "aaf4c61ddcc5e8a2dabede0f3b482cd9aea9434d"),
                (form1.radioButton22, "5d41402abc4b2a76b9719d911017c592"),
                (form1.radioButton23, "EA8F163DB38682925E4491C5E58D4BB3506EF8C14EB78A86E908C5624A67200F"),
                (form1.radioButton24, "26C7827D889F6DA3") })
            {
                radio.Checked = true;
                click_wait(form1, form1.button1);
                Assert.Equal(digest, form1.dataGridView1.Rows[0].Cells[3].Value);
            }
        }

        [Fact]
        public void unreadable_files_of_one_size_are_not_reported_as_duplicates()
        {
            string folder = temp_folder();
            string a = file_write(folder, "a.txt", "hello");
            string b = file_write(folder, "b.txt", "world");
            using FileStream lock_a = new FileStream(a, FileMode.Open, FileAccess.Read, FileShare.None);
            using FileStream lock_b = new FileStream(b, FileMode.Open, FileAccess.Read, FileShare.None);
            // Both files are open with FileShare.None, so reading them fails. The message is taken
            // from a real read so that the test doesn't depend on the system's wording.
            string message = Assert.Throws<IOException>(() => File.ReadAllBytes(a)).Message;
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            foreach (RadioButton radio in new[] { form1.radioButton18, form1.radioButton21, form1.radioButton22, form1.radioButton23, form1.radioButton24 })
            {
                radio.Checked = true;
                click_wait(form1, form1.button1);
                // a and b are both 5 bytes but unreadable, and each hash must log the read error
                // and report no duplicates instead of grouping them.
                Assert.Contains(message, form1.textBox2.Text);
                Assert.Contains("重複ファイルは無いです。", form1.textBox2.Text);
            }
        }

        [Fact]
        public void regex_keeps_or_checks_the_matching_path()
        {
            string folder = temp_folder();
            string a = file_write(folder, "a.txt", "hello");
            string b = file_write(folder, "b.txt", "hello");
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            // The uppercase pattern must match a.txt, so the test expects a case-insensitive
            // match.
            form1.textBox10.Text = "A\\.txt$";
            form1.radioButton14.Checked = true;
            click_wait(form1, form1.button1);
            // radioButton14 keeps the matching path unchecked; radioButton15 below turns this
            // round and checks it.
            Assert.Equal(new Dictionary<string, bool> { { a, false }, { b, true } }, grid_rows(form1));
            form1.radioButton15.Checked = true;
            click_wait(form1, form1.button1);
            Assert.Equal(new Dictionary<string, bool> { { a, true }, { b, false } }, grid_rows(form1));
        }

        [Fact]
        public void path_regex_and_search_pattern_leave_out_other_files()
        {
            string folder = temp_folder();
            string a = file_write(folder, "in1.txt", "hello");
            string b = file_write(folder, "in2.txt", "hello");
            string c = file_write(folder, "out.txt", "hello");
            file_write(folder, "in3.dat", "hello");
            using Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            form1.checkBox61.Checked = true;
            form1.textBox3.Text = "in\\d\\.txt$";
            click_wait(form1, form1.button1);
            // Only in1.txt and in2.txt match the path regex; out.txt and in3.dat are left out.
            Assert.Equal(new[] { a, b }, grid_rows(form1).Keys.OrderBy(x => x));

            form1.checkBox61.Checked = false;
            form1.checkBox9.Checked = true;
            form1.textBox9.Text = "*.txt";
            foreach (RadioButton radio in new[] { form1.radioButton6, form1.radioButton4 })
            {
                radio.Checked = true;
                click_wait(form1, form1.button1);
                // The *.txt pattern lets out.txt in and keeps in3.dat out, and this is checked
                // with both GetFiles and EnumerateFiles.
                Assert.Equal(new[] { a, b, c }, grid_rows(form1).Keys.OrderBy(x => x));
            }

            //不正な正規表現は知らせて終わる
            form1.checkBox61.Checked = true;
            form1.textBox3.Text = "(";
            click_wait(form1, form1.button1);
            // The expected text comes from the Regex constructor itself, so it follows the
            // runtime's language.
            Assert.Contains(Assert.Throws<ArgumentException>(() => new System.Text.RegularExpressions.Regex("(")).Message, form1.textBox2.Text);
        }
    }
}
