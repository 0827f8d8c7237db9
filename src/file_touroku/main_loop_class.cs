/*
 * Finds duplicate files for the form that owns it. It collects file paths from dropped items, a
 * single folder, the folder list in folder.txt or a text box. It keeps only files whose byte
 * length matches another file's, hashes just those, and hands files that share a hash to the form
 * as a checkable table. The scanning entry points share one sequence: set the form's stop_flag to
 * true and end_flag to false, optionally start an animation, build a path list through folder_get,
 * pass it to table_insert, then report elapsed time, post a finish message and set end_flag to
 * true. Options are read straight from the form's controls, while messages, progress and results
 * go back through Control.Invoke.
 */
using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using static System.Windows.Forms.DataFormats;
using Blake3;

using System.IO.Hashing;

namespace file_touroku
{
    /// <summary>
    /// Keeps no state of its own besides the form reference. Options, input lists, stop_flag and
    /// end_flag all live on Form1, and the scanning entry points set the two flags when they start.
    /// </summary>
    public class main_loop_class
    {
        /// <summary>
        /// The form whose controls are read for every option and whose methods receive messages,
        /// progress and results; set once by the constructor.
        /// </summary>
        private Form1 _Form1;
        public main_loop_class(Form1 form1)
        {
            this._Form1 = form1;
        }

        /// <summary>
        /// Streams the file through the Blake3 hasher in 1 MiB chunks, so memory use does not grow
        /// with file size; used both by hash_get and by the benchmark. Opening or reading errors
        /// are not caught here and reach the caller.
        /// </summary>
        static byte[] ComputeBlake3(string filePath)
        {
            using var fs = File.OpenRead(filePath);

            var hasher = Blake3.Hasher.New();

            byte[] buffer = new byte[1024 * 1024];
            int read;

            while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Only the bytes actually read are fed in, because the last chunk is usually
                // shorter than the buffer: a 2.5 MiB file is hashed as 1 MiB, 1 MiB, then 0.5 MiB.
                hasher.Update(buffer.AsSpan(0, read));
            }

            Blake3.Hash hash = hasher.Finalize();

