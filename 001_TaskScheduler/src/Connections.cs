/*
 * Reads the recipe records from dbo.ControlEvent and stores alarms in dbo.Alarm, both in database
 * ep5BAStest (db/ep5BAStest.sql). jsonPath is the prefix of the production-stats file.
 */
using Microsoft.Data.SqlClient;

namespace TaskScheduler
{
    internal class Connections
    {
        /// <summary>
        /// In SqlClient, "Server = ." names the local default instance, and SSPI signs in as the
        /// Windows account the process runs under.
        /// </summary>
        const string connectionString = "Server = .; Database = ep5BAStest; Integrated Security = SSPI; TrustServerCertificate = true";

        public static string jsonPath = "TaskScheduler";

        /// <summary>
        /// Reads every row of ControlEvent for every recipe, sorted by doDayOfWeek and then by
        /// earlyBound. Each direct cast throws if the column is NULL, because the reader then gives
        /// DBNull, or if the column holds another type; for example, tinyint must arrive as byte.
        /// </summary>
        public static List<Program.Task> DeserializeRecipeFromDB()
        {
            List<Program.Task> tasks = new List<Program.Task>();
            using SqlConnection conn = new SqlConnection(connectionString);
            conn.Open();
            using (SqlCommand command = new SqlCommand("select * from dbo.ControlEvent order by doDayOfWeek, earlyBound", conn))
            {
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Program.Task is a struct, because its fields are assigned on an unassigned
                    // local. All eight fields must therefore be set before Add compiles, so a new
                    // field needs a line here.
                    Program.Task task;
                    task.recipeID = (int)reader["recipeID"];
                    task.channelNmbr = (int)reader["channelNmbr"];
                    task.doDayOfWeek = (byte)reader["doDayOfWeek"];
                    // A SQL time column arrives as a TimeSpan. TimeOnly.FromTimeSpan throws for a
                    // negative span or one of a day or more.
                    task.earlyBound = TimeOnly.FromTimeSpan((TimeSpan)reader["earlyBound"]);
                    task.laterBound = TimeOnly.FromTimeSpan((TimeSpan)reader["laterBound"]);
                    task.digitalValue = (byte)reader["digitalValue"];
                    task.notes = (string)reader["notes"];
                    task.status = (byte)reader["status"];
                    tasks.Add(task);
                }
                reader.Close();
            }
            conn.Close();
            return tasks;
        }

        /// <summary>
        /// Stores 0 as both recipeID and channelNmbr.
        /// </summary>
        public static void StoreAlarm(string alarmText) => StoreAlarm(alarmText, 0, 0);

        public static void StoreAlarm(string alarmText, int recipeID, int channelNmbr)
        {
            using SqlConnection conn = new SqlConnection(connectionString);
            conn.Open();
            using (SqlCommand command = new SqlCommand(
                "insert into dbo.Alarm (alarmTime, alarmText, recipeID, channelNmbr) values (@alarmTime, @alarmText, @recipeID, @channelNmbr)", conn))
            {
                // The alarm is stamped with the local clock, not UTC.
                command.Parameters.AddWithValue("@alarmTime", DateTime.Now);
                command.Parameters.AddWithValue("@alarmText", alarmText);
                command.Parameters.AddWithValue("@recipeID", recipeID);
                command.Parameters.AddWithValue("@channelNmbr", channelNmbr);
                // Each alarm opens and closes its own connection, and any SQL error reaches the
                // caller.
                command.ExecuteNonQuery();
            }
            conn.Close();
        }
    }
}
