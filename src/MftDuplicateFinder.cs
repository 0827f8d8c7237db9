/*
 * Finds duplicate files on an NTFS drive by reading its master file table, grouping files by size,
 * then comparing MD5 hashes of same-size files and listing those that share a hash. mft_start
 * checks for administrator rights and the drive letter typed on the form, reads all nodes with
 * NtfsReader, then hands them to one of two analysis passes chosen by checkBox2. Both passes build
 * a working table of candidate files with path, hash, date and size. They then copy each hash
 * group with more than one member into a result table shown in the form's grid, marking all but
 * the first copy as checked. Messages, progress and results go to the form through Control.Invoke,
 * and every loop returns early once the form's stop_flag reads false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Blake3;
using System.Security.Cryptography;
using System.IO.Filesystem.Ntfs;
using System.Security.Principal;
using file_touroku;

public class MftDuplicateFinder
{
    /// <summary>
    /// The owning form supplies every setting read here (drive letter, filters, limits, radio and
    /// check boxes) and receives every message, progress update and result table; it also holds
    /// stop_flag and end_flag, which this class reads and writes.
    /// </summary>
    private Form1 _Form1;

    public MftDuplicateFinder(Form1 form1)
    {
        _Form1 = form1;
    }

    /// <summary>
    /// Returns the MD5 digest of the file at path as 32 lowercase hex characters, or an empty
    /// string when the file cannot be opened or read: hash then stays null, the foreach below
    /// throws, and that catch leaves send_data empty. Both callers skip a file whose result is
    /// empty, so unreadable files never reach either table.
    /// </summary>
    private string hash_get(string path)
    {
        string send_data = "";
        byte[] hash = null;
        System.IO.FileStream fs = null;
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = null;
        try
        {
            // FileShare.Read lets other readers keep the file open while it is hashed, but opening
            // fails if another process already has it open for writing, which yields an empty
            // result.
            fs = new System.IO.FileStream(path, System.IO.FileMode.Open,
            System.IO.FileAccess.Read, System.IO.FileShare.Read);
            md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            hash = md5.ComputeHash(fs);
        }
        catch (Exception)
        {

        }
        finally
        {
            // Cleanup runs whether or not hashing failed; an error while clearing or closing is
            // shown on the form instead of being thrown, so the hex conversion below still runs.
            try
            {
                if (md5 != null)
                {
                    md5.Clear();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }

        }
        System.Text.StringBuilder sb = null;
        try
        {
            sb = new System.Text.StringBuilder();
            // Each byte becomes two hex digits, e.g. 0x0A becomes "0a", so a 16-byte MD5 digest
            // gives a 32-character string.
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            send_data = sb.ToString();
        }
        catch (Exception)
        {

        }
        return send_data;
    }

    // 現在のプロセスが管理者権限で実行されているかを判定する
    private bool IsAdministrator()
    {
        WindowsIdentity identity = WindowsIdentity.GetCurrent();
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Runs one whole scan: checks rights and the drive letter, reads the node list, runs the
    /// chosen analysis, then reports the elapsed time. end_flag is set true on the normal path and
    /// when reading the drive fails, but not on the early returns for missing rights, an empty or
    /// invalid drive name, or a stop request before analysis.
    /// </summary>
    public void mft_start()
    {
        // Rights are checked first because NtfsReader reads the volume directly, which Windows
        // allows only for elevated processes.
        if (IsAdministrator() == false)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), " 管理者権限が無いので実行できません。この機能は管理者権限で実行してください。", 2);
            return;
        }
        // stop_flag true means keep running: every loop and step below returns as soon as it reads
        // false. end_flag false marks the scan as in progress until one of the finishing paths
        // sets it.
        _Form1.stop_flag = true;
        _Form1.end_flag = false;
        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        sw.Start();
        string drive_name = _Form1.TextBox17.Text;
        // An empty box ends the scan silently, with no message and end_flag left false.
        if (drive_name.Equals("")) { return; }
        // Accepts exactly one letter, e.g. "D"; "D:" or "DD" is rejected with a message.
        if (Regex.IsMatch(drive_name, "^[A-Za-z]$", RegexOptions.IgnoreCase) == false)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), drive_name + " 入力されたドライブ名が不正です。", 2);
            return;
        }
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), drive_name + "ドライブ：開始します。", 2);
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "mftを取得します。", 2);
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "しばらく時間が掛かるのでお待ち下さい。", 2);
        // Sends Trace output to the console; each call of mft_start adds another listener.
        System.Diagnostics.Trace.Listeners.Add(new TextWriterTraceListener(Console.Out));
        IEnumerable<INode> nodes = null;
        System.IO.DriveInfo driveInfo = null;
        try
        {
            driveInfo = new System.IO.DriveInfo(drive_name);
            // The stop checks between steps let a cancel request made while the volume is opened
            // or read end the scan before analysis; these returns skip the timing and finish
            // messages.
            if (_Form1.stop_flag == false) { return; }
            var fs = new System.IO.Filesystem.Ntfs.NtfsReader(driveInfo, System.IO.Filesystem.Ntfs.RetrieveMode.StandardInformations | System.IO.Filesystem.Ntfs.RetrieveMode.FileName | System.IO.Filesystem.Ntfs.RetrieveMode.Streams);
            if (_Form1.stop_flag == false) { return; }

            // GetNodes receives the root path from DriveInfo.Name, e.g. "D:\" for input "D". The
            // returned sequence is enumerated again by each counting and scanning pass below.
            nodes = fs.GetNodes(driveInfo.Name);
            if (_Form1.stop_flag == false) { return; }
        }
        catch (Exception ex)
        {
            //ドライブを読めなかったので解析しない
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "終わりました。", 2);
            // end_flag is set on this failure path so the form sees the scan as finished even
            // though no analysis ran.
            _Form1.end_flag = true;
            return;
        }
        // checkBox2 selects the pass: checked uses the size groups returned by
        // Algorithms.AggregateBySize, unchecked builds its own size index from every node.
        if (_Form1.checkBox2.Checked == true)
        {
            AnalyzeSimilarity_def(nodes, driveInfo);
        }
        else
        {
            AnalyzeSimilarity(nodes, driveInfo);
        }
        try
        {
            sw.Stop();
            TimeSpan ts = sw.Elapsed;
            string t = "";
            // Builds a compact duration: zero hours and minutes are left out, and milliseconds
            // appear only when whole seconds are zero. For example 1 h 0 min 5 s gives "1時間5秒",
            // and 2 min 0 s 300 ms gives "2分300ミリ秒".
            if (ts.Hours != 0)
            {
                t = t + ts.Hours + "時間";
            }
            if (ts.Minutes != 0)
            {
                t = t + ts.Minutes + "分";
            }
            if (ts.Seconds != 0)
            {
                t = t + ts.Seconds + "秒";
            }
            else
            {
                t = t + ts.Milliseconds + "ミリ秒";
            }
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), t, 2);
            // checkBox5 additionally calls the form's gif_anime_func once the timing message has
            // been sent.
            if (_Form1.checkBox5.Checked == true)
            {
                _Form1.Invoke(new del_gif_anime(_Form1.gif_anime_func));
            }
        }
        catch (Exception ex)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
        }
        // Reached after either analysis returns, including when it stopped early on stop_flag, so
        // the finish message and end_flag are set in those cases too.
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "終わりました。", 2);
        _Form1.end_flag = true;
    }

    /// <summary>
    /// Works from size groups: for each group with more than one node it hashes the files into
    /// mainDataTable and collects distinct hashes in hash_list. Then, for each hash with more than
    /// one row, it copies those rows, sorted by the chosen date, into dt for the grid. Files are
    /// hashed only when another node shares their group, which limits the number of MD5
    /// computations.
    /// </summary>
    private void AnalyzeSimilarity_def(IEnumerable<INode> nodes, DriveInfo driveInfo)
    {
        // The lookup maps each key to its list of nodes; only lists with more than one entry are
        // hashed below.
        IDictionary<ulong, List<INode>> lookup = Algorithms.AggregateBySize(nodes, 10 * 1024 * 1024);
        System.Data.DataTable mainDataTable = new System.Data.DataTable("table1");
        System.Data.DataTable dt = new System.Data.DataTable("table2");

        //lookupをリストに変換して降順にソートする
        List<ulong> list_s = new List<ulong>(lookup.Keys);
        // Sorting then reversing gives descending keys, e.g. keys 5, 900, 40 are visited as 900,
        // 40, 5. With a limit set, this decides which keys are processed before the loop stops.
        list_s.Sort();
        list_s.Reverse();

        List<string> hash_list = new List<string>();
        // mainDataTable holds every hashed candidate; dt holds the final result, with an extra
        // check column for the grid.
        mainDataTable.Columns.Add("name", typeof(String));
        mainDataTable.Columns.Add("path", typeof(string));
        mainDataTable.Columns.Add("hash", typeof(string));
        mainDataTable.Columns.Add("date", typeof(DateTime));
        mainDataTable.Columns.Add("size", typeof(long));

        dt.Columns.Add("check", typeof(bool));
        dt.Columns.Add("name", typeof(string));
        dt.Columns.Add("path", typeof(string));
        dt.Columns.Add("hash", typeof(string));
        dt.Columns.Add("date", typeof(DateTime));
        dt.Columns.Add("size", typeof(long));

        // all counts only non-directory nodes and is shown as the drive's file total.
        int all = 0;
        int cnt1, cnt2;
        //ドライブの総ファイル数取得
        foreach (INode node in nodes)
        {
            if (_Form1.stop_flag == false) { return; }
            if ((node.Attributes & System.IO.FileAttributes.Directory) == 0)
            {
                all++;
            }

        }

        try
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ドライブ内のファイル総数：" + all, 2);
        }
        catch (Exception ex)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
        }
        //重複ファイル候補を抽出
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "サイズ重複ファイルを抽出します。", 2);
        if (_Form1.checkBox3.Checked == true)
        {
            // The progress bar is driven through prog in three modes: (0,1) at the start of a
            // phase, (total,2) with the phase's total, then (position,3) for updates.
            _Form1.Invoke(new progDelegate(_Form1.prog), 0, 1);
        }
        cnt1 = 0;
        //プログレスバーの最大値
        if (_Form1.checkBox3.Checked == true)
        {
            _Form1.Invoke(new progDelegate(_Form1.prog), list_s.Count(), 2);
        }
        cnt2 = 0;
        foreach (ulong key in list_s)
        {
            if (_Form1.stop_flag == false) { return; }
            cnt1++;
            cnt2++;

            // Progress is sent only every interval1 keys: cnt2 counts keys since the last update
            // and is reset only when an update is sent. With the default 10000, updates go out at
            // key 10001, 20002 and so on.
            if (_Form1.checkBox3.Checked == true)
            {
                int interval1 = 10000;
                // The text box is reparsed for every key; if it is not a number, interval1 keeps
                // 10000 and both messages are shown again for that key.
                string interval1_text = _Form1.textBox4.Text;
                try
                {
                    interval1 = Int32.Parse(interval1_text);
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "プログレスバーを更新する間隔に数値以外の文字列があると思われます。", 2);
                }
                if (cnt2 > interval1)
                {
                    try
                    {
                        // Positions beyond the node count are not sent; nodes.Count() enumerates
                        // the whole sequence each time this runs.
                        if (cnt1 <= nodes.Count())
                        {
                            _Form1.Invoke(new progDelegate(_Form1.prog), cnt1, 3);
                            cnt2 = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    }
                }
            }

            List<INode> size_nodes = lookup[key];
            // A group of one cannot hold a duplicate and is passed over without hashing.
            if (size_nodes.Count > 1)
            {
                foreach (INode node in size_nodes)
                {
                    if (_Form1.stop_flag == false) { return; }
                    if ((node.Attributes & System.IO.FileAttributes.Directory) == 0)
                    {
                        string path = node.FullName;  //ファイルのフルパス
                        string fileName = node.Name;  // ファイル名
                        // With checkBox61 set, textBox3 is a case-insensitive regular expression
                        // that a file name must match somewhere to be hashed; e.g. \.jpg$ keeps
                        // only names ending in .jpg. An invalid pattern ends the whole pass after
                        // showing the regex error.
                        if (_Form1.checkBox61.Checked == true)
                        {
                            //ファイル名にフィルターする。
                            string filter = _Form1.textBox3.Text;
                            try
                            {
                                if (Regex.IsMatch(fileName, filter, RegexOptions.IgnoreCase) == false) { continue; }
                            }
                            catch (Exception ex)
                            {
                                //フィルターが不正なら解析しない
                                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                                return;
                            }
                        }
                        //日付取得
                        DateTime date = DateTime.Now;
                        long size = 0;
                        try
                        {
                            if (_Form1.radioButton2.Checked == true)
                            {
                                date = node.LastAccessTime;
                            }
                            if (_Form1.radioButton1.Checked == true)
                            {
                                date = node.LastChangeTime;
                            }
                            if (_Form1.radioButton3.Checked == true)
                            {
                                date = node.CreationTime;
                            }
                            size = (long)node.Size;  //容量
                        }
                        catch (Exception ex)
                        {
                            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        }

                        //ハッシュ取得
                        string hash;
                        // Files that cannot be read get an empty hash here and are dropped, so
                        // they reach neither table.
                        hash = hash_get(path);
                        if (hash.Equals("")) { continue; }
                        // hash_list keeps each hash once, in first-seen order, including hashes
                        // that turn out to belong to a single file; the count check in the second
                        // phase filters those out.
                        if (hash_list.Contains(hash) == false)
                        {
                            hash_list.Add(hash);
                        }

                        System.Data.DataRow dr1 = mainDataTable.NewRow();
                        try
                        {
                            dr1["name"] = fileName;
                            dr1["path"] = path;
                            dr1["hash"] = hash;
                            dr1["date"] = date;
                            dr1["size"] = size;
                            mainDataTable.Rows.Add(dr1);
                        }
                        catch (Exception ex)
                        {
                            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        }
                    }
                }
                if (_Form1.stop_flag == false) { return; }
                // The limit is checked only after a multi-node group has been fully processed, and
                // cnt1 counts every key visited, single-node ones included. With limit 100, the
                // pass stops after the first multi-node group reached at or after key 101. A
                // non-numeric limit falls back to 10000.
                if (_Form1.checkBox1.Checked == true)
                {
                    int limit = 10000;
                    string limit_text = _Form1.textBox1.Text;
                    try
                    {
                        limit = Int32.Parse(limit_text);
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ドライブの一括取得で取得リミット数に数値以外の文字列があるように思われます。", 2);
                    }

                    if (cnt1 > limit)
                    {
                        break;
                    }

                }

            }

        }


        //ハッシュをフォルダ一覧を調べる
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ハッシュ重複ファイルを抽出します。", 2);
        // Second phase: each distinct hash is looked up in mainDataTable; progress here is sent
        // for every hash, with no interval.
        if (_Form1.checkBox3.Checked == true)
        {
            _Form1.Invoke(new progDelegate(_Form1.prog), 0, 1);
            _Form1.Invoke(new progDelegate(_Form1.prog), hash_list.Count, 2);
        }
        cnt2 = 0;
        foreach (string hash in hash_list)
        {
            if (_Form1.stop_flag == false) { return; }
            cnt2++;
            if (_Form1.checkBox3.Checked == true)
            {
                try
                {
                    if (cnt2 <= hash_list.Count)
                    {
                        _Form1.Invoke(new progDelegate(_Form1.prog), cnt2, 3);
                    }
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                }
            }

            System.Data.OrderedEnumerableRowCollection<System.Data.DataRow> query = null;
            int count = 0;

            try
            {
                // radioButton12 sorts a hash group oldest first and radioButton11 newest first,
                // using the date picked in the first phase.
                if (_Form1.radioButton12.Checked == true)
                {
                    query =
                    from x in mainDataTable.AsEnumerable()
                    where x["hash"].ToString() == hash
                    orderby x["date"]
                    select x;
                }

                if (_Form1.radioButton11.Checked == true)
                {
                    query =
                    from x in mainDataTable.AsEnumerable()
                    where x["hash"].ToString() == hash
                    orderby x["date"] descending
                    select x;
                }

                // count comes from its own scan of the whole table; the ordered query is deferred
                // and scans the table again only when the group is listed.
                count = (from x in mainDataTable.AsEnumerable()
                         where x["hash"].ToString() == hash
                         select x).Count();
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }

            // Only hashes held by two or more files produce result rows.
            if (count > 1)
            {
                int cnt = 0;
                foreach (System.Data.DataRow item in query)
                {
                    if (_Form1.stop_flag == false) { return; }
                    cnt++;
                    string path = "";
                    string fileName = "";
                    long size = 0;
                    DateTime date = DateTime.Now;
                    try
                    {
                        path = item["path"].ToString();
                        fileName = item["name"].ToString();
                        size = (long)item["size"];
                        // The date is turned into a string and parsed back, so fractional seconds
                        // are lost before it reaches the result.
                        date = DateTime.Parse(item["date"].ToString());
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    }
                    System.Data.DataRow dr = dt.NewRow();
                    try
                    {
                        // The first row in the chosen order stays unchecked and every later row is
                        // checked. With ascending order and three copies dated day 1, 2 and 3, the
                        // day 1 copy gets false and the other two get true.
                        if (cnt == 1)
                        {
                            dr["check"] = false;
                        }
                        if (cnt > 1)
                        {
                            dr["check"] = true;
                        }
                        dr["name"] = fileName;
                        dr["path"] = path;
                        dr["hash"] = hash;
                        dr["size"] = size;
                        dr["date"] = date;
                        dt.Rows.Add(dr);
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    }




                }
            }
        }
        // The reported number counts every copy in the result, including the unchecked first row
        // of each group.
        if (dt.Rows.Count == 0)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複ファイルは無いです。", 2);
        }
        if (dt.Rows.Count > 0)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複ファイル数：" + dt.Rows.Count, 2);
            _Form1.Invoke(new del_dataGridView(_Form1.dataGridView_add), dt);
        }

        _Form1.Invoke(new del_dataGridView(_Form1.dataGridView_add), dt);
    }

    /// <summary>
    /// Builds its own size index instead of using size groups. One pass over all nodes records
    /// path-to-size and path-to-date for every file with a positive size and collects the distinct
    /// sizes. Then each size shared by two or more paths has its files hashed into mainDataTable,
    /// and the same per-hash grouping as the other pass fills dt. A file is read for hashing only
    /// when its size matches another file's.
    /// </summary>
    private void AnalyzeSimilarity(IEnumerable<INode> nodes, DriveInfo driveInfo)
    {
        List<string> temp = new List<string>();

        System.Data.DataTable mainDataTable = new System.Data.DataTable("table1");
        System.Data.DataTable dt = new System.Data.DataTable("table2");
        List<string> hash_pool = new List<string>();
        mainDataTable.Columns.Add("name", typeof(String));
        mainDataTable.Columns.Add("path", typeof(string));
        mainDataTable.Columns.Add("hash", typeof(string));
        mainDataTable.Columns.Add("date", typeof(DateTime));
        mainDataTable.Columns.Add("size", typeof(long));

        System.Data.DataColumn path_column = new System.Data.DataColumn();
        path_column.ColumnName = "path";
        // path is unique in the result table, so adding a second row with the same path throws a
        // ConstraintException, which is caught and shown, and that row is left out.
        path_column.Unique = true;
        path_column.DataType = typeof(string);

        dt.Columns.Add("check", typeof(bool));
        dt.Columns.Add("name", typeof(string));
        dt.Columns.Add(path_column);
        dt.Columns.Add("hash", typeof(string));
        dt.Columns.Add("date", typeof(DateTime));
        dt.Columns.Add("size", typeof(long));

        Dictionary<string, DateTime> dictionary_date = new Dictionary<string, DateTime>();
        List<long> check_size = new List<long>();
        Dictionary<string, long> dictionary_size = new Dictionary<string, long>();
        //ドライブの総ファイル数取得
        if (_Form1.checkBox3.Checked == true)
        {
            _Form1.Invoke(new progDelegate(_Form1.prog), 0, 1);
            int count = nodes.Count();
            _Form1.Invoke(new progDelegate(_Form1.prog), count, 2);
        }

        int all = 0;
        if (_Form1.stop_flag == false) { return; }
        foreach (INode node in nodes)
        {
            if (_Form1.stop_flag == false) { return; }
            if ((node.Attributes & System.IO.FileAttributes.Directory) == 0)
            {
                all++;
            }

        }

        try
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ドライブ内のファイル総数：" + all, 2);
        }
        catch (Exception ex)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
        }
        //パス、サイズを取得
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複サイズの抽出します:", 2);
        int cnt1 = 0;
        int cnt2 = 0;
        if (_Form1.stop_flag == false) { return; }
        foreach (INode node in nodes)
        {
            if (_Form1.stop_flag == false) { return; }
            cnt2++;
            // cnt2 counts every node, directories included, and serves both as the progress
            // position and as the value compared with the limit; cnt1 counts nodes since the last
            // progress update.
            cnt1++;

            if (_Form1.checkBox3.Checked == true)
            {
                int interval1 = 10000;
                string interval1_text = _Form1.textBox4.Text;
                try
                {
                    interval1 = Int32.Parse(interval1_text);
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "プログレスバーを更新する間隔に数値以外の文字列があると思われます。", 2);
                }

                if (cnt1 > interval1)
                {
                    try
                    {
                        if (cnt2 <= nodes.Count())
                        {
                            _Form1.Invoke(new progDelegate(_Form1.prog), cnt2, 3);
                            cnt1 = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                    }
                }
            }
            if ((node.Attributes & System.IO.FileAttributes.Directory) == 0)
            {
                string fileName = node.Name;
                if (_Form1.checkBox61.Checked == true)
                {
                    try
                    {
                        if (Regex.IsMatch(fileName, _Form1.textBox3.Text, RegexOptions.IgnoreCase) == false) { continue; }
                    }
                    catch (Exception ex)
                    {
                        //フィルターが不正なら解析しない
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        return;
                    }
                }
                // The limit is compared with the node position, not with the number of files kept.
                // With limit 10000, the pass stops at the first file whose position exceeds 10000,
                // and later nodes are never examined. Directories are passed over before this
                // test, so the stop always happens at a file.
                if (_Form1.checkBox1.Checked == true)
                {
                    int limit = 10000;
                    string limit_text = _Form1.textBox1.Text;
                    try
                    {
                        limit = Int32.Parse(limit_text);
                    }
                    catch (Exception ex)
                    {
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ドライブの一括取得で取得リミット数に数値以外の文字列があるように思われます。", 2);
                    }
                    if (cnt2 > limit)
                    {
                        break;
                    }
                }
                long size = 0;
                string path = "";
                try
                {
                    path = node.FullName;  //ファイルのフルパス
                    size = (long)node.Size;  //容量
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                }

                // Only sizes above zero are kept, so empty files are never compared; a ulong size
                // too large for long wraps negative in the cast above and is dropped as well.
                if (size != 0 && size >= 0)
                {
                    dictionary_size.Add(path, size);
                    // check_size holds every distinct positive size once, in order of first
                    // appearance, including sizes held by only one file; the message below reports
                    // its count.
                    if (check_size.Contains(size) == false)
                    {
                        check_size.Add(size);
                    }
                    DateTime date = DateTime.Now;
                    if (_Form1.radioButton2.Checked == true)
                    {
                        date = node.LastAccessTime;
                    }
                    if (_Form1.radioButton1.Checked == true)
                    {
                        date = node.LastChangeTime;
                    }
                    if (_Form1.radioButton3.Checked == true)
                    {
                        date = node.CreationTime;
                    }

                    dictionary_date.Add(path, date);
                }

            }
        }
        if (_Form1.stop_flag == false) { return; }
        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "サイズ重複取得終わりました", 2);
        //容量からハッシュ値を取得。重複しているファイルのみ
        try
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "サイズ重複数:" + check_size.Count, 2);
        }
        catch (Exception ex)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
        }


        _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "ハッシュの取得します", 2);
        if (_Form1.checkBox3.Checked == true)
        {
            _Form1.Invoke(new progDelegate(_Form1.prog), 0, 1);
            try
            {
                _Form1.Invoke(new progDelegate(_Form1.prog), check_size.Count, 2);
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }
        }
        cnt1 = 0;
        cnt2 = 0;
        // For each distinct size the whole path dictionary is scanned, once for count and again
        // when the group is enumerated, so the work grows with the number of distinct sizes times
        // the number of files.
        foreach (long get_size in check_size)
        {
            if (_Form1.stop_flag == false) { return; }
            cnt1++;
            if (_Form1.checkBox3.Checked == true)
            {
                try
                {
                    if (cnt1 <= check_size.Count)
                    {
                        _Form1.Invoke(new progDelegate(_Form1.prog), cnt1, 3);
                    }
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                }
            }
            int count = 0;
            IEnumerable<KeyValuePair<string, long>> query = null;
            try
            {
                // query is deferred and is re-evaluated in the loop below, after count has already
                // confirmed that at least two paths share get_size.
                query = dictionary_size.Where(x => x.Value == get_size);

                count = dictionary_size.Where(x => x.Value == get_size).Count();
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }

            if (count > 1)
            {
                if (count > 1)
                {
                    foreach (KeyValuePair<string, long> item in query)
                    {
                        if (_Form1.stop_flag == false) { return; }
                        string path = "";
                        try
                        {
                            path = item.Key;
                        }
                        catch (Exception ex)
                        {
                            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        }

                        // Paths containing a drive letter, colon, backslash and dollar sign, such
                        // as NTFS metadata entries like C:\$MFT or anything under C:\$Recycle.Bin,
                        // are not hashed; the pattern is unanchored, so it matches anywhere in the
                        // path.
                        if (Regex.IsMatch(path, @"[a-zA-Z]:\\\$.*", RegexOptions.IgnoreCase) == false)
                        {
                            long size = 0;
                            DateTime date = DateTime.Now;
                            try
                            {
                                size = item.Value;
                                // The stored date is turned into a string and parsed back, so
                                // fractional seconds are dropped before it reaches the table.
                                date = DateTime.Parse(dictionary_date[path].ToString());
                            }
                            catch (Exception ex)
                            {
                                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                            }
                            //ハッシュ取得
                            string hash;

                            hash = hash_get(path);
                            if (hash.Equals("")) { continue; }
                            if (hash_pool.Contains(hash) == false)
                            {
                                hash_pool.Add(hash);
                            }
                            // The name column is left empty here; the result phase derives the
                            // name from the path instead.
                            System.Data.DataRow dr1 = mainDataTable.NewRow();
                            try
                            {
                                dr1["path"] = path;
                                dr1["hash"] = hash;
                                dr1["date"] = date;
                                dr1["size"] = size;
                                mainDataTable.Rows.Add(dr1);
                            }
                            catch (Exception ex)
                            {
                                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                            }
                        }
                    }
                }
            }
        }
        if (_Form1.stop_flag == false) { return; }
        try
        {
            // hash_pool is empty only when no candidate file was hashed at all; when it is not
            // empty, the count check below still decides whether any hash is shared.
            if (hash_pool.Count == 0)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複ハッシュは無いです。", 2);
            }
        }
        catch (Exception ex)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
        }
        //ハッシュをフォルダ一覧を調べる
        if (_Form1.checkBox3.Checked == true)
        {
            _Form1.Invoke(new progDelegate(_Form1.prog), 0, 1);
            try
            {
                _Form1.Invoke(new progDelegate(_Form1.prog), hash_pool.Count, 2);
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }
        }
        cnt2 = 0;
        // Same grouping as the other pass: rows for each hash are sorted by the chosen date, and
        // only hashes with two or more rows are written to dt.
        foreach (string hash_st in hash_pool)
        {
            if (_Form1.stop_flag == false) { return; }
            cnt2++;
            if (_Form1.checkBox3.Checked == true)
            {
                try
                {
                    if (cnt2 <= hash_pool.Count)
                    {
                        _Form1.Invoke(new progDelegate(_Form1.prog), cnt2, 3);
                    }
                }
                catch (Exception ex)
                {
                    _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                }
            }
            System.Data.OrderedEnumerableRowCollection<System.Data.DataRow> query = null;
            int count = 0;

            try
            {
                if (_Form1.radioButton12.Checked == true)
                {
                    query =
                    from x in mainDataTable.AsEnumerable()
                    where x["hash"].ToString() == hash_st
                    orderby x["date"]
                    select x;
                }

                if (_Form1.radioButton11.Checked == true)
                {
                    query =
                    from x in mainDataTable.AsEnumerable()
                    where x["hash"].ToString() == hash_st
                    orderby x["date"] descending
                    select x;
                }

                count = (from x in mainDataTable.AsEnumerable()
                         where x["hash"].ToString() == hash_st
                         select x).Count();
            }
            catch (Exception ex)
            {
                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
            }
            if (count > 1)
            {
                if (count > 1)
                {
                    int cnt = 0;
                    foreach (System.Data.DataRow item in query)
                    {
                        if (_Form1.stop_flag == false) { return; }
                        cnt++;
                        string path = "";
                        string name = "";
                        long size = 0;
                        DateTime date = DateTime.Now;

                        try
                        {
                            path = item["path"].ToString();
                            // The file name is taken from the path because this pass never fills
                            // the name column of mainDataTable.
                            name = System.IO.Path.GetFileName(path);
                            size = (long)item["size"];
                            date = DateTime.Parse(item["date"].ToString());
                        }
                        catch (Exception ex)
                        {
                            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                        }
                        System.Data.DataRow dr = dt.NewRow();
                        if (temp.Contains(path) == false)
                        {
                            try
                            {
                                // As in the other pass, the first row per hash in date order is
                                // left unchecked and every later one is checked.
                                if (cnt == 1)
                                {
                                    dr["check"] = false;
                                }
                                if (cnt > 1)
                                {
                                    dr["check"] = true;
                                }
                                dr["name"] = name;
                                dr["path"] = path;
                                dr["hash"] = hash_st;
                                dr["size"] = size;
                                dr["date"] = date;
                                dt.Rows.Add(dr);
                            }
                            catch (Exception ex)
                            {
                                _Form1.Invoke(new del_mes(_Form1.mes1_kansu), ex.Message, 2);
                            }
                        }
                    }
                }
            }
        }
        if (dt.Rows.Count == 0)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複ファイルは無いです。", 2);
        }
        if (dt.Rows.Count > 0)
        {
            _Form1.Invoke(new del_mes(_Form1.mes1_kansu), "重複ファイル数：" + dt.Rows.Count, 2);
            _Form1.Invoke(new del_dataGridView(_Form1.dataGridView_add), dt);
        }

        _Form1.Invoke(new del_dataGridView(_Form1.dataGridView_add), dt);
    }

    /// <summary>
    /// These delegate types wrap form methods for Control.Invoke, which runs them on the thread
    /// that owns the form's handle and waits for them to finish, so the analysis can report from
    /// another thread.
    /// </summary>
    private delegate void progDelegate(int del1, int del2);
    private delegate void del_mes(string mes_del, int select);
    private delegate void del_dataGridView(System.Data.DataTable dataTable);
    private delegate void del_gif_anime();


}
