/*
 * Covers the jobs beside the normal inspection: the hash benchmark, reading paths from cmd output,
 * and the NTFS drive mode with its MFT analysis. Several tests call the form's helper classes
 * directly instead of clicking, including private MftDuplicateFinder methods through reflection,
 * then assert the log and the grid straight away.
 */
using System.IO.Filesystem.Ntfs;
using System.Reflection;
using Xunit;
using static file_touroku.Tests.form_helper;

namespace file_touroku.Tests
{
    public class other_job_tests
    {
        [Fact]
        public void benchmark_times_each_hash_then_ends()
        {
            string file = file_write(temp_folder(), "a.txt", "hello");
            using Form1 form1 = form_open();
            // benchi_file is set by hand and benchimark_main is run directly. The first log line
            // is skipped, the next five must start with the hash names in this order, and the
            // seventh is the end message.
            form1.benchi_file = file;
            new main_loop_class(form1).benchimark_main();
            string[] lines = form1.textBox2.Lines;
            Assert.Equal(new[] { "CRC32", "xxHash64", "BLAKE3", "MD5", "SHA1" }, lines.Skip(1).Take(5).Select(x => x.Split(':')[0].Trim()));
            Assert.Equal("終わりました。", lines[6]);
        }

        [Fact]
        public void cmd_listing_output_gives_its_paths()
        {
            using Form1 form1 = form_open();
            // Lines end in CRLF and one is empty. Since . matches \r but not \n, a captured path
            // may carry a trailing \r, hence the Trim; the empty line must give no entry.
            string output = "C:\\a\\b.txt\r\nC:\\a\\c d.jpg\r\n\r\nD:\\x.txt\r\n";
            List<string> list = new reg_chu_Array_class(form1).reg_chu_kan_Array(output, "([a-zA-Z]:\\\\.*)", new List<string>());
            Assert.Equal(new[] { "C:\\a\\b.txt", "C:\\a\\c d.jpg", "D:\\x.txt" }, list.Select(x => x.Trim()));
        }

        [Fact]
        public void ntfs_drive_rejects_a_bad_drive_name()
        {
            using Form1 form1 = form_open();
            form1.radioButton7.Checked = true;
            form1.TextBox17.Text = "CD";
            // A two-letter drive name is rejected with its own message.
            click_wait(form1, form1.button1, "CD 入力されたドライブ名が不正です。");
            //読めないドライブは解析しない
            form1.TextBox17.Text = "C";
            click_wait(form1, form1.button1);
            Assert.DoesNotContain("ドライブ内のファイル総数", form1.textBox2.Text);
        }

        [Fact]
        public void ntfs_analysis_finds_duplicates_by_size_and_by_size_aggregate()
        {
            string folder = temp_folder();
            // 10 * 1024 * 1024 = 10,485,760 bytes. a and b are identical at that size, while f and
            // g are one byte longer and differ only in that byte.
            byte[] big = new byte[10 * 1024 * 1024];
            File.WriteAllBytes(Path.Combine(folder, "a.bin"), big);
            File.WriteAllBytes(Path.Combine(folder, "b.bin"), big);
            //同じサイズで中身の違う2つ: サイズ2種類、ハッシュ3種類
            File.WriteAllBytes(Path.Combine(folder, "f.bin"), big.Concat(new byte[] { 1 }).ToArray());
            File.WriteAllBytes(Path.Combine(folder, "g.bin"), big.Concat(new byte[] { 2 }).ToArray());
            file_write(folder, "c.txt", "hello");
            string d = file_write(folder, "d.txt", "hello");
            file_write(folder, "e.txt", "world");
            //2GBから4GBのファイル (中身の無いスパースファイル)
            foreach ((string name, long length) in new[] { ("h.bin", 3L << 30), ("i.bin", (3L << 30) + 1) })
            {
                using FileStream fs = File.Create(Path.Combine(folder, name));
                // 3L << 30 is 3,221,225,472 bytes, above int.MaxValue (2,147,483,647). SetLength
                // sets the size without writing data, and the second file is one byte longer.
                fs.SetLength(length);
            }
            DriveInfo drive = new DriveInfo("/");
            List<INode> nodes = new NtfsReader(drive, RetrieveMode.StandardInformations | RetrieveMode.FileName | RetrieveMode.Streams).GetNodes(folder);
            using Form1 form1 = form_open();
            MftDuplicateFinder finder = new MftDuplicateFinder(form1);
            foreach ((string method, int count) in new[] { ("AnalyzeSimilarity", 4), ("AnalyzeSimilarity_def", 2) })
            {
                // Clearing DataSource keeps the previous method's rows out of this count.
                form1.dataGridView1.DataSource = null;
                typeof(MftDuplicateFinder).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(finder, new object[] { nodes, drive });
                Dictionary<string, bool> rows = grid_rows(form1);
                Assert.Equal(count, rows.Count);
                // One file of each pair is checked, so half the rows are checked. Both methods
                // must show b.bin, but only AnalyzeSimilarity must show d.
                Assert.Equal(count / 2, rows.Values.Count(x => x));
                Assert.Contains(Path.Combine(folder, "b.bin"), rows.Keys);
                Assert.Equal(count == 4, rows.ContainsKey(d));
            }
            Assert.Contains("サイズ重複数:5", form1.textBox2.Text);

            //不正なフィルターは知らせて終わる
            form1.checkBox61.Checked = true;
            form1.textBox3.Text = "(";
            foreach (string method in new[] { "AnalyzeSimilarity", "AnalyzeSimilarity_def" })
            {
                form1.textBox2.Clear();
                // Both methods must report an invalid path filter in the log.
                typeof(MftDuplicateFinder).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(finder, new object[] { nodes, drive });
                Assert.Contains(Assert.Throws<ArgumentException>(() => new System.Text.RegularExpressions.Regex("(")).Message, form1.textBox2.Text);
            }
        }
    }
}
