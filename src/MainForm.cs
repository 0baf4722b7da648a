/*
 * A Windows Forms tool that upgrades a Firebird database together with the program and report
 * files that go with it. The user picks the database file and any file inside the program folder,
 * and the update button then makes sure the database has a BASEVERSION table (running the zero
 * scripts if not), resets each table's ID generator to its highest ID plus one, and calls
 * updateDbFromDir. That method compares the stored version with the VERSION entry of the
 * application config, backs up the target files into an archive folder beside the executable,
 * copies new reports and program files, and runs the scripts. If any step fails it copies the
 * archive back; on success it records the next version. Every database call builds its own
 * connection through configConnection, and the source folders lib, scripts, reports, zero and
 * archive are all resolved relative to the running executable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;

namespace UpdateDB_WC
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// получить список всех таблиц, в которых есть поле ID
        /// </summary>
        protected const string sqltextForGetAllTable = @"select s.tablename from SQLFIELDSINFOARRAY s group by s.tablename";

        /// <summary>
        /// Filled by the two file pickers. btnUpdate_Click refuses to start while the database path
        /// or the program folder is still empty.
        /// </summary>
        private string dbTargetFileName = null;
        /// <summary>
        /// Full path of the file picked in the program folder; it is only shown in the text box,
        /// while the update itself works from libTargetDirName.
        /// </summary>
        private string libTargetFileName = null;
        /// <summary>
        /// Folder of the picked database file, set only when that file exists.
        /// </summary>
        private string dbTargetDirName = null;
        /// <summary>
        /// Folder of the picked program file, set only when that file exists; it is the copy target
        /// for lib files and the base for the report destination.
        /// </summary>
        private string libTargetDirName = null;
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the whole update: both pickers must have been used first, then the missing-version
        /// check, the generator reset and updateDbFromDir follow in that order.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The executable's folder is the root for every source folder used by the update.
            System.IO.FileInfo fi=new FileInfo(Application .ExecutablePath);
            string pathToSrcLib = fi.DirectoryName + "\\lib";
            string pathToScripts = fi.DirectoryName + "\\scripts";
            string pathToSrcReport = fi.DirectoryName + "\\reports";

            if (string.IsNullOrEmpty(dbTargetFileName))
            {
                MessageBox.Show("Не указана база данных для обновления");
                return;
            }
            if (string.IsNullOrEmpty(libTargetDirName))
            {
                MessageBox.Show("Не указана программа для обновления");
                return;
            }
            DirectoryInfo dirPotok = new DirectoryInfo(libTargetDirName);
            // For a program folder D:\Apps\Prog the root is D:\ and the name is Prog, so reports
            // go to a Repfiles\Prog folder under a fixed directory on D:\.
            string pathToDestReport = dirPotok.Root + "_Delphin" + "\\Repfiles\\" + dirPotok.Name;

            FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
            // This connection is only handed to isExistsTable; later steps open their own.
            configConnection(dbTargetFileName, fbcsbConnect);
            FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());


            //проверка наличия таблицы базовых обновлений
            if ( !Delphin.DataModels.DataModel.isExistsTable(con, "BASEVERSION")) 
            {
                // The zero scripts run only when BASEVERSION is absent; whether they succeed or
                // not, the update goes on to the generator step.
                MessageBox.Show("Выбранная база не имеет версии.Нужно выполнить все обновления, начиная с нуля", "ВНИМАНИЕ!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                //выполнить скрипты из папки zero
                bool result = executeUpdateScripts(dbTargetFileName, fi.DirectoryName + "\\zero");
                if (result)
                {
                    MessageBox.Show("Нулевое обновление для выыбранной базы выполнено успешно.", "ВНИМАНИЕ!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }


            // устанавливаем всем генераторам значение генератор.GENID+1
            fbcsbConnect = setAllGenerators(fbcsbConnect);


            
            // Nothing is copied or run here unless the version check inside passes.
            updateDbFromDir(dbTargetFileName, pathToScripts, pathToSrcLib, libTargetDirName, pathToSrcReport, pathToDestReport);
            MessageBox.Show("Операция завершена");

        }

        /// <summary>
        /// устанавливаем всем генераторам значение генератор.GENID+1
        /// </summary>
        /// <param name="fbcsbConnect"></param>
        /// <returns></returns>
        private FbConnectionStringBuilder setAllGenerators(FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect)
        {
            // For each table name it builds a fresh connection, reads the highest ID plus one and
            // sets that table's generator. Errors from all tables are collected and shown in one
            // message box, and the builder from the last iteration is returned, or the one passed
            // in when no tables are found.
            IList<string> errors = new List<string>();
            ArrayList alTable = getListAllTable();
            for (int i = 0; i < alTable.Count; i++)
            {
                 fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
                configConnection(dbTargetFileName, fbcsbConnect);
                FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());
                // The name is upper-cased once and used both for the ID column in the max query
                // and for the generator name.
                string newGenValue = getMaxValueIdForTable(alTable[i].ToString().ToUpper());
                IList<string> tableErrors;
                setGeneratorValue(con, alTable[i].ToString().ToUpper(), newGenValue, out tableErrors);
                foreach (string s in tableErrors)
                {
                    errors.Add(s);
                }


            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Все генераторы всех таблицы установлены (обработано " + alTable.Count.ToString() + " таблиц).");
            if ((errors != null) && (errors.Count > 0))
            {
                sb.AppendLine("Всего ошибок " + errors.Count.ToString() + " :");
                foreach (string s in errors)
                {
                    sb.AppendLine(s);
                }
            }
            MessageBox.Show(sb.ToString());

            return fbcsbConnect;
        }

        /// <summary>
        /// получить список всех таблиц
        /// </summary>
        /// <returns></returns>
        private ArrayList getListAllTable()
        {
            // Reads one TABLENAME per row; the query groups by table name, so each name appears
            // once. The reader and connection are closed only when a reader was created.
            ArrayList al = new ArrayList();
            Delphin.DataModels.ParamValues paramValues = new Delphin.DataModels.ParamValues();

            FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
            configConnection(dbTargetFileName, fbcsbConnect);
            FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());

            FirebirdSql.Data.FirebirdClient.FbDataReader fbDR = null;
            try
            {
                Delphin.DataModels.DataModel.configReaderForSelect(con, sqltextForGetAllTable, ref paramValues, ref fbDR);
                if (fbDR != null)
                {
                    while (fbDR.Read())
                    {
                        al.Add(Delphin.DataModels.DefaultSqlTxts.getValue(fbDR, "TABLENAME", ""));
                    }
                }
            }
            finally
            {
                if (fbDR != null)
                {
                    fbDR.Close();
                    con.Close();
                }
            }

            return al;
        }

        /// <summary>
        /// получить максимльное значение ID для таблицы, увеличенное на единицу
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        private string getMaxValueIdForTable(string tablename)
        {
            // The scalar helper writes into result by reference. If it leaves the string
            // untouched, the 10000 default becomes 10001; text that is not an integer makes
            // TryParse yield 0, so the result is 1. A maximum of 57 gives 58.
            string result = "10000";
            Delphin.DataModels.ParamValues paramValues = new Delphin.DataModels.ParamValues();

            FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
            configConnection(dbTargetFileName, fbcsbConnect);
            FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());

            // For table ORDERS the text is select max(ID_ORDERS) from ORDERS, so each listed table
            // must have an ID_ prefixed column named after it.
            Delphin.DataModels.DataModel.configReaderForScalar(con, "select max(ID_" + tablename + ") from  " + tablename, ref paramValues, ref result);
            int numb = 0;
            int.TryParse(result, out numb);
            numb++;
            result = numb.ToString();
            return result;
        }

        /// <summary>
        /// установить для таблицы значение генератора ID
        /// </summary>
        /// <param name="connect"></param>
        private static void setGeneratorValue(FirebirdSql.Data.FirebirdClient.FbConnection connect, string tablename, string newGenValue, out IList<string> errors)
        {
            // For table ORDERS and value 58 it runs SET GENERATOR GEN_ORDERS_ID TO 58. Failures of
            // the statement or the commit are returned as messages after a rollback; failures
            // while opening or beginning the transaction lie outside the try and reach the caller.
            // The connection is opened and closed here.
            errors = new List<string>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("SET GENERATOR GEN_" + tablename + "_ID TO " + newGenValue);
            FirebirdSql.Data.FirebirdClient.FbCommand command = new FirebirdSql.Data.FirebirdClient.FbCommand();
            connect.Open();
            FbTransaction tran = connect.BeginTransaction(System.Data.IsolationLevel.RepeatableRead);
            command.Connection = connect;
            command.Transaction = tran;

            command.CommandText = sb.ToString();
            try
            { 
                command.ExecuteNonQuery(); 
            tran.Commit();}
            catch ( Exception ex)
            {
                errors.Add(ex.Message);
                tran.Rollback();
            }
            finally { 
                connect.Close();
            }
        }

        /// <summary>
        /// обновление из базы
        /// </summary>
        /// <param name="pathToTrgetDb"></param>
        /// <param name="pathToScripts"></param>
        /// <param name="pathToSrcLib"></param>
        /// <param name="pathToDestLib"></param>
        private static void updateDbFromDir(string pathToTrgetDb, string pathToScripts, string pathToSrcLib, string pathToDestLib, string pathToSrcReport, string pathToDestReport)
        {
            bool result = true;
            string dataBaseVersion = string.Empty, updateVersion = string.Empty, dataBaseNextVersion = string.Empty;

            // On a version mismatch nothing is backed up, copied or run.
            if (!(checkDataBaseVersion(pathToTrgetDb, out dataBaseVersion, out updateVersion, out dataBaseNextVersion)))
            {
                MessageBox.Show("Обновление НЕ ВЫПОЛНЕНО. Текущая версия базы= " + dataBaseVersion + " Версия для обновления = " + updateVersion);
                result = false;
            }
            else
            {
                //делаем резервную копию
                FileInfo fi = new FileInfo(Application.ExecutablePath);
                // The archive holds lib, db and reports subfolders. copyAllFiles does not create
                // folders, so they must already exist or the backup fails; existing files of the
                // same name are overwritten by each run.
                string archivePath = fi.DirectoryName + "\\archive";
                result = copyAllFiles(pathToDestLib, archivePath + "\\lib", "*.*");
                FileInfo fiTrget = new FileInfo(pathToTrgetDb);
                // Every .gdb file in the database's folder is archived, not only the target
                // database.
                result &= copyAllFiles(fiTrget.DirectoryName, archivePath + "\\db", "*.gdb");
                result &= copyAllFiles(pathToDestReport, archivePath + "\\reports", "*.*");
                if (!(result))
                {
                    MessageBox.Show("Ошибка при создании резервной копии данных. Выйдите из программы. Перезагрузите компьютер. И попробуйте еще раз.");
                    result = false;
                }
                else
                {
                    //копируем файлы dll и exe
                    result = updateReports(pathToSrcReport, pathToDestReport);

                    result &= updateLib(pathToSrcLib, pathToDestLib);

                    //запускаем скрипты на целевой базе
                    result &= executeUpdateScripts(pathToTrgetDb, pathToScripts);

                    if ( !(result))
                    {
                        //если ошибка затираем целевую базу сохраненной
                        fi = new FileInfo(Application.ExecutablePath);
                        archivePath = fi.DirectoryName + "\\archive";
                        // The restore copies the three archive groups back over the targets.
                        // Copying only overwrites, so files the update added that are missing from
                        // the archive stay in place.
                        result = copyAllFiles(archivePath + "\\lib", pathToDestLib, "*.*");
                        result = copyAllFiles(archivePath + "\\reports", pathToDestReport, "*.*");
                        fiTrget = new FileInfo(pathToTrgetDb);
                        result = copyAllFiles(archivePath + "\\db", fiTrget.DirectoryName, "*.gdb");

                        MessageBox.Show("Ошибка при выполнении Обновления. Выйдите из программы. Перезагрузите компьютер. И попробуйте еще раз.");
                        result = false;
                    }
                    else
                    {
                        //запись версии базы данных
                        FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
                        // The version written is the config entry's ProviderName, the one named as
                        // the target in the form title.
                        configConnection(pathToTrgetDb, fbcsbConnect);
                        FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());
                        // Parsed with a dot as the decimal separator, whatever the culture. When
                        // parsing fails, TryParse writes 0 rather than keeping the -1 start value,
                        // and 0 is recorded.
                        double nextVersion = -1;
                        double.TryParse(dataBaseNextVersion, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out nextVersion);
                        Delphin.DataModels.ParamValues paramValues = new Delphin.DataModels.ParamValues();
                        setVersionInDataBase(nextVersion, ref con, ref paramValues);

                    }
                }
            }
        }

        /// <summary>
        /// установка всех параметров Firebird
        /// </summary>
        /// <param name="pathToTrgetDb"></param>
        /// <param name="fbcsbConnect"></param>
        private static void configConnection(string pathToTrgetDb, FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect)
        {
            // Points the builder at a local server and the given database file, with fixed
            // credentials, SQL dialect 3 and the WIN1251 character set; every connection in the
            // class is built through this method.
            fbcsbConnect.DataSource = "localhost";
            fbcsbConnect.Database = pathToTrgetDb;
            fbcsbConnect.UserID = "SYSDBA";
            fbcsbConnect.Password = "masterkey";
            fbcsbConnect.Dialect = 3;
            fbcsbConnect.Charset = "WIN1251";
        }

        /// <summary>
        /// Copies every file from the lib folder beside the executable into the program folder,
        /// flat and overwriting.
        /// </summary>
        private static bool updateLib(string pathToSrcLib, string pathToDestLib)
        {
            //копируем файлы dll и exe
            return copyAllFiles(pathToSrcLib, pathToDestLib, "*.*");
        }

        /// <summary>
        /// Copies every report file into the report folder, flat and overwriting.
        /// </summary>
        private static bool updateReports(string pathToSrcReport, string pathToDestReport)
        {
            return copyAllFiles(pathToSrcReport, pathToDestReport, "*.*");

        }

        /// <summary>
        /// выполнить скрипты из папки в новой базе
        /// </summary>
        /// <param name="pathToTrgetDb"></param>
        /// <param name="pathToScripts"></param>
        private static bool executeUpdateScripts(string pathToTrgetDb, string pathToScripts)
        {
            // Runs every file in the folder, whatever its extension, in the order GetFiles returns
            // them; no sorting is done. A missing folder gives false and an empty one gives true.
            bool result = true;


            FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();
            configConnection(pathToTrgetDb, fbcsbConnect);

            DirectoryInfo dirScrp = new DirectoryInfo(pathToScripts);
            if (dirScrp.Exists)
            {
                FileInfo[] scriptFiles = dirScrp.GetFiles();

                for (int i = 0; i < scriptFiles.Length; i++)
                {
                    FileInfo fil = scriptFiles[i];

                    // ReadAllText reads UTF-8 unless a byte order mark says otherwise, so scripts
                    // must be saved that way.
                    string strSQLScript = File.ReadAllText(fil.FullName);

                    // Each script file gets its own connection. If opening fails, the method
                    // returns at once and the remaining scripts are not run.
                    FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());
                    try
                    {
                        con.Open();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Нет соединения с базой: проблема с ее местоположением");




                        result = false; return result;

                    }

                    try
                    {
                        // An error in one file is shown and marks the result false, but the loop
                        // moves on to the next file.
                        FbScript script = new FbScript(strSQLScript);
                        // Выполняем парсинг скрипта, заполняем коллекцию Results.
                        script.Parse();

                        // Создаем объект пакетного выполнения на соединении и добавляем в него разобранный скрипт:
                        FirebirdSql.Data.Isql.FbBatchExecution fbBat = new FirebirdSql.Data.Isql.FbBatchExecution(con);
                        fbBat.AppendSqlStatements(script);
                        // Запускаем выполнение скрипта командой Execute. При необходимости обработки ошибок передаем в качестве 1 параметра значение true.
                        fbBat.Execute(true);
                       
                    }
                    catch (Exception er)
                    {
                        MessageBox.Show("Ошибка в тексте файла " + fil.Name + "\n " + er.Message);
                        result = false;
                    }
                    finally
                    {
                        // Clearing all pools after each file means the next file starts on a new
                        // attachment rather than a pooled one.
                        con.Close();
                        FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
                      

                    }

                }
            }
            else { result = false; }
            return result;
        }



        /// <summary>
        /// Reads the VERSION entry of the application config: its ConnectionString is the version
        /// this update expects to find and its ProviderName the version it moves to. A missing
        /// entry makes this throw. If the stored version cannot be read, false is returned before
        /// any comparison.
        /// </summary>
        private static bool checkDataBaseVersion(string pathToTrgetDb, out string dataBaseVersion, out string updateVersion, out string NextVersion)
        {
            bool result = true;
            System.Configuration.ConnectionStringSettings cssUpdateVersion = System.Configuration.ConfigurationManager.ConnectionStrings["VERSION"];
            NextVersion = cssUpdateVersion.ProviderName;
            updateVersion = cssUpdateVersion.ConnectionString;
            dataBaseVersion = getDataBaseVersion(pathToTrgetDb, out result);


            if (!result) return result;

            //сравниваем версии
            double dupdateVersion = -1;
            double ddataBaseVersion = -1;
            // The config value is parsed with a dot separator, while the stored version below is
            // parsed with the machine's current culture. The two doubles must be exactly equal:
            // config 1.5 and stored 1.5 pass, stored 1.4 does not.
            double.TryParse(updateVersion, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dupdateVersion);
            double.TryParse(dataBaseVersion, out ddataBaseVersion);

            result = (ddataBaseVersion == dupdateVersion);

            return result;
        }

        /// <summary>
        /// Returns max(VERSION) from BASEVERSION as text, or an empty string with result false when
        /// the table is absent.
        /// </summary>
        private static string getDataBaseVersion(string pathToTrgetDb, out bool result)
        {
            result = true;
            string maxVersion = string.Empty;
            FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder fbcsbConnect = new FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder();

            configConnection(pathToTrgetDb, fbcsbConnect);

            FirebirdSql.Data.FirebirdClient.FbConnection con = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());

            //проверка наличия таблицы базовых обновлений
            if ( !Delphin.DataModels.DataModel.isExistsTable(con, "BASEVERSION")) 
            {
                MessageBox.Show("Выбранная база не имеет версии.Нужно выполнить все обновления, начиная с нуля", "ВНИМАНИЕ!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                maxVersion = string.Empty;
                result = false;
            }
            else
            {//получение номера версии
                // A second connection from the same builder runs the scalar query, and the pools
                // are then cleared.
                FirebirdSql.Data.FirebirdClient.FbConnection con2 = new FirebirdSql.Data.FirebirdClient.FbConnection(fbcsbConnect.ToString());
                string sql = @"select max(VERSION) from BASEVERSION";
                Delphin.DataModels.ParamValues paramValues = new Delphin.DataModels.ParamValues();
                Delphin.DataModels.DataModel.configReaderForScalar(con2, sql, ref paramValues, ref maxVersion);
                FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
            }

            return maxVersion;

        }

        /// <summary>
        /// Empties BASEVERSION and inserts a single row holding the version and today's date, in
        /// two separate transactions. Each commits only when executeModifySql reports success, and
        /// the connection is closed and its pool cleared after each. For 1.6 the text is 1.6 with a
        /// dot in every culture, and that text is returned.
        /// </summary>
        private static string setVersionInDataBase(double max, ref FirebirdSql.Data.FirebirdClient.FbConnection con, ref Delphin.DataModels.ParamValues paramValues)
        {
            string sql = @"delete from BASEVERSION";
            con.Open();
            FirebirdSql.Data.FirebirdClient.FbTransaction tran = con.BeginTransaction();
            if (Delphin.DataModels.DataModel.executeModifySql(ref con,ref tran,sql,ref paramValues ))
            {
                tran.Commit();
            }
            con.Close();
            FirebirdSql.Data.FirebirdClient.FbConnection.ClearPool(con);
            string version = max.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The date goes in as yyyy-MM-dd text, which the server reads the same in every culture.
            sql = @"insert into BASEVERSION (VERSION,DATEUPDATE) values(" + version + ",'" + DateTime.Now.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "')";
            con.Open();
            tran = con.BeginTransaction();
            if (Delphin.DataModels.DataModel.executeModifySql(ref con, ref tran, sql, ref paramValues))
            {
                tran.Commit();
            }
            con.Close();
            FirebirdSql.Data.FirebirdClient.FbConnection.ClearPool(con);

            return version;

        }

        /// <summary>
        /// копирует все файлы из одного каталога в другой
        /// возвращает true, если успешно
        /// </summary>
        /// <param name="pathToSrcDir">путь к источнику</param>
        /// <param name="pathToDestDir">путь к приемнику</param>
        private static bool copyAllFiles(string pathToSrcDir, string pathToDestDir, string filepattern)
        {
            // Copies only the files of the top folder that match the pattern, overwriting
            // same-named files. A missing source folder gives false and an empty one gives true.
            // Any exception stops the loop and gives false, leaving files already copied in place;
            // a missing destination folder ends this way as well.
            bool result = true;
            DirectoryInfo di = new DirectoryInfo(pathToSrcDir);
            if (di.Exists)
            {
                try
                {
                    FileInfo[] fi = di.GetFiles(filepattern);
                    for (int i = 0; i < fi.Length; i++)
                    {
                        FileInfo file = fi[i];
                        string pathToDestFile = System.IO.Path.Combine(pathToDestDir, file.Name);

                        file.CopyTo(pathToDestFile, true);

                    }
                }
                catch
                {
                    result = false;
                }
            }
            else { result = false; }
            return result;
        }

        /// <summary>
        /// The dialog is shared with btnLibDir_Click, so the filter is set again on each open. The
        /// path is stored even when the file does not exist, but its folder is kept only when it
        /// does.
        /// </summary>
        private void btnDbDir_Click(object sender, EventArgs e)
        {
            //Set the dafault file type and filter
            dlg.DefaultExt = ".*";
            dlg.Filter = "All files|*.*";

            //Display the dialog
            DialogResult dr = dlg.ShowDialog();

            //If all good, print the file name, populate textbox, and create object
            if (dr == DialogResult.OK ||
                dr == DialogResult.Yes)
            {
                dbTargetFileName = dlg.FileName;
                txtDbFilePath.Text = dbTargetFileName;

                FileInfo fi = new FileInfo(dbTargetFileName);
                if (fi.Exists)
                {
                    DirectoryInfo di = new DirectoryInfo(fi.DirectoryName);
                    if (di.Exists) 
                    {
                        dbTargetDirName = fi.DirectoryName;
                    }
                }
            }
        }

        /// <summary>
        /// выбор папки с программой
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLibDir_Click(object sender, EventArgs e)
        {
            //Set the dafault file type and filter
            dlg.DefaultExt = ".*";
            dlg.Filter = "All files|*.*";

            //Display the dialog
            DialogResult dr = dlg.ShowDialog();

            //If all good, print the file name, populate textbox, and create object
            if (dr == DialogResult.OK ||
                dr == DialogResult.Yes)
            {
                // The user picks any file inside the program folder. Only its folder is used for
                // the update, and a later pick of a file that does not exist keeps the earlier
                // folder.
                libTargetFileName = dlg.FileName;
                txtLibFileName.Text = libTargetFileName;

                FileInfo fi = new FileInfo(libTargetFileName);
                if (fi.Exists)
                {
                    DirectoryInfo di = new DirectoryInfo(fi.DirectoryName);
                    if (di.Exists)
                    {
                        libTargetDirName = fi.DirectoryName;
                    }
                }
            }

        }

        /// <summary>
        /// The title shows the config entry's ConnectionString as the starting version and its
        /// ProviderName as the target, the same values checkDataBaseVersion compares and writes; a
        /// missing VERSION entry makes loading throw.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            System.Configuration.ConnectionStringSettings cssUpdateVersion = System.Configuration.ConfigurationManager.ConnectionStrings["VERSION"];
            string version = cssUpdateVersion.ProviderName;
            string dataBaseVersion = cssUpdateVersion.ConnectionString;
            this.Text = "Обновление от версии " + dataBaseVersion + " до " + version;

        }

    }
}