            // The finished hash is 32 bytes, which hash_get turns into a 64-character hex string.
            return hash.AsSpan().ToArray();
        }
        /// <summary>
        /// Same chunked loop as ComputeBlake3 but with the 64-bit xxHash from System.IO.Hashing;
        /// exceptions likewise pass to the caller.
        /// </summary>
        static byte[] ComputeXxHash64(string filePath)
        {
            using var fs = File.OpenRead(filePath);

            var hasher = new XxHash64();


            byte[] buffer = new byte[1024 * 1024];
            int read;

            while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
            {
                hasher.Append(buffer.AsSpan(0, read));
            }

           
            // GetCurrentHash returns the 8-byte digest, which becomes 16 hex characters in
            // hash_get.
            return hasher.GetCurrentHash();
        }
        /// <summary>
        /// ハッシュを求める関数
        /// </summary>
        private string hash_get(string path)
        {
            // The result is the file's digest as a hex string for the algorithm picked by the
            // radio buttons, or an empty string when no algorithm button is checked or the chosen
            // branch fails; table_insert treats the empty string as unreadable and leaves that
            // file out. The branches are independent ifs tested in the order CRC32, SHA1, BLAKE3,
            // xxHash64, MD5, so if several were checked the last one that succeeds sets the
            // result.
            string ret = "";

            // This branch reads the whole file into memory at once and hands it to the CRC32
            // class, while the other branches stream the file.
            if (_Form1.radioButton18.Checked)
            {
                try
                {
                    byte[] data = File.ReadAllBytes(path);
                    CRC32 crc32 = new CRC32();

                    uint crc_32 = crc32.Calc(data);
                    // The uint widens to long for Convert.ToString, giving lowercase hex without
                    // leading zeros: a checksum of 0x00AB12CD becomes "ab12cd".
                    ret = Convert.ToString(crc_32, 16);
                }
                catch (Exception e)
                {
                    // The error is shown on the form and the method carries on, leaving the result
                    // empty for this branch.
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            // SHA-1 through SHA1CryptoServiceProvider over a file stream; the finally block clears
            // the provider and closes the stream whether or not hashing succeeded, and any error
            // during that cleanup is ignored.
            if (_Form1.radioButton21.Checked)
            {

                //ハッシュ値を計算する
                byte[] hs = null;
                SHA1CryptoServiceProvider sha1csp = null;
                FileStream fs = null;
                try
                {
                    fs = new System.IO.FileStream(path,
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read);
                    sha1csp =
                        new SHA1CryptoServiceProvider();
                    // ComputeHash reads the stream to its end and returns the 20-byte digest; if
                    // opening the file failed, hs stays null.
                    hs = sha1csp.ComputeHash(fs);
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
                finally
                {
                    //後始末をします
                    try
                    {
                        if (sha1csp != null)
                        {
                            sha1csp.Clear();
                        }
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                    catch (System.Exception e)
                    {

                    }
                }

                //文字列に変換
                try
                {
                    System.Text.StringBuilder sb =
                        new System.Text.StringBuilder();
                    // Each byte becomes two lowercase hex digits, so the 20-byte digest gives 40
                    // characters; when hs is null the loop throws, the empty catch swallows it and
                    // ret keeps its earlier value.
                    foreach (byte b in hs)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                    ret = sb.ToString();
                }
                catch (System.Exception e)
                {

                }
            }
            // BitConverter.ToString yields uppercase pairs joined by dashes, such as "AB-01-FF",
            // and removing the dashes leaves "AB01FF". This branch and the xxHash64 branch
            // therefore give uppercase strings, while the SHA-1 and MD5 branches give lowercase.
            if (_Form1.radioButton23.Checked)
            {
                try
                {
                    ret = BitConverter.ToString(ComputeBlake3(path)).Replace("-", "");
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            if (_Form1.radioButton24.Checked)
            {
                try
                {
                    // Same formatting as the BLAKE3 branch, applied to the 8-byte xxHash64 digest.
                    ret = BitConverter.ToString(ComputeXxHash64(path)).Replace("-", "");
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            // MD5 through MD5CryptoServiceProvider, built like the SHA-1 branch but opening the
            // stream with an explicit FileShare.Read and reporting cleanup errors on the form
            // instead of ignoring them.
            if (_Form1.radioButton22.Checked)
            {
                //ハッシュ値を計算する
                byte[] hs = null;
                FileStream fs = null;
                MD5CryptoServiceProvider md5csp =
                    null;
                try
                {
                    fs = new System.IO.FileStream(path,
                     System.IO.FileMode.Open,
                     System.IO.FileAccess.Read,
                     System.IO.FileShare.Read);
                    md5csp =
                        new MD5CryptoServiceProvider();
                    hs = md5csp.ComputeHash(fs);
                }
                 catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
                finally
                {
                    
                    //後始末をします
                    try
                    {
                        if (md5csp != null)
                        {
                            md5csp.Clear();
                        }
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                    catch (System.Exception e)
                    {
                        this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                    }
                }
                //文字列に変換
                System.Text.StringBuilder sb = null;
                try
                {
                    sb = new System.Text.StringBuilder();
                    // Produces 32 lowercase hex characters from the 16-byte digest.
                    foreach (byte b in hs)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                    ret = sb.ToString();
                }
                catch (System.Exception e)
                {
                  
                }
            }

            return ret;
        }

        
        /// <summary>
        /// Runs the action once untimed as a warm-up, then runs it again under a Stopwatch and
        /// reports only the second run. The action's return value is discarded and its exceptions
        /// are not caught.
        /// </summary>
        static string Benchmark(string name, Action action)
        {
            // ウォームアップ

            action();

            var sw = Stopwatch.StartNew();

            action();

            sw.Stop();

            // The name is left-aligned in ten columns, so CRC32 taking 120 ms prints "CRC32     :
            // 120 ms".
            return $"{name,-10}: {sw.ElapsedMilliseconds} ms";

        }
       
        /// <summary>
        /// Uses the Crc32 type from System.IO.Hashing with the same 1 MiB chunk loop. This is a
        /// different implementation from the CRC32 class that hash_get uses, so the benchmark's
        /// CRC32 timing does not measure the scan's own CRC32 path.
        /// </summary>
        static byte[] ComputeCRC32(string filePath)
        {
            using var fs = File.OpenRead(filePath);
            var hasher = new Crc32();
            byte[] buffer = new byte[1024 * 1024];
            int read;
            while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
            {
                hasher.Append(buffer.AsSpan(0, read));

            }
            return hasher.GetCurrentHash();
        }
        /// <summary>
        /// Stream-based MD5 helper for the benchmark; unlike hash_get it disposes the stream and
        /// the algorithm through using declarations.
        /// </summary>
        static byte[] ComputeMD5(string filePath)
        {
            using var fs = File.OpenRead(filePath);
            using var md5 = MD5.Create();
            return md5.ComputeHash(fs);
        }
        /// <summary>
        /// SHA-1 counterpart of ComputeMD5, with the same using-based disposal.
        /// </summary>
        static byte[] ComputeSHA1(string filePath)
        {
            using var fs = File.OpenRead(filePath);
            using var sha1 = SHA1.Create();
            return sha1.ComputeHash(fs);
        }
        /// <summary>
        /// Benchmarks CRC32, xxHash64, BLAKE3, MD5 and SHA-1 in that order on the form's
        /// benchi_file and posts one timing line after each. No try surrounds the Benchmark calls,
        /// so a missing or unreadable file throws out of this method right after the first message.
        /// Unlike the scanning entry points, it leaves stop_flag and end_flag alone.
        /// </summary>
        public void benchimark_main()
        {
        

            string filePath = "";
            try
            {
                // If reading benchi_file fails, filePath stays empty and the first Benchmark call
                // throws when it opens the file.
                filePath = this._Form1.benchi_file;

            }catch(System.Exception e)
            {

            }
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "測定ファイル："+ filePath, 2 });
            string mse = Benchmark("CRC32", () => ComputeCRC32(filePath));
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { mse, 2 });
            mse = Benchmark("xxHash64", () => ComputeXxHash64(filePath));
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { mse, 2 });
            mse = Benchmark("BLAKE3", () => ComputeBlake3(filePath));
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { mse, 2 });
            mse = Benchmark("MD5", () => ComputeMD5(filePath));
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { mse, 2 });
            mse = Benchmark("SHA1", () => ComputeSHA1(filePath));
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { mse, 2 });
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
        }


            /// <summary>
            /// ドラッグドロップされたファイル・フォルダのテーブル
            /// </summary>
            public void d_d_start()
        {
            // The file list comes from the paths the form holds in strFileName. Existing files are
            // taken as they are, existing folders are expanded through folder_get, and paths
            // already in the list are skipped. Entries that are neither a file nor a folder are
            // ignored.
            List<string> Files_Arraylists = new List<string>();

            // stop_flag true means keep going; loops here and in table_insert end when it becomes
            // false. end_flag stays false until the very end of this method.
            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();

            foreach (string in_st in _Form1.strFileName)
            {
                if (_Form1.stop_flag == false)
                {
                    break;
                }
                // ファイルの場合は
                if (File.Exists(in_st))
                {
                    // List.Contains is a linear scan, so deduplicating n paths this way costs time
                    // proportional to n squared. Deduplication matters because table_insert adds
                    // each path to a Dictionary, which throws on a repeated key.
                    if (!Files_Arraylists.Contains(in_st))
                    {
                        Files_Arraylists.Add(in_st);
                    }
                }
                // フォルダの場合
                if (Directory.Exists(in_st))
                {
                    // Dropped files bypass folder_get's name filter, but table_insert applies the
                    // same checkBox61 filter again, so they are still filtered.
                    foreach (string for_add in folder_get(in_st))
                    {
                        if (!Files_Arraylists.Contains(for_add))
                        {
                            Files_Arraylists.Add(for_add);
                        }
                    }
                }
                
                // Checked again after a folder is expanded, because a large folder can take long
                // and a stop may have been requested meanwhile.
                if (_Form1.stop_flag == false)
                {
                    break;
                }
            }

            // Called even after a stop, with the partial list. When that list is not empty,
            // table_insert returns at its first stop check without showing results, and this
            // method still reports time and sets end_flag.
            table_insert(Files_Arraylists);



            try
            {

                sw.Stop();
                //経過時間を写す
                System.TimeSpan ts = sw.Elapsed;

                string hyouji = "";
                // Hours and minutes appear only when non-zero, and the else binds to the seconds
                // test, so milliseconds show only when the whole-second part is zero. For 1 h 0
                // min 5.3 s this gives "1時間5秒", for 2 min 0.25 s "2分250ミリ秒", and for 3.7 s just
                // "3秒". TimeSpan.Hours runs 0 to 23, so whole days are not shown.
                if (ts.Hours != 0)
                {
                    hyouji = hyouji + ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes != 0)
                {
                    hyouji = hyouji + ts.Minutes.ToString() + "分";
                }
                if (ts.Seconds != 0)
                {
                    hyouji = hyouji + ts.Seconds.ToString() + "秒";
                }


                else
                {
                    hyouji = hyouji + ts.Milliseconds.ToString() + "ミリ秒";
                }
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hyouji, 2 });

              
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }

            // Ends the animation started at the beginning, again only when checkBox5 is on.
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }


    
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
            // Set last, after the finish message has been posted through the waiting Invoke, so
            // anything polling end_flag sees true only once the run is fully over.
            _Form1.end_flag = true;
        }
        /// <summary>
        /// ファイルパスにフォルダのパスを書き込む
        /// </summary>
        private void write_text_sub(string path)
        {

            // Appends the path as one UTF-8 line to folder.txt, resolved against the current
            // working directory, unless a line with exactly the same text is already there. The
            // comparison is ordinal and case-sensitive, so "C:\Data" and "c:\data" would both be
            // kept. batch_start and bt_fukusu_txt read this same file.
            string foilder = "folder.txt";
            //読み込んだ行の配列
            string[] lines = null;
            if (File.Exists(foilder))
            {
                //ファイルが有るなら

                //読み込む
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.UTF8;
                    // When the file exists but cannot be read, lines stays null and the path is
                    // appended without a duplicate check.
                    lines = File.ReadAllLines(foilder, enc);

                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            //同じデータが有ったときのフラグ
            Boolean check_buck = false;
            //nullでなく０でなければ
            if (lines != null)
            {

                try
                {
                    if (lines.Length != 0)
                    {
                        // The loop does not stop at the first match; it only needs to know whether
                        // any line equals the path.
                        foreach (string read_line in lines)
                        {
                            //同じデータが有ったなら
                            if (path.Equals(read_line))
                            {
                                check_buck = true;
                            }
                        }
                    }
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }

            }


            //データが無いなら新しく書き込む
            if (!check_buck)
            {
                StreamWriter writer = null;
                try
                {
                    // The second argument true opens the file for appending and creates it when it
                    // does not exist.
                    writer = new StreamWriter(foilder, true, System.Text.Encoding.UTF8);
                    writer.WriteLine(path);
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
                finally
                {

                    if (writer != null)
                    {
                        try
                        {
                            //閉じるにゃ
                            writer.Close();
                        }
                        catch (System.Exception e)
                        {
                            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                        }
                    }
                }
            }

        }

        /// <summary>
        /// フォルダドロップされたフォルダ取得開始
        /// </summary>
        public void open_start(string folder)
        {


            //nullまたは空文字ならスキップ
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            if (!Directory.Exists(folder))
            {
                return;
            }

            // Returns before touching stop_flag or end_flag when the folder string is empty or
            // names no existing directory, so end_flag then keeps whatever value it had. Unlike
            // the other entry points, the elapsed-time block here has no try.
            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();

            List<string> Files_Arraylists = new List<string>();
            // folder_get returns a new list, so the empty list created above is simply replaced.
            Files_Arraylists = folder_get(folder);
            table_insert(Files_Arraylists);



            sw.Stop();
            //経過時間を写す
            System.TimeSpan ts = sw.Elapsed;

            string hyouji = "";
            if (ts.Hours != 0)
            {
                hyouji = hyouji + ts.Hours.ToString() + "時間";
            }
            if (ts.Minutes != 0)
            {
                hyouji = hyouji + ts.Minutes.ToString() + "分";
            }
            if (ts.Seconds != 0)
            {
                hyouji = hyouji + ts.Seconds.ToString() + "秒";
            }


            else
            {
                hyouji = hyouji + ts.Milliseconds.ToString() + "ミリ秒";
            }
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hyouji, 2 });

          
           
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }


           
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
            _Form1.end_flag = true;
        }

        /// <summary>
        /// Delegate types for Control.Invoke, which runs the call on the thread that owns the form
        /// and waits for it to finish. del_mes carries a text and a numeric selector, progDelegate
        /// two integers, each passed unchanged to the form's method.
        /// </summary>
        delegate void del_dataGridView(System.Data.DataTable dataTable);
        delegate void del_exit();
        delegate void del_gif_anime();
        delegate void del_mes(string mes_del, int select);
        delegate void progDelegate(int del1, int del2);
        /// <summary>
        ///データベースの構築
        /// </summary>
        private void table_insert(List<string> files_Arraylists)
        {
            // Finds duplicates among the given files in three passes and shows them. Pass one
            // records each file's length and the distinct lengths. Pass two hashes only files
            // whose length occurs more than once and fills mainDataTable. Pass three keeps hashes
            // found more than once and copies those rows into fukusugDataTable with a check value.
            // Any stop or invalid filter pattern returns early, and the form then gets no table.
            // The list must hold no repeated path, since each path becomes a Dictionary key.
            try
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "ファイル数：" + files_Arraylists.Count.ToString(), 2 });
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }


            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "サイズが重複してるファイルの検出をします。" , 2 });

            //１ファイル毎リストにする
            List<string> for_string = new List<string>();

            //テーブルの作成
            DataTable mainDataTable = new DataTable("table1");
            // fukusugDataTable is the table handed to the form's grid, one row per file in a
            // duplicate group with a Boolean check column set in pass three; mainDataTable stays
            // internal and holds every hashed file.
            DataTable fukusugDataTable = new DataTable("table2");

            mainDataTable.Columns.Add("path", typeof(string));
            mainDataTable.Columns.Add("hash", typeof(string));
            mainDataTable.Columns.Add("date", typeof(DateTime));
            mainDataTable.Columns.Add("size", typeof(long));
            mainDataTable.Columns.Add("GetDetails_size", typeof(string));
            fukusugDataTable.Columns.Add("check", typeof(Boolean));
            fukusugDataTable.Columns.Add("name", typeof(string));
            fukusugDataTable.Columns.Add("path", typeof(string));
            fukusugDataTable.Columns.Add("hash", typeof(string));
            fukusugDataTable.Columns.Add("date", typeof(DateTime));

            fukusugDataTable.Columns.Add("GetDetails_size", typeof(string));

            // hash_array collects each distinct hash in first-seen order and size_array each
            // distinct length; both are Lists, so every Contains is a linear scan.
            List<string> hash_array = new List<string>();
            List<int> size_array = new List<int>();

            // With checkBox3 on, the progress display is reset and sized to the number of files
            // before pass one.
            if (_Form1.checkBox3.Checked)
            {
                try
                {
                    this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { 0, 1 });
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { files_Arraylists.Count.ToString(), 5 });

                    this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { files_Arraylists.Count, 2 });
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            // Counts files handled in pass one and drives the progress updates.
            int file_count = 0;
           
            //バイトだけ記録する辞書
            Dictionary<string, int> get_size_count = new Dictionary<string, int>();


           
            //一回目の処理
            int size = 0;
            // Pass one: for a.txt of 100 bytes, b.txt of 100 bytes and c.txt of 200 bytes,
            // get_size_count ends as {a:100, b:100, c:200} and size_array as [100, 200].
            foreach (string path in files_Arraylists)
            {
                //正規表現の処理１
                if (_Form1.checkBox61.Checked)
                {
                    // The textBox3 pattern is matched case-insensitively against the full path,
                    // not just the file name. Non-matching files are skipped before they reach the
                    // dictionary, so they can never be reported as duplicates.
                    string input = this._Form1.textBox3.Text;   // チェック対象
                    try
                    {
                        bool isMatch = Regex.IsMatch(path, input, RegexOptions.IgnoreCase);
                        if (!isMatch)
                        {
                            continue;
                        }
                    }
                    catch (System.Exception e)
                    {
                        //正規表現が不正なら検査しない
                        this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                        // An invalid pattern ends the whole method here, before any hashing, and
                        // the form gets no result table.
                        return;
                    }
                }



                // Tested after the filter, so a stop request ends the method at the next file that
                // passes the filter.
                if (_Form1.stop_flag == false)
                {
                    return;
                }

                try
                {
                    FileInfo fileinfo = new FileInfo(path);
                    // The long length is cast to int. Unless checked arithmetic is enabled,
                    // lengths above int.MaxValue keep only their low 32 bits, so such files may
                    // share a group with files of other lengths; the hashing in pass two still
                    // tells them apart. If FileInfo throws, size keeps the previous file's value
                    // (0 for the first), and the file is still added with it.
                    size = (int)fileinfo.Length;
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });

                }
                //辞書に格納
                get_size_count.Add(path, size);
                //int型配列に格納
                if (size_array.Contains(size) == false)
                {
                    size_array.Add(size);
                }


                // file_count and the progress calls run for every file that passes the filter,
                // whether or not checkBox3 is on.
                file_count++;

                //プログレスバーの状況表示
                try
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { file_count.ToString(), 6 });
                    if (file_count <= files_Arraylists.Count)
                    {
                        this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { file_count, 3 });
                    }

                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });

                }
            }

            // Before pass two the progress display is resized to the number of distinct lengths,
            // because pass two advances once per length rather than once per file.
            if (_Form1.checkBox3.Checked)
            {
                try
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { size_array.Count.ToString(), 5 });
                    this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { 0, 1 });
                    this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { size_array.Count, 2 });

                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }
            //ここまで一回目の処理



            //二回目の処理

            int hash_hash_count = 0;
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "ハッシュの検出をします。。" , 2 });
            // Pass two walks the distinct lengths. In the example above, length 100 has two files
            // and both are hashed, while length 200 has one file and is never hashed; this is what
            // keeps the scan from reading every file.
            foreach (int get_size in size_array)
            {
                if (_Form1.stop_flag == false)
                {
                    return;
                }


                hash_hash_count++;

                //プログレスバーの状況表示

                if (_Form1.checkBox3.Checked)
                {


                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hash_hash_count.ToString(), 6 });
                    if (hash_hash_count <= size_array.Count)
                    {
                        this._Form1.Invoke(new progDelegate(_Form1.prog), new object[] { hash_hash_count, 3 });

                    }


                }




                //辞書から同一バイト数のキーを抜き出す
                IEnumerable<KeyValuePair<string, int>> dict = null;
                //　2つ以上同一バイト数のキーを抜き出す
                int hantei_int = 0;
                try
                {
                    //同一バイト数のキーを抜き出す
                    dict = from x in get_size_count where x.Value == get_size select x;
                    // dict is a deferred LINQ query over the dictionary. It is evaluated once by
                    // Count here and again by the foreach below, each time scanning the whole
                    // dictionary, so the work grows with files times distinct lengths.
                    hantei_int = (from x in get_size_count where x.Value == get_size select x).Count();
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }


                // Groups with a single file are skipped, since a file with a unique length cannot
                // have a duplicate.
                if (hantei_int > 1)
                {
                    if (hantei_int > 1)
                    {

                        //二回目のループ
                        foreach (KeyValuePair<string, int> for_kvp in dict)
                        {
                            //あったパス
                            string path_st = for_kvp.Key;
                            //あったバイト数
                            int size_int = for_kvp.Value;
                            // Each file in the group is hashed in full by hash_get. An empty
                            // result, from a read error or from no algorithm being chosen, drops
                            // that file from the comparison.
                            string hash_st = hash_get(path_st);
                            //読めなかったファイルは重複として扱わない
                            if (hash_st.Equals("")) { continue; }
                            //二度目のハッシュ
                            if (!hash_array.Contains(hash_st))
                            {
                                // A hash is recorded even if it later proves unique; pass three
                                // discards such hashes by counting matching rows.
                                hash_array.Add(hash_st);
                            }


                                      // テーブルの新しい行を作成
                            DataRow kekka_data_row = mainDataTable.NewRow();
                            // Defaults to the current time when none of the three date buttons is
                            // checked. Otherwise creation, last access or last write time is
                            // taken, and if several were checked the last write time wins because
                            // its test runs last.
                            DateTime ts = DateTime.Now;
                            //作成日時を調べるとき
                            if (_Form1.radioButton3.Checked == true)
                            {
                                ts = System.IO.File.GetCreationTime(path_st);
                            }
                            //最終アクセス日時を調べるとき
                            if (_Form1.radioButton2.Checked == true)
                            {
                                ts = System.IO.File.GetLastAccessTime(path_st);
                            }
                            //最終更新日時を調べるとき
                            if (_Form1.radioButton1.Checked == true)
                            {
                                ts = System.IO.File.GetLastWriteTime(path_st);
                            }
                            string GetDetails_size = "";

                            // The length is read again here, so the row reflects the file at
                            // hashing time. If that read fails the row is not added, although its
                            // hash stays in hash_array.
                            try
                            {
                                string file_name = System.IO.Path.GetFileName(path_st);
                                //サイズを調べる
                                //ファイルのサイズは、
                                FileInfo f = new FileInfo(path_st);
                                //ファイルのサイズ(バイト)を取得する
                                GetDetails_size = f.Length.ToString();
                                // テーブルに、新しいデータを追加
                                kekka_data_row["path"] = path_st;
                                kekka_data_row["hash"] = hash_st;
                                kekka_data_row["date"] = ts;
                                kekka_data_row["size"] = f.Length;
                                kekka_data_row["GetDetails_size"] = GetDetails_size;
                                // Each row holds the path, hash, chosen date, the length as a
                                // long, and the same length as a decimal string.
                                mainDataTable.Rows.Add(kekka_data_row);


                            }
                            catch (System.Exception e)
                            {
                                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                            }
                        }
                    }
                }
            }


            //ここまで二回目の処理
            long befor_size = 0;


            //３回目の処理
            foreach (string hash_st in hash_array)
            {
                //中断の有無
                if (_Form1.stop_flag == false)
                {
                    return;
                }



                // Pass three: hantei counts how many rows in mainDataTable carry this hash, and
                // only counts above one produce output.
                int hantei = 0;
                //データベースから、最初に見つけたハッシュ値と一致するDataRowを探す。
                //見つからないなら、nullを返す
                //見つかったら、日時の順にソートする
                System.Data.EnumerableRowCollection<DataRow> mainEnuberable_old = null;
                try
                {
                    //新しいものが優先なら
                    if (_Form1.radioButton12.Checked == true)
                    {
                        // Ascending date order, so the oldest file of the group comes first.
                        mainEnuberable_old = from q in mainDataTable.AsEnumerable() where q["hash"].ToString() == hash_st orderby q["date"] select q; ;
                    }
                    //古いものが優先なら
                    if (_Form1.radioButton11.Checked == true)
                    {
                        // Descending date order, so the newest file of the group comes first.
                        mainEnuberable_old = from q in mainDataTable.AsEnumerable() where q["hash"].ToString() == hash_st orderby q["date"] descending select q;
                    }
                    // The pattern-based modes also sort ascending; there the order only affects
                    // row order in the result, since the check value comes from the pattern.
                    if (_Form1.radioButton15.Checked == true || _Form1.radioButton14.Checked == true)
                    {
                        mainEnuberable_old = from q in mainDataTable.AsEnumerable() where q["hash"].ToString() == hash_st orderby q["date"] select q;
                    }

                    // The count and the ordered query each rescan mainDataTable. If none of
                    // buttons 11, 12, 14 or 15 is checked, mainEnuberable_old stays null, but
                    // neither marking branch below runs, so it is never enumerated and the group
                    // is left out of the result.
                    hantei = (from q in mainDataTable.AsEnumerable() where q["hash"].ToString() == hash_st select q).Count();
                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }

                //ハッシュ値が一致したものが一回あったら正解
                if (hantei > 1)
                {
                    //2つ以上あるとき
                    if (hantei > 1)
                    {
                         //正規表現に一致したファイルを残すとき
                        if (_Form1.radioButton14.Checked == true || _Form1.radioButton15.Checked == true)
                        {

                            //１回目のループ
                            int count_file_in = 0;
                            // Pattern mode adds every file of the group, and each check value
                            // depends only on whether its path matches textBox10, not on its
                            // position in the group.
                            foreach (DataRow mainDataRow_old in mainEnuberable_old)
                            {
                                string GetDetails_size = "";

                                //中断の有無
                                if (_Form1.stop_flag == false)
                                {
                                    return;
                                }

                                count_file_in++;
                                string text_old = "";
                                string file_name = "";
                                DateTime date_old = DateTime.Now;

                                try
                                {
                                    text_old = mainDataRow_old["path"].ToString();
                                    GetDetails_size = mainDataRow_old["GetDetails_size"].ToString();
                                    file_name = Path.GetFileName(text_old);

                                    // befor_size lives outside the loops, so if reading this row
                                    // fails it keeps the previous row's length. The date makes a
                                    // round trip through ToString and DateTime.Parse in the
                                    // current culture, and the default string has no fractional
                                    // seconds, so the stored date carries whole seconds only.
                                    befor_size = (long)mainDataRow_old["size"];
                                    //最終更新日時を調べるとき
                                    date_old = DateTime.Parse(mainDataRow_old["date"].ToString());
                                }
                                catch (System.Exception e)
                                {
                                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                                }

                                // The new row is attached only inside the try below; any failure
                                // there leaves it out of the result.
                                DataRow kekka_data_row = fukusugDataTable.NewRow();

                                //1回目

                                //最初のファイルは残して、それ以外でチェック
                                if (for_string.Contains(text_old) == false)
                                {
                                    string for_input = this._Form1.textBox10.Text;
                                    try
                                    {
                                        // radioButton15 checks files whose path matches the
                                        // pattern and leaves the rest unchecked; radioButton14
                                        // does the reverse. With pattern "backup" in mode 15,
                                        // C:\backup\a.jpg is checked and C:\photos\a.jpg is not.
                                        // If both buttons were checked, radioButton14's result
                                        // overwrites.
                                        if (_Form1.radioButton15.Checked == true)
                                        {
                                            //入力パターンをチェック
                                            bool isMatch1 = Regex.IsMatch(text_old, for_input, RegexOptions.IgnoreCase);

                                            if (isMatch1 == true)
                                            {
                                                kekka_data_row["check"] = true;
                                            }
                                            else
                                            {
                                                kekka_data_row["check"] = false;


                                            }

                                        }
                                        if (_Form1.radioButton14.Checked == true)
                                        {
                                            //入力パターンをチェック
                                            bool isMatch1 = Regex.IsMatch(text_old, for_input, RegexOptions.IgnoreCase);

                                            if (isMatch1 == true)
                                            {
                                                kekka_data_row["check"] = false;
                                            }
                                            else
                                            {
                                                kekka_data_row["check"] = true;
                                            }

                                        }
                                        //ファイル名
                                        kekka_data_row["name"] = file_name;
                                        kekka_data_row["path"] = text_old;
                                        kekka_data_row["hash"] = hash_st;
                                        kekka_data_row["date"] = date_old;
                                        //バイト数調べるか調べないか
                                        if (_Form1.checkBox8.Checked)
                                        {
                                            // With checkBox8 on, the size string from pass two is
                                            // used, and befor_size only fills in when that string
                                            // is empty; with it off, befor_size is used directly.
                                            // Pass two fills both from the same length, so either
                                            // way the digits are the same.
                                            if (!string.IsNullOrEmpty(GetDetails_size))
                                            {
                                                kekka_data_row["GetDetails_size"] = GetDetails_size;
                                            }
                                            else
                                            {
                                                kekka_data_row["GetDetails_size"] = befor_size.ToString();
                                            }

                                        }
                                        if (!_Form1.checkBox8.Checked)
                                        {
                                            kekka_data_row["GetDetails_size"] = befor_size.ToString();
                                        }
                                        fukusugDataTable.Rows.Add(kekka_data_row);


                                    }
                                    catch (System.Exception e)
                                    {
                                        // An invalid textBox10 pattern throws for every row. Each
                                        // file is then reported with an "@@"-prefixed message, and
                                        // none of the group is added.
                                        this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "@@" + e.Message, 2 });
                                    }
                                }
                            }
                                
                        }

                        //日時の順で最初のものを残す
                        if (_Form1.radioButton11.Checked == true || _Form1.radioButton12.Checked == true)
                        {

                            //１回目のループ
                            int count_file_in = 0;
                            // Date mode: position in the ordered group alone decides the check
                            // value.
                            foreach (DataRow mainDataRow_old in mainEnuberable_old)
                            {
                                string GetDetails_size = "";

                                //中断の有無
                                if (_Form1.stop_flag == false)
                                {
                                    return;
                                }

                                count_file_in++;
                                string text_old = "";
                                string file_name = "";
                                DateTime date_old = DateTime.Now;

                                try
                                {
                                    text_old = mainDataRow_old["path"].ToString();
                                    GetDetails_size = mainDataRow_old["GetDetails_size"].ToString();
                                    file_name = Path.GetFileName(text_old);

                                    befor_size = (long)mainDataRow_old["size"];
                                    //最終更新日時を調べるとき
                                    date_old = DateTime.Parse(mainDataRow_old["date"].ToString());
                                }
                                catch (System.Exception e)
                                {
                                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                                }

                                DataRow kekka_data_row = fukusugDataTable.NewRow();

                                //1回目

                                //最初のファイルは残して、それ以外でチェック
                                if (for_string.Contains(text_old) == false)
                                {
                                    try
                                    {
                                        //１回目だけ、チェックを外す
                                        if (count_file_in == 1)
                                        {
                                            // The first row in date order is left unchecked and
                                            // every later row is checked. Under radioButton12,
                                            // files stamped 10:00, 12:00 and 11:00 give 10:00
                                            // unchecked, then 11:00 and 12:00 checked;
                                            // radioButton11 leaves 12:00 unchecked instead.
                                            kekka_data_row["check"] = false;
                                        }
                                        //２回目以降はチェック
                                        if (count_file_in > 1)
                                        {
                                            kekka_data_row["check"] = true;
                                        }
                                        //ファイル名
                                        kekka_data_row["name"] = file_name;
                                        kekka_data_row["path"] = text_old;
                                        kekka_data_row["hash"] = hash_st;
                                        kekka_data_row["date"] = date_old;
                                        //サイズを出すか出さないかの場合分け
                                        if (_Form1.checkBox8.Checked)
                                        {
                                            if (!string.IsNullOrEmpty(GetDetails_size))
                                            {
                                                kekka_data_row["GetDetails_size"] = GetDetails_size;
                                            }
                                            else
                                            {
                                                kekka_data_row["GetDetails_size"] = befor_size.ToString();
                                            }

                                        }
                                        if (!_Form1.checkBox8.Checked)
                                        {
                                            kekka_data_row["GetDetails_size"] = befor_size.ToString();
                                        }
                                        fukusugDataTable.Rows.Add(kekka_data_row);


                                    }
                                    catch (System.Exception e)
                                    {
                                        this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                                    }
                                }
                            }
                                
                        }
                    }
                }
            }







            //４回目の処理
            //重複が無いなら「なし」を表示

            if (fukusugDataTable.Rows.Count == 0)
            {
                // Reached only when no early return happened; an empty result gets a text message
                // and the grid is not updated.
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "重複ファイルは無いです。" , 2 });
            }

            //重複が一つ以上あったら
            if (fukusugDataTable.Rows.Count > 0)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "重複ファイル数：" + fukusugDataTable.Rows.Count.ToString() , 2 });
                // The finished table is passed as the single argument to dataGridView_add on the
                // form's thread, and Invoke waits until that call returns.
                this._Form1.Invoke(new del_dataGridView(_Form1.dataGridView_add), fukusugDataTable);
            }
        }

        /// <summary>
        /// バッチ処理の絶対パス開始
        /// </summary>
        public void batch_start()
        {
            // Reads folder.txt and runs folder_get and table_insert once per listed folder.
            // Duplicates are therefore found only within each folder, and every folder that yields
            // duplicates posts its own table. bt_fukusu_txt instead merges all folders into one
            // list first.
            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }

            //記録したフォルダパスによる開始
            //経過時間を図るstop watch_class
            Stopwatch sw = new Stopwatch();
            sw.Start();

            //読み込む名前
            string foilder = "folder.txt";
            //読み込んだ行の配列
            string[] lines = null;
            if (File.Exists(foilder))
            {
                //ファイルが有るなら
                //読み込む
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.UTF8;
                    // If the file is missing or unreadable, lines stays null and the run ends with
                    // just the time and finish messages.
                    lines = File.ReadAllLines(foilder, enc);

                }
                catch (System.Exception e)
                {
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }
            }


            //nullでなく０でなければ
            if (lines != null)
            {

                try
                {
                    if (lines.Length != 0)
                    {
                        foreach (string read_line in lines)
                        {


                            // Stop is checked before and after each folder's expansion, and
                            // table_insert checks it as well.
                            if (_Form1.stop_flag == false)
                            {
                                break;
                            }

                            List<string> Files_Arraylists = new List<string>();


                            //フォルダのファイル列挙
                            Files_Arraylists = folder_get(read_line);

                            if (_Form1.stop_flag == false)
                            {
                                break;
                            }
                            //中身の操作
                            table_insert(Files_Arraylists);




                        }
                    }
                }
                catch (System.Exception e)
                {
                    // One try covers all folders. An exception from folder_get, such as a listed
                    // folder that no longer exists under the GetFiles or EnumerateFiles modes,
                    // ends the loop and skips the remaining lines.
                    this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                }

            }


            try
            {
                //経過時間
                sw.Stop();
                //経過時間を写す
                System.TimeSpan ts = sw.Elapsed;

                string time_out = "";
                if (ts.Hours != 0)
                {
                    time_out = time_out + ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes != 0)
                {
                    time_out = time_out + ts.Minutes.ToString() + "分";
                }
                if (ts.Seconds != 0)
                {
                    time_out = time_out + ts.Seconds.ToString() + "秒";
                }
               

                else
                {
                    time_out = time_out + ts.Milliseconds.ToString() + "ミリ秒";
                }
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { time_out, 2 });
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }


            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
            _Form1.end_flag = true;

        }
















        /// <summary>
        /// ボタン検査の開始.
        /// </summary>

        public void bt_start()
        {
            //テキストファイル
            if (_Form1.radioButton16.Checked == true)
            {
                // Dispatches on the source buttons in a fixed order: text file, text box, single
                // folder, then NTFS. The first checked one runs and the rest are not consulted;
                // when none is checked nothing happens and no flag changes.
                bt_fukusu_txt();
                return;
            }
            //テキストボックス
            if (_Form1.radioButton17.Checked == true)
            {
                bt_fukusu_textbox();
                return;
            }

            //１フォルダ
            if (_Form1.radioButton9.Checked == true)
            {
                bt_single();
                return;
            }

            //NTFS
            if (_Form1.radioButton7.Checked == true)
            {
                // The NTFS mode hands the run to MftDuplicateFinder with the same form, and
                // bt_start returns once mft_start returns; this class sets no flags for that mode.
                MftDuplicateFinder mft_class = new MftDuplicateFinder(_Form1);
                mft_class.mft_start();
            }
        }

    

        private void benchimark()
        {
           
       }
        /// <summary>
        /// 1フォルダ複数選択の検査スレッド開始
        /// </summary>
        public void bt_fukusu_txt()
        {

            // Merges the files of every folder listed in folder.txt into one list and calls
            // table_insert once, so duplicates are found across folders. The file is read without
            // an explicit encoding, lines that name no existing directory are skipped, and a file
            // reached through two listed folders is added once.
            List<string> Files_Arraylists = new List<string>();

            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }
            Stopwatch sw = new Stopwatch();
            //１秒更新の時計開始
            sw.Start();

            // ReadAllLines throws when folder.txt is missing. The catch posts the message,
            // table_insert is not reached, and the time and finish messages still follow.
            try
            {
                //行ごとに読み込みを行う
                foreach (string for_st in File.ReadAllLines("folder.txt"))
                {
                    //重複して指定するを防ぐ
                    if (!Files_Arraylists.Contains(for_st))
                    {

                        if (Directory.Exists(for_st))
                        {
                        List<string> get_strings_list = new List<string>();
                        // An exception from folder_get, such as an enumeration error in one
                        // folder, jumps to the catch below, so table_insert is skipped for all
                        // folders.
                        get_strings_list = folder_get(for_st);
                            foreach(string for_add in get_strings_list)
                            {
                                if (!Files_Arraylists.Contains(for_add))
                                {
                                    Files_Arraylists.Add(for_add);
                                }
                            }

                        }
                    }
                }

                
                table_insert(Files_Arraylists);

            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }




            try
            {

                sw.Stop();
                //経過時間を写す
                System.TimeSpan ts = sw.Elapsed;

                string hyouji = "";
                if (ts.Hours != 0)
                {
                    hyouji = hyouji + ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes != 0)
                {
                    hyouji = hyouji + ts.Minutes.ToString() + "分";
                }
                if (ts.Seconds != 0)
                {
                    hyouji = hyouji + ts.Seconds.ToString() + "秒";
                }


                else
                {
                    hyouji = hyouji + ts.Milliseconds.ToString() + "ミリ秒";
                }
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hyouji, 2 });
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }


            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }


          
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。", 2 });
            _Form1.end_flag = true;

        }
        //テキストボックスからフォルダパスを取得で一括処理
        public void bt_fukusu_textbox()
        {
            //１ファイル毎リストにする
            List<string> Files_Arraylists = new List<string>();

            // Same merge as bt_fukusu_txt, but the folders come from the lines of textBox11.
            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }
            Stopwatch sw = new Stopwatch();
            //経過時間を更新する照らを表示
            sw.Start();



            try
            {

                //入力した検査パス

                System.IO.StringReader sr;           // StringReaderオブジェクトの宣言
                // StringReader splits the text on \r\n, \n or \r; blank lines come back as empty
                // strings and fail the Directory.Exists test.
                sr = new System.IO.StringReader(this._Form1.textBox11.Text);   // コンストラクタで読み込む文字列を指定

                while (sr.Peek() > -1)           // 文字がある(Peekメソッドが-1を返すまで)
                {
                    string get_path = sr.ReadLine();       // ReadLineメソッドを使って、1行づつ読み込む

                    if (!Files_Arraylists.Contains(get_path) && Directory.Exists(get_path))
                    {

                        List<string> get_strings_list = new List<string>();
                        get_strings_list = folder_get(get_path);
                        foreach (string for_add in get_strings_list)
                        {
                            if (!Files_Arraylists.Contains(for_add))
                            {
                                Files_Arraylists.Add(for_add);
                            }
                        }

                        

                        


                    }
                }
                sr.Close();           // StringReaderを閉じる
                table_insert(Files_Arraylists);


            }
            catch (System.Exception e)
            {
                // This message includes the stack trace, unlike the other error messages in this
                // class.
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message+ e.StackTrace, 2 });

            }

            try
            {


                sw.Stop();
                //経過時間を写す
                System.TimeSpan ts = sw.Elapsed;

                string hyouji = "";
                if (ts.Hours != 0)
                {
                    hyouji = hyouji + ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes != 0)
                {
                    hyouji = hyouji + ts.Minutes.ToString() + "分";
                }
                if (ts.Seconds != 0)
                {
                    hyouji = hyouji + ts.Seconds.ToString() + "秒";
                }

               
                else
                {
                    hyouji = hyouji + ts.Milliseconds.ToString() + "ミリ秒";
                }

                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hyouji, 2 });
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }

            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }


          
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
            _Form1.end_flag = true;
        }

        /// <summary>
        /// 1フォルダ選択の検査スレッド開始
        /// </summary>
        public void bt_single()
        {
            //１ファイル毎リストにする
            List<string> Files_Arraylists = new List<string>();

            //パスをテキストボックスから取得する
            string folder_path = _Form1.combo_text_read();
            //nullまたは空文字ならスキップ
            if (string.IsNullOrEmpty(folder_path))
            {
                // Returns before touching the flags when the combo box text is empty or is not an
                // existing directory, so nothing is reported in that case.
                return;
            }
            if (!Directory.Exists(folder_path))
            {
                return;
            }
            _Form1.stop_flag = true;
            _Form1.end_flag = false;
            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_start));
            }
            Stopwatch sw = new Stopwatch();
            sw.Start();




            //フォルダのファイル列挙
            if (System.IO.Directory.Exists(folder_path))
            {
                // Repeats the existence test just before listing. If the folder has vanished
                // meanwhile, table_insert receives the empty list and reports that no duplicates
                // were found.
                Files_Arraylists = folder_get(folder_path);
            }


            //検査開始
            table_insert(Files_Arraylists);

            try
            {


                sw.Stop();
                //経過時間を写す
                System.TimeSpan ts = sw.Elapsed;

                string hyouji = "";
                if (ts.Hours != 0)
                {
                    hyouji = hyouji + ts.Hours.ToString() + "時間";
                }
                if (ts.Minutes != 0)
                {
                    hyouji = hyouji + ts.Minutes.ToString() + "分";
                }
                if (ts.Seconds != 0)
                {
                    hyouji = hyouji + ts.Seconds.ToString() + "秒";
                }
               

                else
                {
                    hyouji = hyouji + ts.Milliseconds.ToString() + "ミリ秒";
                }
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { hyouji, 2 });
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }


            if (_Form1.checkBox5.Checked)
            {
                this._Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }


            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { "終わりました。" , 2 });
            _Form1.end_flag = true;
        }



        private List<string> folder_get(string folder_path)
        {
            // Lists the files under folder_path recursively, by the method chosen with
            // radioButton5, 6 or 4, tested in that order; with none of them checked the list comes
            // back empty. Each method applies the checkBox61 pattern to full paths, and only the
            // cmd method checks stop_flag.
            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { folder_path + "を取得します" , 2 });

            ////１ファイル毎リストにする
            List<string> Files_Arraylists = new List<string>();

            //取得方法の分岐
            //書き込むことをしたなら書き込む
            if (_Form1.checkBox4.Checked)
            {
                // With checkBox4 on, every folder listed here is recorded in folder.txt. That
                // includes folders that batch_start and bt_fukusu_txt read from that same file,
                // where write_text_sub's duplicate check prevents a second line.
                write_text_sub(folder_path);
            }
            //コマンドを使うとき
            if (_Form1.radioButton5.Checked)
            {
                //cmdを使って１フォルダー内のファイルを列挙できる。

                //コマンドラインから取得する
                string path_st = cmd_get(folder_path);

                //バス配列
                List<String> path_Arraylists = new List<string>();
                // The cmd method relies on dir /s /b, which prints one full path per line for both
                // files and folders. reg_chu_kan_Array scans that text with the pattern below.
                List<String> path_list = new List<string>();

                //取得した出力からバス抽出
                reg_chu_Array_class reg_chu_array = new reg_chu_Array_class(this._Form1);
                // In the C# literal, "\\\\" becomes the regex \\, a literal backslash. The pattern
                // therefore captures a drive letter, colon, backslash and the rest of the line,
                // such as C:\Data\a.txt; lines without a drive letter, such as UNC paths, do not
                // match.
                path_list = reg_chu_array.reg_chu_kan_Array(path_st, "([a-zA-Z]:\\\\.*)", path_Arraylists);

                foreach (string in_st in path_list)
                {
                    //中断の有無
                    if (_Form1.stop_flag == false)
                    {
                        break;
                    }

                    //前後の空白を取り除く
                    string path_st2 = in_st.Trim();
                    //パスに有る場合
                    if (File.Exists(path_st2))
                    {
                        //正規表現の処理１
                        if (_Form1.checkBox61.Checked)
                        {
                            string input = this._Form1.textBox3.Text;   // チェック対象

                            try
                            {
                                bool isMatch = Regex.IsMatch(path_st2, input, RegexOptions.IgnoreCase);
                                if (!isMatch)
                                {
                                    continue;
                                }
                            }
                            catch (System.Exception e)
                            {
                                //正規表現が不正なら列挙しない
                                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                                // An invalid pattern stops the listing and returns what was
                                // gathered so far; table_insert then hits the same pattern and
                                // returns without results.
                                return Files_Arraylists;
                            }

                        }

                        // Only trimmed entries that exist as files reach this line, so the folder
                        // lines of dir's output never enter the list.
                        Files_Arraylists.Add(path_st2);

                                                    
                    }
                }


                return Files_Arraylists;
            }




            //ラジオボタン２番目使って列挙
            if (_Form1.radioButton6.Checked)
            {
                //文字列を変数に入れる
                string search_file_name = "*";
                //ファイル列挙の検索拡張子
                if (_Form1.checkBox9.Checked)
                {
                    // The GetFiles method uses textBox9 as the search pattern when checkBox9 is
                    // on, for example "*.jpg", and "*" otherwise. GetFiles builds the whole array
                    // before the loop runs, and errors such as an unreadable subfolder are not
                    // caught here, so they reach the caller.
                    search_file_name = this._Form1.textBox9.Text;
                }


                //文字列から名前を列挙
                foreach (string fileName in System.IO.Directory.GetFiles(folder_path, search_file_name, System.IO.SearchOption.AllDirectories))
                {
                    //正規表現の処理１
                    if (_Form1.checkBox61.Checked)
                    {
                        string input = this._Form1.textBox3.Text;   // チェック対象

                        try
                        {
                            bool isMatch = Regex.IsMatch(fileName, input, RegexOptions.IgnoreCase);
                            if (!isMatch)
                            {
                                continue;
                            }
                        }
                        catch (System.Exception e)
                        {
                            //正規表現が不正なら列挙しない
                            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                            return Files_Arraylists;
                        }

                    }
                    // The File.Exists test drops entries removed between listing and this check.
                    if (File.Exists(fileName))
                    {
                        Files_Arraylists.Add(fileName);
                    }
                }
                return Files_Arraylists;
            }

            //ラジオボタン３番目使って列挙
            if (_Form1.radioButton4.Checked)
            {
                // The EnumerateFiles method uses the same search pattern and filtering as the
                // GetFiles method, but produces paths lazily while the loop runs, so the first
                // files are handled before the whole tree has been walked.
                string search_file_name = "*";
                //ファイル列挙の検索拡張子
                if (_Form1.checkBox9.Checked)
                {
                    search_file_name = this._Form1.textBox9.Text;
                }
                //３つ目のラジオボタン
                //おそらく早い
                foreach (string fileName in System.IO.Directory.EnumerateFiles(folder_path, search_file_name, System.IO.SearchOption.AllDirectories))
                {
                    //正規表現の処理１
                    if (_Form1.checkBox61.Checked)
                    {
                        string input = this._Form1.textBox3.Text;   // チェック対象

                        try
                        {
                            bool isMatch = Regex.IsMatch(fileName, input, RegexOptions.IgnoreCase);
                            if (!isMatch)
                            {
                                continue;
                            }
                        }
                        catch (System.Exception e)
                        {
                            //正規表現が不正なら列挙しない
                            this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
                            return Files_Arraylists;
                        }

                    }
                    if (File.Exists(fileName))
                    {
                        Files_Arraylists.Add(fileName);
                    }

                }
                return Files_Arraylists;
            }

            return Files_Arraylists;
        }
        /// <summary>
        /// cmdを使ってpathに入ったディレクトリ以下のファイル名を返す関数
        /// </summary>
        private string cmd_get(string path)
        {
            // Runs the command interpreter named by the ComSpec environment variable with dir /s
            // /b on the path and returns its whole standard output. The result is an empty string
            // when the path is not an existing directory, contains a double quote, or the process
            // fails.
            string ret = "";
            try
            {
                //存在しないパスはコマンドに渡さない
                if (!Directory.Exists(path) || path.Contains('"'))
                {
                    // The path is wrapped in double quotes in the argument line, so a quote inside
                    // it would end the quoted argument early; such paths are refused here.
                    return ret;
                }

                Process p = new Process();
                // シェル上からの起動はしない
                p.StartInfo.UseShellExecute = false;
                // 標準出力をクラスから参照できるようにする
                p.StartInfo.RedirectStandardOutput = true;
                // 標準入力はリダイレクトしない
                p.StartInfo.RedirectStandardInput = false;
                // コマンドプロンプトの窓を開くか
                p.StartInfo.CreateNoWindow = true;


                // /c makes the interpreter exit after the command; /s recurses into subfolders and
                // /b prints bare full paths, one per line.
                p.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                p.StartInfo.Arguments = "/c dir /s /b \"" + path + "\"";

                p.Start();

                // ストリームから読み込み
                ret = p.StandardOutput.ReadToEnd();

                // The output is read to its end before WaitForExit, so the child is never left
                // blocked on a full output pipe while this thread waits for it to exit.
                p.WaitForExit();
                p.Close();
            }
            catch (System.Exception e)
            {
                this._Form1.Invoke(new del_mes(_Form1.mes1_kansu), new object[] { e.Message, 2 });
            }
            return ret;
        }

        
        private void main_loop_sub(string drive)
        {
        }
    }


    
}
