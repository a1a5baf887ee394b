using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

namespace ftp
{
    /// <summary>
    /// main ftp class
    /// </summary>
    public class Ftp
    {
        /// <summary>
        /// Carries a single text message to subscribers of OnException, OnWarning and OnInfo; the
        /// constructor is internal, so only code in this assembly creates instances.
        /// </summary>
        public class DebugEventArgs : EventArgs
        {
            public string message
            {
                get { return _msg; }
            }

            private string _msg = "";

            internal DebugEventArgs(string msg)
            {
                _msg = msg;
            }
        }

        public delegate void ExceptionEventHandler(object sender, DebugEventArgs e);
        /// <summary>
        /// The three events are static, so every Ftp instance reports to the same subscribers;
        /// OnException is raised from catch blocks, OnWarning for rejected steps and OnInfo for
        /// every line sent or received.
        /// </summary>
        public static event ExceptionEventHandler OnException;

        public delegate void WarningEventHandler(object sender, DebugEventArgs e);
        public static event WarningEventHandler OnWarning;

        public delegate void InfoEventHandler(object sender, DebugEventArgs e);
        public static event InfoEventHandler OnInfo;

        /// <summary>
        /// Guards the send-then-read pair in Command so two threads cannot interleave commands and
        /// replies on one control connection; the abort property takes the same lock.
        /// </summary>
        private object ftplock = new object();

        /// <summary>
        /// Set true only after a 230 reply to PASS in _login, and cleared by any failed read, write
        /// or caught exception, so later calls stop before touching the socket.
        /// </summary>
        private bool _connected = false;
        private bool _pasv = true;
        /// <summary>
        /// True while TYPE I (binary) is in effect; FxpFile needs it true and DirList needs it
        /// false, and each sends TYPE only when the flag disagrees.
        /// </summary>
        private bool _image = true;
        /// <summary>
        /// True while PROT P is in effect on this connection; FxpFile and DirList compare it with
        /// the entry's SSL settings to decide whether to send PROT C or PROT P.
        /// </summary>
        private bool _protp = false;

        private string _lastmsg = "";
        private int _lastcode = 0;
        /// <summary>
        /// Updated from the PWD reply after each successful CWD; FxpDir compares it with the
        /// directory it wants before every file transfer.
        /// </summary>
        private string _curdir = "/";
        /// <summary>
        /// Number of extra FxpFile attempts after a failed transfer, so the default of 2 allows up
        /// to three attempts per file.
        /// </summary>
        private int _fxp_retry = 2;

        /// <summary>
        /// Replaced by the entry passed to _login once the password is accepted; its flags (fxpssl,
        /// dirlistssl, usestat, iscompletedir and the complete/incomplete patterns) steer the
        /// commands sent later.
        /// </summary>
        private BaseList.FtpEntry _entry = new BaseList.FtpEntry();

        public obroLin.ClientSock cs = new obroLin.ClientSock();
        /// <summary>
        /// Static and shared by all instances; CompleteCheck and DirSize read its exclude lists, so
        /// it must be assigned before either is called.
        /// </summary>
        public static BaseList.ExcludeDir excludelist = null;

        /// <summary>
        /// Tracks whether SSCN ON is in effect on this connection; FxpFile turns it on for the
        /// source side and DirList turns it off before listing.
        /// </summary>
        private bool sscn_on = false;

        /// <summary>
        /// empty event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void NoEventHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// throws ftp.Exception event
        /// </summary>
        /// <param name="msg"></param>
        private static void Exception(string msg)
        {
            // Invoking the event without a null check relies on the static constructor having
            // subscribed NoEventHandler.
            OnException(null, new DebugEventArgs(msg));
        }

        /// <summary>
        /// throws ftp.Warning event
        /// </summary>
        /// <param name="msg"></param>
        private static void Warning(string msg)
        {
            OnWarning(null, new DebugEventArgs(msg));
        }

        /// <summary>
        /// throws ftp.Info event
        /// </summary>
        /// <param name="msg"></param>
        private static void Info(string msg)
        {
            OnInfo(null, new DebugEventArgs(msg));
        }

        /// <summary>
        /// static constructor: the handlers are added once, not once per instance
        /// </summary>
        static Ftp()
        {
            // Subscribing the empty handler once gives each event at least one handler, so
            // Exception, Warning and Info can invoke them directly.
            OnException += new ExceptionEventHandler(NoEventHandler);
            OnWarning += new WarningEventHandler(NoEventHandler);
            OnInfo += new InfoEventHandler(NoEventHandler);
        }

        /// <summary>
        /// write releaselist to xml file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="rellist"></param>
        /// <returns></returns>
        public bool WriteRelInfoFile(string filename, List<BaseList.ReleaseInfo> rellist)
        {
            // Declared outside the try block so the catch block can close the file if
            // serialization fails part way.
            TextWriter writer = null;

            try
            {
                // The second argument false overwrites any existing file rather than appending to
                // it.
                writer = new StreamWriter(filename, false);
                System.Xml.Serialization.XmlSerializer ser =
                    new System.Xml.Serialization.XmlSerializer(typeof(List<BaseList.ReleaseInfo>));
                
                // The whole list is written as one XML document whose root element is the
                // serialized List of ReleaseInfo.
                ser.Serialize(writer, rellist);
                writer.Close();
                return true;
            }
            catch (Exception)
            {
                if (writer != null)
                    writer.Close();

                // Any failure, whether opening the file or serializing, is reported only as false;
                // no event is raised.
                return false;
            }
        }

        /// <summary>
        /// read release list from xml file
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="rellist"></param>
        /// <returns></returns>
        public bool ReadRelInfoFile(string filename, ref List<BaseList.ReleaseInfo> rellist)
        {
            FileStream file = null;

            try
            {
                if (File.Exists(filename))
                {
                    // Opened read-only; the stream is closed on both the success path and the
                    // catch path.
                    file = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    System.Xml.Serialization.XmlSerializer ser =
                        new System.Xml.Serialization.XmlSerializer(typeof(List<BaseList.ReleaseInfo>));

                    // The caller's list reference is replaced by the deserialized list; if
                    // Deserialize throws, rellist keeps whatever it held on entry.
                    rellist = (List<BaseList.ReleaseInfo>)ser.Deserialize(file);
                    file.Close();

                    return true;
                }
                else
                {
                    // When the file does not exist yet, it is created from the list passed in, so
                    // the next call finds a file to read; rellist itself is left as given.
                    if (!WriteRelInfoFile(filename, rellist))
                        return false; // error occured

                    return true; // write success - file empty
                }
            }
            catch (Exception)
            {
                if (file != null)
                    file.Close();

                return false;
            }
        }

