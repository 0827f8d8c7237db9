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
            Assert.Single(rows.Values, true);
        }

        [Fact]
        public void date_order_keeps_the_older_or_the_newer_copy_by_last_write()
        {
            string folder = temp_folder();
            string old_file = file_write(folder, "b_old.txt", "hello");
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
                Assert.Equal(row.Cells[2].Value.Equals(old_file) ? old_date : new_date, row.Cells[4].Value);
            }

            //降順: 新しいものを残す
            form1.radioButton11.Checked = true;
            click_wait(form1, form1.button1);
            Assert.Equal(new Dictionary<string, bool> { { old_file, true }, { new_file, false } }, grid_rows(form1));
        }
    }
}
