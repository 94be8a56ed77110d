/*
 * Wraps every SQLite access used by the business layers, opening a fresh connection from
 * Config.ConnectionString for each call and closing it before returning. SQLiteCallbQuary fills a
 * DataTable from a query or batch, SQLiteboolCallQuary returns ExecuteNonQuery's changed-row
 * count, and SQLiteCallbQuaryWithBoolStatus does the same inside a transaction; each has an
 * overload that binds SQLiteParameter values. None of them throws to the caller: exceptions are
 * logged with their stack trace, and a default result comes back instead, which is an empty or
 * partly filled DataTable, 0, or -1 respectively. Only the DataTable overloads hold the shared
 * lock while they run.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace engineeringTool.BusinessL
{
    public static class DataLayer
    {
        /// <summary>
        /// Shared by both SQLiteCallbQuary overloads so only one of them talks to the database at a
        /// time across threads; the non-query methods do not take it.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// This fuction is use for insert,update and delete on Sqlite database.
        /// </summary>
        /// <param name="Quary"></param>
        /// <returns></returns>
        public static DataTable SQLiteCallbQuary(string Quary)
        {
            // Created before the lock so the caller always gets a non-null table, even when
            // opening the connection fails.
            DataTable dt = new DataTable();
            lock (locker)
            {
                try
                {

                    using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                    {
                        myConnection.Open();
                        using (SQLiteCommand myCommand = new SQLiteCommand(Quary, myConnection))
                        {
                            SQLiteDataAdapter SA = new SQLiteDataAdapter(myCommand);
                            // Fill runs the whole command text; callers rely on this to pass
                            // batches such as delete, insert, then select last_insert_rowid, and
                            // read the selected row back.
                            SA.Fill(dt);
                            SA.Dispose();
                            myCommand.Dispose();
                        }
                        myConnection.Close();
                        myConnection.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    // Only the stack trace is logged, not the message, and the error is not passed
                    // on, so callers cannot tell a failure from a query that matched nothing.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
                }
            }
            return dt;
        }

        public static DataTable SQLiteCallbQuary(string Quary, params SQLiteParameter[] parameters)
        {
            DataTable dt = new DataTable();
            lock (locker)
            {
                try
                {
                    using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                    {
                        myConnection.Open();
                        using (SQLiteCommand myCommand = new SQLiteCommand(Quary, myConnection))
                        {
                            // A null params array, as from passing null explicitly, is skipped so
                            // the command runs with no bound values.
                            if (parameters != null)
                            {
                                myCommand.Parameters.AddRange(parameters);
                            }
                            SQLiteDataAdapter SA = new SQLiteDataAdapter(myCommand);
                            SA.Fill(dt);
                            SA.Dispose();
                            myCommand.Dispose();
                        }
                        myConnection.Close();
                        myConnection.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
                }
            }
            return dt;
        }

        public static int SQLiteboolCallQuary(string query)
        {
            // 0 is returned both for a statement that changed no rows and for any failure, since
            // the catch leaves it untouched.
            int res = 0;
            try
            {
                using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                {
                    myConnection.Open();
                    using (SQLiteCommand myCommand = new SQLiteCommand(query, myConnection))
                    {
                        res = myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    myConnection.Close();
                    myConnection.Dispose();
                }
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
            }
            return res;
        }

        public static int SQLiteboolCallQuary(string query, params SQLiteParameter[] parameters)
        {
            int res = 0;
            try
            {
                using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                {
                    myConnection.Open();
                    using (SQLiteCommand myCommand = new SQLiteCommand(query, myConnection))
                    {
                        if (parameters != null)
                        {
                            // Parameters are attached before execution; their names must match the
                            // @-placeholders in the query text.
                            myCommand.Parameters.AddRange(parameters);
                        }
                        res = myCommand.ExecuteNonQuery();
                        myCommand.Dispose();
                    }
                    myConnection.Close();
                    myConnection.Dispose();
                }
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
            }
            return res;
        }

        public static int SQLiteCallbQuaryWithBoolStatus(string query)
        {
            // Starts at -1 so a failure can be told apart from a successful statement that
            // affected 0 rows.
            int res = -1;

            try
            {
                using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                {
                    myConnection.Open();
                    using (SQLiteCommand myCommand = new SQLiteCommand(myConnection))
                    {
                        // If ExecuteNonQuery throws, Commit is never reached and disposing the
                        // transaction rolls it back, so a partial multi-statement change is not
                        // kept.
                        using (SQLiteTransaction transaction = myConnection.BeginTransaction())
                        {

                            myCommand.CommandText = query;
                            int count = myCommand.ExecuteNonQuery();
                            transaction.Commit();
                            // res is set only after Commit succeeds, so a failed commit still
                            // returns -1.
                            res = count;
                        }
                        myCommand.Dispose();
                    }
                    myConnection.Close();
                    myConnection.Dispose();
                }
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
            }
            return res;
        }

        public static int SQLiteCallbQuaryWithBoolStatus(string query, params SQLiteParameter[] parameters)
        {
            int res = -1;

            try
            {
                using (SQLiteConnection myConnection = new SQLiteConnection(Config.ConnectionString()))
                {
                    myConnection.Open();
                    using (SQLiteCommand myCommand = new SQLiteCommand(myConnection))
                    {
                        using (SQLiteTransaction transaction = myConnection.BeginTransaction())
                        {
                            // The text is set after the transaction has started, and parameters
                            // are bound the same way as in the other overloads.
                            myCommand.CommandText = query;
                            if (parameters != null)
                            {
                                myCommand.Parameters.AddRange(parameters);
                            }
                            int count = myCommand.ExecuteNonQuery();
                            transaction.Commit();
                            res = count;
                        }
                        myCommand.Dispose();
                    }
                    myConnection.Close();
                    myConnection.Dispose();
                }
            }
            catch (Exception exception)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + exception.StackTrace);
            }
            return res;
        }
    }
}