        /// <summary>
        /// fxp a file to another ftp servers target dir
        /// </summary>
        /// <param name="target"></param>
        /// <param name="file"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool FxpFile(Ftp target, string file, ref bool success)
        {
            // Return contract: false means abort, a broken connection or an exception, which
            // FxpDir treats as fatal for the whole walk; true means the exchange reached a
            // decision, and success tells whether both servers confirmed the transfer.
            try
            {
                string reply = "";
                // Reset first so that every early return below reports an unsuccessful transfer.
                success = false;
                int code = 0;

                // Abort is polled between phases so a transfer already started still runs to its
                // end before the walk stops.
                if (abort == true)
                    return false;

                // A disconnected side yields true with success false, so FxpDir counts the file as
                // failed and retries rather than ending the walk.
                if (_connected == false)
                    return true;

                if (target._connected == false)
                    return true;

                if (_image == false)
                {
                    if (Command("TYPE I", ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 200)
                    {
                        Warning("FxpFile:" + reply);
                        return true; // type i rejected
                    }

                    _image = true;
                }

                if (target._image == false)
                {
                    if (target.Command("TYPE I", ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 200)
                    {
                        Warning("FxpFile:" + reply);
                        return true; // type i rejected
                    }

                    target._image = true;
                }

                if (abort == true)
                    return false;

                // configure prot mode
                if (_entry.fxpssl == false || target._entry.fxpssl == false)
                {
                    // either one doesnt want ssl .. so we'll switch off
                    if (_protp == true)
                    {
                        if (Command("PROT C", ref reply, ref code) == false)
                            return false; // error occured

                        if (code != 200)
                        {
                            Warning("FxpFile:" + reply);
                            return true; // prot c rejected
                        }

                        _protp = false;
                    }

                    if (target._protp == true)
                    {
                        if (target.Command("PROT C", ref reply, ref code) == false)
                            return false; // error occured

                        if (code != 200)
                        {
                            Warning("FxpFile:" + reply);
                            return true; // prot c rejected
                        }

                        target._protp = false;
                    }
                }
                else
                {
                    // both want ssl - so we can do sscn also

                    if (sscn_on == false)
                    {
                        if (Command("SSCN ON", ref reply, ref code) == false)
                            return false; // error occured

                        if (code != 200)
                        {
                            Warning("FxpFile:" + reply);
                            return true; // sscn on rejected
                        }

                        sscn_on = true;   
                    }

                    if (target.sscn_on == true)
                    {
                        if (target.Command("SSCN OFF", ref reply, ref code) == false)
                            return false; // error occured

                        if (code != 200)
                        {
                            Warning("FxpFile:" + reply);
                            return true; // sscn off rejected
                        }

                        target.sscn_on = false;
                    }
                }

                if (abort == true)
                    return false;

                // send pasv to source
                string pasvreply = "";
                // PASV makes the source listen; the 227 reply carries the address and port the
                // target must connect to.
                if (Command("PASV", ref pasvreply, ref code) == false)
                    return false; // error occured

                if (code != 227)
                {
                    Warning("FxpFile:" + pasvreply);
                    return true; // passiv not supported
                }

                string ip = "";
                int port = 0;
                if (ParsePasv(pasvreply, ref ip, ref port) == false)
                {
                    Warning("FxpFile: ParsePasv failed");
                    return true;
                }

                // Builds the PORT argument from the PASV result: dots become commas and the port
                // is split into high and low bytes, e.g. port 50123 gives 50123/256 = 195 and
                // 50123%256 = 203, so "PORT h1,h2,h3,h4,195,203".
                string portcmd = "PORT ";
                ip = ip.Replace(".", ",");
                portcmd += ip + ",";
                portcmd += (port / 256).ToString();
                portcmd += "," + (port % 256).ToString();

                // send port to target
                if (target.Command(portcmd, ref reply, ref code) == false)
                {
                    Warning("FxpFile: portcmd failed");
                    return false; // error occured
                }

                // A rejected PORT returns true with success false and raises no warning.
                if (code != 200)
                    return true; // port rejected

                // send stor to target
                if (target.Command("STOR " + file, ref reply, ref code) == false)
                    return false; // error occured

                if (code != 150)
                {
                    Warning("FxpFile:" + reply);
                    return true; // stor rejected
                }

                // send retr to source
                if (Command("RETR " + file, ref reply, ref code) == false)
                    return false; // error occured

                if (code != 150)
                    return true; // retr rejected

                // The transfer counts as successful only if both servers later send 226.
                bool fxpsuccess = true;
                // wait 226 of source
                if (ReadLine(ref reply, ref code) == false)
                    return false; // error occured

                if (code != 226)
                    fxpsuccess = false;


                // wait 226 of target
                if (target.ReadLine(ref reply, ref code) == false)
                    return false; // error occured

                if (code != 226)
                {
                    Warning("Ftp FxpFile: " + reply);
                    fxpsuccess = false;
                }
                
                // success is set only here, after both completion replies were read.
                success = fxpsuccess;
                return true;
            }

            catch (Exception e)
            {
                // Any exception is reported through OnException and treated as a fatal error for
                // the caller.
                Exception("Ftp FxpFile: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// sorts .sfv .nfo .diz files to the top of the list
        /// </summary>
        private void SortDir(ref string[] dirlist)
        {
            // field is the next slot at the front of the array; matching entries are swapped into
            // it, so the array keeps its length and contents.
            int field = 0;
            string[] args;
            string filename;

            // Three passes place .SFV names first, then .NFO, then .DIZ; e.g. [a.rar, b.nfo,
            // c.sfv] becomes [c.sfv, b.nfo, a.rar] after the first pass swaps c.sfv into slot 0,
            // and the second pass swaps b.nfo into slot 1, which it already holds.
            for (int j = 0; j < dirlist.Length; j++)
            {
                args = dirlist[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than nine fields, such as a "total" line, are skipped; the name
                // is fields nine onward rejoined with single spaces, so runs of spaces inside a
                // name collapse to one.
                if (args.Length >= 9)
                {
                    filename = "";
                    for (int i = 8; i < args.Length; i++)
                        filename += args[i] + " ";

                    filename = filename.Trim();
                    // Contains on the upper-cased name matches anywhere in the name and ignores
                    // case, so "Rel.sfv" and "x.SFV.bak" both count.
                    if (filename.ToUpper().Contains(".SFV"))
                    {
                        String tmp = dirlist[field];
                        dirlist[field] = dirlist[j];
                        dirlist[j] = tmp;
                        field++;
                    }
                }
            }

            // The second pass moves .NFO entries to the slots just after the .SFV entries.
            for (int j = 0; j < dirlist.Length; j++)
            {
                args = dirlist[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length >= 9)
                {
                    filename = "";
                    for (int i = 8; i < args.Length; i++)
                        filename += args[i] + " ";

                    filename = filename.Trim();
                    if (filename.ToUpper().Contains(".NFO"))
                    {
                        String tmp = dirlist[field];
                        dirlist[field] = dirlist[j];
                        dirlist[j] = tmp;
                        field++;
                    }
                }
            }

            // The third pass moves .DIZ entries after the .NFO entries.
            for (int j = 0; j < dirlist.Length; j++)
            {
                args = dirlist[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length >= 9)
                {
                    filename = "";
                    for (int i = 8; i < args.Length; i++)
                        filename += args[i] + " ";

                    filename = filename.Trim();
                    if (filename.ToUpper().Contains(".DIZ"))
                    {
                        String tmp = dirlist[field];
                        dirlist[field] = dirlist[j];
                        dirlist[j] = tmp;
                        field++;
                    }
                }
            }
        }


        /// <summary>
        /// fxp a dir to anothetr ftp servers target dir
        /// </summary>
        /// <param name="target"></param>
        /// <param name="srcdir"></param>
        /// <param name="targetdir"></param>
        /// <param name="newdir"></param>
        /// <param name="files"></param>
        /// <param name="bytes"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool FxpDir(Ftp target, string srcdir, string targetdir, string newdir, ref bool success,
            ref int files, ref long bytes)
        {
            // Same return contract as FxpFile: false aborts the whole recursive walk, true with
            // success false means a step was rejected and this directory was left. files and bytes
            // accumulate across the recursion through their ref parameters.
            try
            {
                string[] args;
                string[] targetargs;
                string filename;
                string targetfilename;
                success = false;

                if (_connected == false)
                    return true;

                if (target._connected == false)
                    return true;

                // switch to source release dir
                bool csuccess = false;
                // Both sides are placed in their directories before listing, because DirList lists
                // the current directory.
                if (ChangeDir(srcdir, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // changedir failed

                // switch to target release dir and create new release dir
                if (target.ChangeDir(targetdir, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // change dir failed

                // An empty newdir copies into targetdir itself; otherwise the new directory is
                // created under targetdir and entered.
                if (newdir != "")
                {
                    if (target.MakeDir(newdir, ref csuccess) == false)
                        return false; // error occured

                    // A rejected MKD is let through when the reply code was 550, so the following
                    // CWD decides whether the directory is usable; any other rejection ends this
                    // directory with true.
                    if (csuccess == false)
                        if (target.lastcode != 550)
                            return true; // make dir failed

                    if (target.ChangeDir(newdir, ref csuccess) == false)
                        return false; // error occured

                    if (csuccess == false)
                        return true; // change dir failed
                }

                string[] dirlist = null;
                string[] targetdirlist = null;

                // get source  dir list
                if (DirList(ref dirlist, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // dirlist failed

                if (target.DirList(ref targetdirlist, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // dirlist failed

                // sort dir to get .sfv .nfo .diz files first
                SortDir(ref dirlist);
                SortDir(ref targetdirlist);

                // Filter pass: Remove(0) empties an entry in place, leaving a string that splits
                // into no fields, so every later pass skips it while the array length stays the
                // same.
                for (int i = 0; i < dirlist.Length; i++)
                {
                    args = dirlist[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length >= 9)
                    {
                        filename = "";
                        for (int j = 8; j < args.Length; j++)
                            filename += args[j] + " ";

                        filename = filename.Trim();

                        // remove . and ..
                        if (args[0][0] == 'd')
                            if (filename == "." || filename == "..")
                                dirlist[i] = dirlist[i].Remove(0);

                        // remove .message & .imdb
                        if (filename == ".message" || filename == ".imdb")
                            dirlist[i] = dirlist[i].Remove(0);

                        // remove file if it's in interval of completing/complete
                        if (_entry.iscompletedir == true)
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(filename, _entry.completestring) ||
                                System.Text.RegularExpressions.Regex.IsMatch(filename, _entry.incompletestring))
                                dirlist[i] = dirlist[i].Remove(0);
                        }
                    }
                }

                // Skip pass: a source entry is emptied when the target has an entry with the same
                // name and the same fifth field (the size column), e.g. "a.rar" with 15000000 on
                // both sides is skipped, while a differing size sends it again. This applies to
                // directories too, so a subdirectory whose name and size field match is not
                // descended into.
                for (int i = 0; i < dirlist.Length; i++)
                {
                    args = dirlist[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length >= 9)
                    {
                        filename = "";
                        for (int j = 8; j < args.Length; j++)
                            filename += args[j] + " ";

                        filename = filename.Trim();

                        for (int j = 0; j < targetdirlist.Length; j++)
                        {
                            targetargs = targetdirlist[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            if (targetargs.Length >= 9)
                            {
                                targetfilename = "";
                                for (int k = 8; k < targetargs.Length; k++)
                                    targetfilename += targetargs[k] + " ";

                                targetfilename = targetfilename.Trim();

                                if (targetfilename == filename && args[4] == targetargs[4])
                                    dirlist[i] = dirlist[i].Remove(0);
                            }
                        }
                    }
                }

                // Transfer pass over the entries that are still non-empty, in sorted order.
                for (int i = 0; i < dirlist.Length; i++)
                {
                    args = dirlist[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length >= 9)
                    {
                        filename = "";
                        for (int j = 8; j < args.Length; j++)
                            filename += args[j] + " ";

                        filename = filename.Trim();

                        // handle directory
                        if (args[0][0] == 'd')
                        {
                            if (filename != "." && filename != "..")
                            {
                                if (FxpDir(target, srcdir + "/" + filename, targetdir + "/" + newdir,
                                    filename, ref csuccess, ref files, ref bytes) == false)
                                    return false;
                            }
                        }

                        // handle file
                        else
                        {
                            // Recursion and earlier ChangeDir calls move both connections, so
                            // before each file both sides are returned to this directory when the
                            // cached PWD value differs from the path built here.
                            if (_curdir != srcdir)
                            {
                                if (ChangeDir(srcdir, ref csuccess) == false)
                                    return false; // error occurrd

                                if (csuccess == false)
                                    return true; // changedir failed
                            }

                            if (target._curdir != (targetdir + "/" + newdir))
                            {
                                if (target.ChangeDir(targetdir + "/" + newdir, ref csuccess) == false)
                                    return false; // error occured

                                if (csuccess == false)
                                    return true; // changedir failed
                            }

                            // On a confirmed transfer the file count rises by one and the byte
                            // total by the source listing's size field.
                            if (FxpFile(target, filename, ref csuccess) == false)
                                return false;

                            if (csuccess == true)
                            {
                                files++;
                                bytes += Convert.ToInt64(args[4]);
                            }
                            else
                            {
                                // Each failed transfer is retried up to fxp_retry times, with a
                                // warning per retry; if every attempt fails the file is left and
                                // the loop moves to the next entry.
                                for (int j = 1; j <= _fxp_retry; j++)
                                {
                                    Warning("FxpFile " + filename + " failed - retry " + j.ToString());
                                    if (FxpFile(target, filename, ref csuccess) == false)
                                        return false;

                                    if (csuccess == true)
                                    {
                                        files++;
                                        bytes += Convert.ToInt64(args[4]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Reaching the end counts as success even when some files failed every retry.
                success = true;
                return true;
            }
            catch (Exception e)
            {
                // Exceptions, including a size field that Convert.ToInt64 cannot parse, end the
                // walk with false.
                Exception("Ftp FxpDir: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// set/get abort
        /// </summary>
        public bool abort
        {
            get
            {
                // Read under ftplock; because Command holds the lock while waiting for a reply,
                // this getter waits until any running command completes.
                Monitor.Enter(ftplock);
                
                bool retval = _abort;
                
                Monitor.Exit(ftplock);
                
                return retval;
            }

            set
            {
                // set before the lock, which a command holds while it waits for the reply
                cs.abort = value;

                Monitor.Enter(ftplock);

                // _login sets this back to false on every login, and FxpFile polls the getter
                // between its phases.
                _abort = value;

                Monitor.Exit(ftplock);
            }
        }

        /// <summary>
        /// last ftp msg
        /// </summary>
        public string lastmsg
        {
            // Holds the full text of the last reply read by Command or by a login step; Login
            // reports it when a login fails.
            get { return _lastmsg; }
        }

        /// <summary>
        /// last ftp code
        /// </summary>
        public int lastcode
        {
            // Code of the last reply; FxpDir reads it after MakeDir to let a 550 reply through.
            get { return _lastcode; }
        }

        /// <summary>
        /// set/get pasv method
        /// </summary>
        public bool pasv
        {
            get
            {
                return _pasv;
            }

            set
            {
                _pasv = value;
            }
        }

        public int fxp_retry
        {
            get
            {
                return _fxp_retry;
            }

            set
            {
                // Not range-checked; zero or a negative value means a failed file is not retried
                // at all, because the retry loop starts at 1.
                _fxp_retry = value;
            }
        }

        /// <summary>
        /// private bool variable for abort
        /// </summary>
        private bool _abort;

        /// <summary>
        /// determines if char is number
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private bool IsNumber(char s)
        {
            // Accepts only the ASCII digits 0 to 9, unlike char.IsDigit, which also accepts other
            // Unicode decimal digits.
            if (s == '0')
                return true;
            if (s == '1')
                return true;
            if (s == '2')
                return true;
            if (s == '3')
                return true;
            if (s == '4')
                return true;
            if (s == '5')
                return true;
            if (s == '6')
                return true;
            if (s == '7')
                return true;
            if (s == '8')
                return true;
            if (s == '9')
                return true;

            return false;
        }

        /// <summary>
        /// determines endofline of ftp reply
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool IsEndLine(string line)
        {
            // A reply's final line is three digits followed by a space and ends with a newline,
            // while continuation lines use a hyphen after the code; e.g. "226 Transfer complete\n"
            // is final and "226-Stats\n" is not.
            if (line[line.Length - 1] != '\n')
                return false;

            if (IsNumber(line[0]) == false)
                return false;

            if (IsNumber(line[1]) == false)
                return false;

            if (IsNumber(line[2]) == false)
                return false;

            if (line[3] != ' ')
                return false;

            return true;
        }

        /// <summary>
        /// read and parse ftp reply
        /// </summary>
        /// <param name="line"></param>
        /// <param name="ftpcode"></param>
        /// <returns></returns>
        private bool ReadLine(ref string line, ref int ftpcode, int timeout)
        {
            // Reads chunks until one ends with a newline and the last line gathered so far is a
            // final reply line; e.g. chunks "230-Welcome\r\n" then "230 OK\r\n" stop after the
            // second, giving code 230 and line holding both lines.
            try
            {
                string RetMsg = "";
                string buffer;
                string[] args;
                string code;

                while (true)
                {
                    buffer = "";
                    // A failed wait or read marks the connection as lost, so later commands return
                    // false at once.
                    if (cs.CanRead(timeout) == false)
                    {
                        Warning("Ftp ReadLine: canread failed");
                        _connected = false;
                        return false;
                    }

                    if (cs.Read(ref buffer) == false)
                    {
                        Warning("Ftp ReadLine: read failed");
                        _connected = false;
                        return false;
                    }

                    Info("Ftp Readline cs.Read: " + buffer);

                    RetMsg += buffer;

                    // The reply is checked only when a chunk ends with a newline, so a line split
                    // across reads waits for the rest.
                    if (buffer[buffer.Length - 1] == '\n')
                    {
                        // Splitting on '\n' strips the newline that IsEndLine requires, so it is
                        // appended back to each piece; the '\r' before it is kept.
                        args = RetMsg.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        if (args.Length > 0)
                        {
                            for (int i = 0; i < args.Length; i++)
                                args[i] = args[i] + "\n";

                            if (IsEndLine(args[args.Length - 1]) == true)
                                break;
                        }
                    }
                }

                // The reply code comes from the first three characters of the final line, while
                // line returns the whole accumulated text, continuation lines and line endings
                // included.
                code = "";
                code += args[args.Length - 1][0];
                code += args[args.Length - 1][1];
                code += args[args.Length - 1][2];
                ftpcode = Convert.ToInt32(code);
                line = RetMsg;
                Info("Ftp readline: " + line);
                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp ReadLine: " + e.Message);
                _connected = false;
                return false;
            }
        }

        private bool ReadLine(ref string line, ref int ftpcode)
        {
            // Timeout 0 is passed to cs.CanRead for ordinary command replies; only the login steps
            // pass the entry's logintimeout.
            return ReadLine(ref line, ref ftpcode, 0);
        }

        /// <summary>
        /// parse and send ftp command
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        private bool WriteLine(string line)
        {
            try
            {
                // FTP commands are terminated with CR LF, appended here so callers pass the bare
                // command.
                if (cs.Write(line + "\r\n") == false)
                {
                    Warning("Ftp WriteLine: writeline failed");
                    _connected = false;
                    return false;
                }

                // Lines starting with "PASS " are logged with the password masked, so Info
                // subscribers never see it.
                if(line.StartsWith("PASS ") == false)
                    Info("Ftp writeline: " + line);
                else
                    Info("Ftp writeline: PASS <censored>");

                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp WriteLine: " + e.Message);
                // On an exception the socket is closed as well; a plain failed Write only clears
                // the connected flag.
                cs.Close();
                _connected = false;
                return false;
            }
        }

        /// <summary>
        /// login to ftp server
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="entrynr"></param>
        /// <returns></returns>
        public bool Login(BaseList.FtpEntry entry, int entrynr)
        {
            
            // Tries the entry once via _login; when that automatic pick (entrynr -1) fails and the
            // entry has more than one bouncer, each index is tried in order until one logs in,
            // e.g. with three entries the order is automatic, 0, 1, 2.
            try
            {
                Warning("start login " + entry.name);

                // Entries flagged as not working are refused without opening a connection.
                if (entry.working == false)
                {
                    Warning("site " + entry.name + " is marked as not working");
                    return false;
                }

                bool loginsuccess = _login(entry, entrynr);
                
                if (loginsuccess == false)
                {
                    Warning("Login to " + entry.name + " failed");
                    Warning("Last msg: " + lastmsg);
                }

                Warning("end login " + entry.name);

                if (loginsuccess == true)
                    return loginsuccess;

                if (entrynr == -1 && entry.entrylist.Count > 1)
                {
                    Warning("Entry nr. " + entrynr.ToString() +
                        " marked as working but doesn't work - trying all others");

                    for (int i = 0; i < entry.entrylist.Count; i++)
                    {
                        Warning("start alternative login " + entry.name);
                        loginsuccess = _login(entry, i);
                        Warning("end alternative login " + entry.name);
                        if (loginsuccess == true)
                            break;
                    }

                    if (loginsuccess == false)
                        Warning("Tried all entrys - no one works");
                }

                return loginsuccess;
            }
            
            catch (Exception e)
            {
                Exception("Ftp Login: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Login sequence: close any old session, apply SOCKS5 settings, reset cached modes, pick
        /// the bouncer, connect, expect 220, optionally upgrade with AUTH TLS, send USER and PASS,
        /// then set TYPE A and the PROT level; each reply is stored in lastmsg and lastcode so
        /// Login can report the last one.
        /// </summary>
        public bool _login(BaseList.FtpEntry entry, int entrynr)
        {
            try
            {
                int timeout = entry.logintimeout;

                // The old session is ended first so the same socket object can be reconnected.
                Logoff();

                cs.socks5ip = entry.socks5ip;
                cs.socks5port = entry.socks5port;
                cs.socks5user = entry.socks5user;
                cs.socks5pass = entry.socks5pass;
                cs.usesocks5 = entry.usesocks;

                // Cached modes are reset to describe a fresh connection; the TYPE A and PROT
                // commands below bring the flags and the server into agreement.
                sscn_on = false;
                _protp = false;
                _pasv = true;
                _image = true;
                // Clears any abort left from earlier work; the setter also clears cs.abort.
                abort = false;

                BaseList.BncEntry bncentry = new BaseList.BncEntry();

                // -1 lets the entry choose via GetBnc; any other value indexes entrylist and must
                // be less than its count.
                if (entrynr == -1)
                {
                    if (entry.GetBnc(ref bncentry) == false)
                    {
                        Warning("Ftp Login: failed to get working entry");
                        return false;
                    }
                }

                else
                {
                    if (entrynr >= entry.entrylist.Count)
                    {
                        Warning("Ftp Login: wrong entry number");
                        return false;
                    }
                    else
                        bncentry = (BaseList.BncEntry)entry.entrylist[entrynr];
                }


                int ftpcode = 0;
                if (cs.Connect(bncentry.ip, bncentry.port) == false)
                {
                    Warning("Ftp Login: connect to " + entry.name + " failed");
                    return false;
                }

                string reply = "";
                // Every login reply is read with the entry's logintimeout rather than the 0 used
                // for ordinary commands.
                if (ReadLine(ref reply, ref ftpcode, timeout) == false)
                {
                    Warning("Ftp Login: readline failed");
                    return false;
                }

                _lastmsg = reply;
                _lastcode = ftpcode;

                // 220 is the server's ready greeting; anything else ends the login.
                if (ftpcode != 220)
                {
                    Warning("Ftp Login: wrong ftp code on welcome msg");
                    return false;
                }

                // AUTH TLS is sent before USER so the credentials travel over the encrypted
                // channel; 234 means the server accepts, and cs.SslConnect then upgrades the same
                // socket.
                if (entry.controlssl == true)
                {
                    if (WriteLine("AUTH TLS") == false)
                    {
                        Warning("Ftp Login: writeline failed");
                        return false;
                    }

                    if (ReadLine(ref reply, ref ftpcode, timeout) == false)
                    {
                        Warning("Ftp Login: readline failed");
                        return false;
                    }

                    _lastmsg = reply;
                    _lastcode = ftpcode;

                    if (ftpcode != 234)
                    {
                        Warning("Ftp Login: code not 234");
                        cs.Close();
                        return false;
                    }

                    if (cs.SslConnect() == false)
                    {
                        Warning("Ftp Login: sslconnect failed");
                        return false;
                    }
                }

                if (WriteLine("USER " + entry.username) == false)
                {
                    Warning("Ftp Login: writeline failed");
                    return false;
                }

                if (ReadLine(ref reply, ref ftpcode, timeout) == false)
                {
                    Warning("Ftp Login: readline failed");
                    return false;
                }

                _lastmsg = reply;
                _lastcode = ftpcode;

                // Only 331 (password required) is accepted after USER, so a server that reports a
                // finished login at this step ends the attempt with false.
                if (ftpcode != 331)
                {
                    Warning("Ftp Login: code not 331");
                    return false;
                }

                if (WriteLine("PASS " + entry.userpass) == false)
                {
                    Warning("Ftp Login: writeline failed");
                    return false;
                }

                if (ReadLine(ref reply, ref ftpcode, timeout) == false)
                {
                    Warning("Ftp Login: readline failed");
                    return false;
                }

                _lastmsg = reply;
                _lastcode = ftpcode;

                // 230 means the login was accepted.
                if (ftpcode != 230)
                {
                    Warning("Ftp Login: code not 230");
                    return false;
                }

                // _connected must be true before the following Command calls, because Command
                // refuses to send otherwise.
                _entry = entry;
                _connected = true;

                // The reply code to TYPE A is not examined; _image is set to false whenever the
                // command was sent and answered.
                if (Command("TYPE A", ref reply, ref ftpcode) == false)
                {
                    Warning("Ftp Login: command type a failed");
                    return false;
                }

                _image = false;

                // The initial PROT level follows dirlistssl so that the first directory listing
                // needs no extra command; the reply code is not examined.
                if (entry.dirlistssl == true)
                {
                    if (Command("PROT P", ref reply, ref ftpcode) == false)
                    {
                        Warning("Ftp Login: command prot p failed");
                        return false;
                    }

                    _protp = true;
                }

                else
                {
                    if (Command("PROT C", ref reply, ref ftpcode) == false)
                    {
                        Warning("Ftp Login: command prot c failed");
                        return false;
                    }

                    _protp = false;
                }

                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp Login: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// sends ftp command and receives reply
        /// </summary>
        /// <param name="command"></param>
        /// <param name="reply"></param>
        /// <returns></returns>
        public bool Command(string command, ref string reply, ref int code)
        {
            
            // Every exit path, including the catch block, releases ftplock exactly once; reply and
            // code are cleared first, so a failed call returns them empty and zero.
            try
            {
                Monitor.Enter(ftplock);

                reply = "";
                code = 0;

                // Refuses to send when not connected, which also stops every method built on
                // Command.
                if (_connected == false)
                {
                    Monitor.Exit(ftplock);
                    return false;
                }

                if (WriteLine(command) == false)
                {
                    Warning("Ftp Command: writeline failed");
                    Monitor.Exit(ftplock);
                    return false;
                }

                if (ReadLine(ref reply, ref code) == false)
                {
                    Warning("Ftp Command: readline failed");
                    Monitor.Exit(ftplock);
                    return false;
                }

                // lastmsg and lastcode change only when a reply was fully read.
                _lastmsg = reply;
                _lastcode = code;

                Monitor.Exit(ftplock);
                return true;
            }
            
            catch (Exception e)
            {
                Monitor.Exit(ftplock);
                Exception("Ftp Command: " + e.Message);
                _connected = false;
                return false;
            }
        }

        /// <summary>
        /// changes current directory
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool ChangeDir(string dir, ref bool success)
        {
            // Returns false when not connected (FxpFile returns true in that case); success
            // becomes true only on a 250 reply to CWD.
            try
            {
                int code = 0;
                success = false;
                string reply = "";

                if (_connected == false)
                    return false;

                if (Command("CWD " + dir, ref reply, ref code) == false)
                {
                    Warning("Ftp ChangeDir: command cwd failed");
                    return false;
                }

                if (code == 250)
                {
                    success = true;

                    // PWD refreshes _curdir; e.g. the reply 257 "/in/x" is current directory
                    // splits on quotes into three parts, and the middle part "/in/x" is stored; a
                    // reply that does not split into exactly three parts leaves _curdir unchanged.
                    if (Command("PWD", ref reply, ref code) == false)
                    {
                        Warning("Ftp ChangeDir: command pwd failed");
                        return false;
                    }

                    if (code == 257)
                    {
                        string[] args = reply.Split(new char[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
                        if (args.Length == 3)
                            _curdir = args[1];
                    }
                }

                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp ChangeDir: " + e.Message);
                _connected = false;
                return false;
            }
        }

        /// <summary>
        /// make a new dir on ftp server
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool MakeDir(string dir, ref bool success)
        {
            // success is true only on 257 (created); other codes return true with success false
            // and leave the code in lastcode for the caller.
            try
            {
                int code = 0;
                success = false;
                string reply = "";

                if (_connected == false)
                    return false;

                if (Command("MKD " + dir, ref reply, ref code) == false)
                {
                    Warning("Ftp MakeDir: command mkd failed");
                    return false;
                }

                if (code == 257)
                    success = true;

                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp MakeDir: " + e.Message);
                _connected = false;
                return false;
            }
        }

        /// <summary>
        /// parse pasv reply
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        private bool ParsePasv(string reply, ref string ip, ref int port)
        {
            // Expects exactly five space-separated words, e.g. "227 Entering Passive Mode
            // (h1,h2,h3,h4,195,80)"; other wordings return false.
            string[] args;
            string[] args2;

            try
            {
                args = reply.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length != 5)
                    return false;

                // Parentheses become spaces and Trim then also removes the trailing CR LF that the
                // split left on the last word.
                args[4] = args[4].Replace("(", " ");
                args[4] = args[4].Replace(")", " ");
                args[4] = args[4].Trim();

                args2 = args[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (args2.Length != 6)
                    return false;

                ip = args2[0] + "." + args2[1] + "." + args2[2] + "." + args2[3];
                // The last two numbers are the port's high and low bytes, e.g. 195,80 gives
                // 195*256+80 = 50000.
                port = Convert.ToInt32(args2[4]) * 256 + Convert.ToInt32(args2[5]);

                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp ParsePasv: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// determines if a dir or release is completed.
        /// dirlist will contain list of all complete or incomplete dirs
        /// 
        /// returns false if dir/release is incomplete
        /// </summary>
        /// <param name="relpath"></param>
        /// <param name="list"></param>
        /// <param name="complete"></param>
        /// <returns></returns>
        public bool CompleteCheck(string relpath, ref List<string> list, ref bool complete)
        {
            // Walks relpath recursively looking for release status markers: subdirectory names
            // when iscompletedir is set, otherwise file names, matched against completestring and
            // incompletestring as regular expressions. Each marker found adds a line to list, and
            // an incomplete marker clears complete. The result is false only for a connection
            // error or exception; a failed CWD or listing returns true with complete false.
            try
            {
                string[] args;  // parameters of dir list line
                string dirname; // dirname of current dir list line
                complete = true;

                bool csuccess = false;
                if (ChangeDir(relpath, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                {
                    complete = false;
                    return true; // change dir failed
                }

                string[] dirlist = null;
                if (DirList(ref dirlist, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                {
                    complete = false;
                    return true; // dir list failed
                }

                for (int i = 0; i < dirlist.Length; i++)
                {
                    args = dirlist[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length >= 9)
                    {
                        dirname = "";
                        for (int j = 8; j < args.Length; j++)
                            dirname += args[j] + " ";

                        dirname = dirname.Trim();

                        // if directory and not ./.. start recursion
                        if (args[0][0] == 'd' && dirname != "." && dirname != "..")
                        {
                            // if dir does not match a complete/incomplete string, add to list and set return value to false
                            if (_entry.iscompletedir == true)
                            {
                                // dir contain completestring
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.completestring) ||
                                    System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.incompletestring))
                                {
                                    // The complete pattern is tested first, so a name matching
                                    // both patterns counts as complete; a marker directory is not
                                    // descended into.
                                    if (System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.completestring))
                                    {
                                        list.Add(relpath + " is complete");
                                        continue;
                                    }
                                    else
                                    {
                                        list.Add(relpath + " is incomplete (" + dirname + ")");
                                        complete = false;
                                        continue;
                                    }
                                }
                            }

                            // A directory is not searched when its upper-cased name matches any
                            // upper-cased pattern in completeexdir, which makes the exclusion
                            // case-insensitive; excludelist must not be null here.
                            bool recurse = true;

                            // do not search in dirs in complete exclude dir list
                            for (int j = 0; j < excludelist.completeexdir.Count; j++)
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirname.ToUpper(),
                                    ((BaseList.CompleteExcludeDir)excludelist.completeexdir[j]).dir.ToUpper()) == true)
                                {
                                    recurse = false;
                                }
                            }

                            // search in dir
                            bool subcomplete = true;
                            // An excluded directory skips the call through short-circuit
                            // evaluation; an incomplete subtree clears complete, and a false
                            // return from the nested call ends the whole check with false.
                            if (recurse == false || CompleteCheck(relpath + "/" + dirname, ref list, ref subcomplete) == true)
                            {
                                if (subcomplete == false)
                                    complete = false;
                                continue;
                            }
                            else
                                return false;
                        }

                        // if no dir, check if file is complete/incomplete status file
                        else if (args[0][0] != 'd')
                        {
                            if (_entry.iscompletedir == false)
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.completestring) ||
                                    System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.incompletestring))
                                {
                                    if (System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.completestring))
                                        list.Add(relpath + " is complete");
                                    else
                                    {
                                        list.Add(relpath + " is incomplete (" + dirname + ")");
                                        complete = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // list is shared with the caller and across the recursion, so this test sees every
                // marker collected so far, not only those from this directory; with none at all
                // the release counts as incomplete.
                if (list.Count == 0)
                    complete = false;

                return true;
            }

            catch(Exception e)
            {
                Exception("Ftp DirList: " + e.Message);
                _connected = false;
                // On an exception the control socket is closed and the connection marked lost.
                cs.Close();
                return false;
            }
        }

        /// <summary>
        /// get ftp directory listing
        /// </summary>
        /// <param name="dirlist"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool DirList(ref string[] dirlist, ref bool success)
        {
            // Produces one listing line per entry either by LIST over a passive data connection
            // or, when usestat is set, by STAT -l over the control connection; both paths first
            // switch to ASCII type. false means a connection error, true with success false means
            // a rejected step.
            try
            {
                success = false;

                string reply = "";
                int code = 0;

                if (_connected == false)
                    return false;

                // set ftp to ascii mode
                if (_image == true)
                {
                    if (Command("TYPE A", ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 200)
                    {
                        return true; // type a rejected
                    }

                    _image = false;
                }


                // use list cmd
                if (_entry.usestat == false)
                {
                    // switch fxp mode off if it is on
                    if (sscn_on == true)
                    {
                        if (Command("SSCN OFF", ref reply, ref code) == false)
                            return false; // error occured

                        if (code != 200)
                            return true; // sscn off rejected

                        sscn_on = false;
                    }

                    // The PROT level follows dirlistssl, sending PROT P or PROT C only when the
                    // cached flag differs.
                    if (_entry.dirlistssl == true)
                    {
                        // switch to ssl mode if it is CLEAR
                        if (_protp == false)
                        {
                            if (Command("PROT P", ref reply, ref code) == false)
                                return false; // error occured

                            if (code != 200)
                                return true; // prot p rejected

                            _protp = true;
                        }
                    }
                    else
                    {
                        // switch to CLEAR mode if it is ssl
                        if (_protp == true)
                        {
                            if (Command("PROT C", ref reply, ref code) == false)
                                return false; // error occured

                            if (code != 200)
                                return true; // prot c rejected

                            _protp = false;
                        }
                    }

                    // send pasv to server
                    if (Command("PASV", ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 227)
                        return true; // passiv not supported

                    string ip = "";
                    int port = 0;

                    if (ParsePasv(reply, ref ip, ref port) == false)
                        return true; // parse pasv failed

                    // This local socket hides the field cs inside this block: the data connection
                    // uses it, while Command keeps using the control socket.
                    obroLin.ClientSock cs = new obroLin.ClientSock();
                    // The data connection to the passive address is opened before LIST is sent.
                    if (cs.Connect(ip, port) == false)
                    {
                        cs.Close();
                        return true; // data connect failed
                    }

                    // list files and dirs
                    if (Command("LIST -al", ref reply, ref code) == false)
                    {
                        cs.Close();
                        return false; // error occured
                    }

                    if (code != 150)
                    {
                        cs.Close();
                        return true; // list failed
                    }

                    // The TLS handshake on the data socket runs only after the 150 reply and only
                    // under PROT P.
                    if (_protp == true)
                    {
                        if (cs.SslConnect() == false)
                        {
                            cs.Close();
                            return true; // sslconnect failed
                        }
                    }

                    string RetMsg = "";

                    // The whole listing is collected until cs.Read returns false.
                    while (true)
                    {
                        string buffer = "";
                        if (cs.Read(ref buffer) == false)
                            break;

                        RetMsg += buffer;
                    }

                    // the server sends 226 once the data connection is closed
                    cs.Close();

                    // The control reply is read only after the data socket has been closed.
                    if (ReadLine(ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 226)
                        return true; // read failed

                    // Lines split on '\n' keep their '\r', which Trim removes; summary lines such
                    // as "total N" remain, and every caller skips lines with fewer than nine
                    // fields.
                    dirlist = RetMsg.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < dirlist.Length; i++)
                        dirlist[i] = dirlist[i].Trim();

                    success = true;
                    return true;
                }

                // use stat cmd
                else
                {
                    // STAT -l returns the listing inside the control reply, so no data connection
                    // or PROT level is involved; 213 is the expected code.
                    if (Command("STAT -l", ref reply, ref code) == false)
                        return false; // error occured

                    if (code != 213)
                        return true; // stat failed

                    // The reply's own status lines end up in dirlist as well; like the summary
                    // lines, callers skip them because they have fewer than nine fields.
                    dirlist = reply.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < dirlist.Length; i++)
                        dirlist[i] = dirlist[i].Trim();

                    success = true;
                    return true;
                }
            }

            catch (Exception e)
            {
                Exception("Ftp DirList: " + e.Message);
                _connected = false;
                cs.Close();
                return false;
            }
        }

        /// <summary>
        /// retrieves size of dir
        /// </summary>
        /// <param name="size"></param>
        /// <param name="dir"></param>
        /// <param name="files"></param>
        /// <param name="dirs"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        public bool DirSize(string dir, ref long size, ref int files, ref int dirs, ref bool success)
        {
            // Adds to size, files and dirs recursively rather than resetting them, so the caller
            // starts them at zero; e.g. a directory holding one 100-byte file and a subdirectory
            // with two 50-byte files yields size 200, files 3, dirs 1.
            try
            {
                string[] args;
                string dirname;
                success = false;

                bool csuccess = false;
                if (ChangeDir(dir, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // changedir failed

                string[] dirlist = null;
                if (DirList(ref dirlist, ref csuccess) == false)
                    return false; // error occured

                if (csuccess == false)
                    return true; // dirlist failed

                for (int i = 0; i < dirlist.Length; i++)
                {
                    args = dirlist[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length >= 9)
                    {
                        dirname = "";
                        for (int j = 8; j < args.Length; j++)
                            dirname += args[j] + " ";

                        dirname = dirname.Trim();

                        // handle dir
                        if (args[0][0] == 'd' && dirname != "." && dirname != "..")
                        {
                            // Directories are skipped when they are status markers under
                            // iscompletedir or match a pattern in the dirlist exclude list
                            // (compared upper-cased); a skipped directory is not counted in dirs.
                            bool recurse = true;

                            // do not search for size in completing or complete dirs
                            if (_entry.iscompletedir == true)
                            {
                                // dir contain completestring
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.completestring) ||
                                    System.Text.RegularExpressions.Regex.IsMatch(dirname, _entry.incompletestring))
                                {
                                    recurse = false;
                                }
                            }

                            // do not search in dirs in dirlist exclude dir list
                            for (int j = 0; j < excludelist.dirlistexdirs.Count; j++)
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(dirname.ToUpper(),
                                    ((BaseList.DirListExcludeDir)excludelist.dirlistexdirs[j]).dir.ToUpper()) == true)
                                {
                                    recurse = false;
                                }
                            }

                            // search for size in dir
                            if (recurse == false)
                                continue;

                            dirs++;

                            // The nested call shares the success flag; a nested rejection does not
                            // stop the outer walk, which sets success true when it completes, and
                            // only a false return ends it.
                            if (DirSize(dir + "/" + dirname, ref size, ref files, ref dirs, ref success) == false)
                                return false; // error occured
                        }

                        // handle file
                        else if (args[0][0] != 'd')
                        {
                            files++;
                            // The fifth listing field is the size; a value Convert.ToInt64 cannot
                            // parse throws and the method returns false.
                            size += Convert.ToInt64(args[4]);
                        }
                    }
                }

                success = true;
                return true;
            }

            catch (Exception e)
            {
                Exception("Ftp DirSize: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// close ftp socket
        /// </summary>
        public void Logoff()
        {
            // QUIT is sent only while connected and its reply is not read; the socket is closed in
            // either case, so calling this when already disconnected only closes cs.
            try
            {
                if (_connected == true)
                    WriteLine("QUIT");

                _connected = false;
                cs.Close();
            }

            catch (Exception e)
            {
                Exception("Ftp LogOff: " + e.Message);
                _connected = false;
            }
        }

        /// <summary>
        /// class destructor
        /// </summary>
        ~Ftp()
        {
            // Runs on the finalizer thread and sends QUIT if the connection is still marked as
            // open, then closes the socket.
            try
            {
                Logoff();
            }

            catch (Exception e)
            {
                Exception("Ftp destructor: " + e.Message);
            }
        }
    }
}
