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
    }
}
