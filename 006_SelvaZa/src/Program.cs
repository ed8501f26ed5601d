/*
 * Reads the control events of one recipe from SQL Server and prints each as a timed line giving
 * its channel, ON/OFF and active state, then prints how many rows there were. All the work is in
 * Main, in this order: open the connection, run one parameterised query, walk the reader once,
 * close it, then print the total.
 */
using System;
using Microsoft.Data.SqlClient;

namespace SelvaZa
{
    class Program
    {
        static void Main(string[] args)
        {
            Boolean verbose = true;
            String runStatus;
            String lineFormat;
            String desiredValue = "";
            // Bound as a query parameter rather than joined into the SQL text.
            String recipeID = "1";

            int i, j;
            DateTime doAt, resumeAt, pauseAt;
            int timeOffset;

            int timingInPause;
            Boolean digValue;
            String status;
            short statusValue;
            int channelNmbr;
            int cnt = 0;

            using SqlConnection cnn = new SqlConnection("Server = .; Database = ep5BAStest; Integrated Security = SSPI; TrustServerCertificate = true");
            // "Server = ." is the local default instance, and Integrated Security logs in as the
            // Windows account running the program.
            cnn.Open();

            // Rows come back in doAt order, so the printed steps are chronological.
            using (SqlCommand cmdControlEvent = new SqlCommand("select * from dbo.ControlEvent where recipeID = @recipeID order by recipeID, doAt", cnn))
            {                   
                cmdControlEvent.Parameters.AddWithValue("@recipeID", recipeID);
                SqlDataReader rd = cmdControlEvent.ExecuteReader();
                {
                    while (rd.Read())
                    {
                        // Each cast throws if the column is NULL or of another type.
                        i = (int)rd["recipeID"];
                        doAt = (DateTime)rd["doAt"];
                        channelNmbr = (int)rd["channelNmbr"];
                        digValue = (Boolean)rd["digitalValue"];
                        // The status column must come back as a tinyint, because unboxing to byte
                        // fails on any other type or on DBNull.
                        statusValue = (byte)rd["status"];
                        // When verbose is false, rows are only counted.
                        if (verbose == true)
                        {
                            if (digValue == true)
                                desiredValue = "ON";
                            else
                                desiredValue = "OFF";
                            // Only 1 means active; 0, 2 or any other value prints "inactive".
                            if (statusValue == 1)
                                runStatus = "active";
                            else 
                                runStatus = "inactive";

                            lineFormat = "do at {0}\tchannel {1}\t{2}\t{3}";
                            // "HH" gives a 24-hour hour, so 13:05 prints as 13:05.
                            Console.WriteLine(lineFormat, doAt.ToString("yyyy-MM-dd HH:mm:ss.fff"), channelNmbr, desiredValue, runStatus);
                        }

                        // Accumulate row-count so we can report how many rows were returned
                        cnt++;
                    }

                    // Close the data reader
                    rd.Close();

                    // cnt is a local, so it can still be reported after closing.
                    cnn.Close();

                    // Report total row-count
                    Console.WriteLine("This recipe contains {0} steps.", cnt);
                }
            }
        }
    }
}
