/*
 * Checks what the delete, move and copy buttons do to the rows an inspection has checked. Each
 * test builds two identical files through inspected, which runs button1 and asserts the grid
 * before returning. It then clicks button3, button4 or button5 and looks at the file system and at
 * the textBox2 log. Settings such as checkBox10 (permanent delete), checkBox7, checkBox11 and
 * checkBox6 stay on the same form between clicks, so a later click in one using block sees the
 * earlier settings. XDG_DATA_HOME and the current directory are process-wide, and form_helper
 * turns off parallel runs so tests don't share them.
 */
using System.Text;
using Xunit;
using static file_touroku.Tests.form_helper;

namespace file_touroku.Tests
{
    /// <summary>
    /// チェックした行の削除・移動・コピー
    /// </summary>
    public class action_tests
    {
        //重複する2つのファイルを検査する。古いkeepはチェック無し、新しいdupにチェックが入る
        static Form1 inspected(string name, int days_ago, out string keep, out string dup)
        {
            string folder = temp_folder();
            keep = file_write(folder, "keep.txt", "hello");
            dup = file_write(folder, name, "hello");
            // keep is one hour older than dup, so under the default ascending date order
            // (radioButton12) keep stays unchecked. days_ago shifts both back; a value of 3, for
            // example, makes dup three days old for the checkBox7 test.
            File.SetLastWriteTime(keep, DateTime.Now.AddDays(-days_ago).AddHours(-1));
            File.SetLastWriteTime(dup, DateTime.Now.AddDays(-days_ago));
            Form1 form1 = form_open();
            form1.comboBox1.Text = folder;
            click_wait(form1, form1.button1);
            // Asserting the grid here means a later failure points at the action, not at the
            // inspection.
            Assert.Equal(new Dictionary<string, bool> { { keep, false }, { dup, true } }, grid_rows(form1));
            return form1;
        }

        [Fact]
        public void delete_removes_the_checked_file_or_sends_it_to_the_trash()
        {
            using (Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup))
            {
                form1.checkBox10.Checked = true;
                click_wait(form1, form1.button3);
                Assert.False(File.Exists(dup));
                Assert.True(File.Exists(keep));
            }

            string data_home = temp_folder();
            // With checkBox10 off the file goes to the trash. Pointing XDG_DATA_HOME at a fresh
            // folder lets the test expect the freedesktop layout, data_home/Trash/files/dup.txt,
            // with the content intact.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data_home);
            using (Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup))
            {
                click_wait(form1, form1.button3);
                Assert.False(File.Exists(dup));
                Assert.True(File.Exists(keep));
                Assert.Equal("hello", File.ReadAllText(Path.Combine(data_home, "Trash", "files", "dup.txt")));
            }
        }

        [Fact]
        public void move_puts_the_checked_file_into_the_folder()
        {
            string dest = temp_folder();
            using Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup);
            form1.textBox5.Text = dest;
            click_wait(form1, form1.button4);
            Assert.False(File.Exists(dup));
            Assert.True(File.Exists(keep));
            // Exactly one file must land in dest, under its own name.
            Assert.Equal(new[] { Path.Combine(dest, "dup.txt") }, Directory.GetFiles(dest));
        }

        [Fact]
        public void copy_puts_the_checked_file_into_the_folder()
        {
            string dest = temp_folder();
            using Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup);
            form1.textBox5.Text = dest;
            click_wait(form1, form1.button5);
            // Copy leaves the checked source in place.
            Assert.True(File.Exists(dup));
            Assert.Equal(new[] { Path.Combine(dest, "dup.txt") }, Directory.GetFiles(dest));
        }

        [Fact]
        public void protected_or_old_files_stay_and_deleted_paths_are_logged_in_shift_jis()
        {
            using (Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup))
            {
                form1.checkBox10.Checked = true;
                form1.checkBox11.Checked = true;
                // The pattern is uppercase yet must protect dup.txt, so the test expects a
                // case-insensitive match.
                form1.textBox8.Text = "DUP\\.txt$";
                click_wait(form1, form1.button3);
                Assert.True(File.Exists(dup));
                Assert.Contains(dup + ":プロテクトで守られたフォルダ内のファイルなので削除しません。", form1.textBox2.Text);

                //保護の正規表現が不正なら削除しない
                form1.textBox8.Text = "(";
                // An invalid protection pattern ("(") must not fall back to deleting.
                click_wait(form1, form1.button3);
                Assert.True(File.Exists(dup));
            }

            using (Form1 form1 = inspected("dup.txt", 3, out string keep, out string dup))
            {
                form1.checkBox10.Checked = true;
                // Here dup was last written three days ago, past the one-day limit of checkBox7.
                form1.checkBox7.Checked = true;
                click_wait(form1, form1.button3);
                Assert.True(File.Exists(dup));
                Assert.Contains(dup + ":1日以上前の古いファイルなので削除しません。", form1.textBox2.Text);

                //13時間前は1日以上前ではない
                File.SetLastWriteTime(dup, DateTime.Now.AddHours(-13));
                // A 13-hour-old file must be deleted even when that time falls on the previous
                // calendar day, so the test treats the limit as elapsed time, not as a date.
                click_wait(form1, form1.button3);
                Assert.False(File.Exists(dup));
            }

            // delete_log.txt is read from the current directory, so a fresh directory means the
            // log holds only this run's line.
            Environment.CurrentDirectory = temp_folder();
            // A Japanese file name makes the Shift JIS read at the end meaningful; an ASCII name
            // would read the same in most encodings.
            using (Form1 form1 = inspected("重複.txt", 0, out string keep, out string dup))
            {
                form1.checkBox10.Checked = true;
                form1.checkBox6.Checked = true;
                click_wait(form1, form1.button3);
                Assert.False(File.Exists(dup));
                Assert.Equal(new[] { dup }, File.ReadAllLines("delete_log.txt", Encoding.GetEncoding("shift_jis")));
            }
        }

        [Fact]
        public void move_to_an_empty_or_missing_folder_is_reported_and_nothing_moves()
        {
            using Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup);
            // An empty textBox5 is reported with its own message, so the wait looks for that
            // message instead of the end message.
            click_wait(form1, form1.button4, "フォルダが空です。");
            form1.textBox5.Text = keep + "_none";
            // The missing folder's path comes directly before the message.
            click_wait(form1, form1.button4, keep + "_noneフォルダが存在しません。");
            Assert.True(File.Exists(dup));
        }

        [Fact]
        public void after_stop_a_delete_that_does_not_set_the_flag_again_touches_nothing()
        {
            using Form1 form1 = inspected("dup.txt", 0, out string keep, out string dup);
            form1.checkBox10.Checked = true;
            // Stop is clicked and then del_func is called directly, skipping button3's handler.
            // The test expects the stop to still hold for del_func, so no file is touched and no
            // deletion line is logged.
            form1.button2.PerformClick();
            new del_class(form1).del_func();
            Assert.True(File.Exists(dup));
            Assert.DoesNotContain("を削除します。", form1.textBox2.Text);
        }
    }
}
