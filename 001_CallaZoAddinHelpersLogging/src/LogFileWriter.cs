/*
 * Appends timestamped, level-tagged lines to one text file per day under a Logging folder in the
 * temp directory. The static constructor fixes the path once per process, creates the folder and
 * writes a header line, so whichever member is used first triggers it. Every level method funnels
 * into WriteLog, which reopens the file in append mode under a shared lock for each line and
 * swallows any failure. LogMeasureProperties walks an object's public properties by reflection and
 * hands properties named CenterPoint and SelectedHoleInfo to helpers that indent nested values one
 * level deeper.
 */
using System;
using System.IO;

namespace CallaZo.AddinHelpers.Logging
{
    public static class LogFileWriter
    {
        /// <summary>
        /// Set once in the static constructor, so a process still running after midnight keeps
        /// writing to the file named for the day it started.
        /// </summary>
        private static readonly string logFilePath;
        /// <summary>
        /// Serializes writes from threads inside this process only; the lock does nothing for other
        /// processes appending to the same daily file.
        /// </summary>
        private static readonly object lockObject = new object();

        public static string LogFilePath => logFilePath;

        static LogFileWriter()
        {
            // Generate daily log file name
            string date = DateTime.Now.ToString("yyyy-MM-dd");
            // One file per calendar day, e.g. InventorCallaZoAddIn_2024-03-05.log; every process
            // that starts on the same day appends to the same file.
            string fileName = $"InventorCallaZoAddIn_{date}.log";
            string directory = Path.Combine(Path.GetTempPath(), "Logging");

            // Must stay assigned before the header write below: WriteLog reads this field, and
            // with a null path it would throw inside its own try and the header line would be
            // silently lost.
            logFilePath = Path.Combine(directory, fileName);

            // Ensure directory exists
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Initialize log file with header
            WriteLog("INFO", $"=== Log initialized at {logFilePath} ===");
        }

        /// <summary>
        /// Write, LogMessage and LogInfo produce identical INFO entries; only LogDebug, LogWarning
        /// and LogError change the level tag.
        /// </summary>
        public static void Write(string message)
        {
            WriteLog("INFO", message);
        }

        public static void LogDebug(string message)
        {
            WriteLog("DEBUG", message);
        }

        public static void LogMessage(string message)
        {
            WriteLog("INFO", message);
        }

        public static void LogInfo(string message)
        {
            WriteLog("INFO", message);
        }

        public static void LogWarning(string message)
        {
            WriteLog("WARNING", message);
        }

        public static void LogError(string message)
        {
            WriteLog("ERROR", message);
        }

        /// <summary>
        /// Log all properties of a measurement data object
        /// </summary>
        public static void LogMeasureProperties(object data)
        {
            try
            {
                // A null argument throws here and is turned into a single ERROR line by the catch
                // below, so the start and end markers are not written.
                var dataType = data.GetType();
                WriteLog("INFO", $"=== Measurement Data ({dataType.Name}) ===");

                // Use reflection to get all properties
                foreach (var prop in dataType.GetProperties())
                {
                    // An exception from any getter, such as on an indexed property, ends the whole
                    // dump: the remaining properties and the end marker are skipped and one ERROR
                    // line is written instead.
                    var value = prop.GetValue(data);

                    // The null test comes before the name checks, so the helpers below never
                    // receive a null object.
                    if (value is null)
                    {
                        WriteLog("INFO", $"  {prop.Name}: null");
                    }
                    // Handle Point3D specially to show X, Y, Z properties
                    else if (prop.Name == "CenterPoint")
                    {
                        // The match is by property name only, not type, so any non-null property
                        // called CenterPoint gets its own public properties listed one level
                        // deeper.
                        LogPoint3D(prop.Name, value);
                    }
                    // Handle complex objects like HoleInfo
                    else if (prop.Name == "SelectedHoleInfo")
                    {
                        LogHoleInfo(prop.Name, value);
                    }
                    else
                    {
                        // Interpolation uses the value's ToString, so a collection or class
                        // without an override prints its type name rather than its contents.
                        WriteLog("INFO", $"  {prop.Name}: {value}");
                    }
                }

                WriteLog("INFO", "=== End Measurement Data ===");
            }
            catch (Exception ex)
            {
                WriteLog("ERROR", $"Failed to log measurement properties: {ex.Message}");
            }
        }

        /// <summary>
        /// Log Point3D coordinates with descriptive labels
        /// </summary>
        private static void LogPoint3D(string propertyName, object point3D)
        {
            try
            {
                var pointType = point3D.GetType();
                WriteLog("INFO", $"  {propertyName}:");

                foreach (var prop in pointType.GetProperties())
                {
                    object? value = prop.GetValue(point3D);
                    WriteLog("INFO", $"    {prop.Name}: {value}");
                }
            }
            catch (Exception ex)
            {
                WriteLog("ERROR", $"Failed to log Point3D: {ex.Message}");
            }
        }

        /// <summary>
        /// Log HoleInfo object with descriptive structure
        /// </summary>
        private static void LogHoleInfo(string propertyName, object holeInfo)
        {
            try
            {
                var holeInfoType = holeInfo.GetType();
                WriteLog("INFO", $"  {propertyName}:");

                foreach (var prop in holeInfoType.GetProperties())
                {
                    var value = prop.GetValue(holeInfo);

                    if (value is null)
                    {
                        WriteLog("INFO", $"    {prop.Name}: null");
                    }
                    // Handle HoleData specially
                    else if (prop.Name == "HoleData")
                    {
                        // LogHoleData writes its own fixed-indent header, so no line naming the
                        // property is written here.
                        LogHoleData(value);
                    }
                    // Handle HoleElementsInfo list specially
                    else if (prop.Name == "HoleElementsInfo")
                    {
                        var elementList = value as System.Collections.IEnumerable;
                        if (elementList is not null)
                        {
                            LogHoleElementsList(elementList);
                        }
                        else
                        {
                            // Reached when a HoleElementsInfo value is not enumerable; it is then
                            // printed like any other property.
                            WriteLog("INFO", $"    {prop.Name}: {value}");
                        }
                    }
                    else
                    {
                        WriteLog("INFO", $"    {prop.Name}: {value}");
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("ERROR", $"Failed to log HoleInfo: {ex.Message}");
            }
        }

        /// <summary>
        /// Log HoleData object with descriptive structure
        /// </summary>
        private static void LogHoleData(object holeData)
        {
            try
            {
                var holeDataType = holeData.GetType();
                WriteLog("INFO", "    HoleData:");

                foreach (var prop in holeDataType.GetProperties())
                {
                    var value = prop.GetValue(holeData);
                    if (value is not null)
                    {
                        // Collections are left out, but strings are kept even though they are
                        // enumerable; the test uses the declared type, so a string held in an
                        // object-typed property would be dropped. Null values are also skipped
                        // without any line, unlike the other helpers.
                        bool isCollection = value is System.Collections.IEnumerable && prop.PropertyType != typeof(string);

                        if (!isCollection)
                        {
                            WriteLog("INFO", $"      {prop.Name}: {value}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("ERROR", $"Failed to log HoleData: {ex.Message}");
            }
        }

        /// <summary>
        /// Log list of HoleElementInfo objects
        /// </summary>
        private static void LogHoleElementsList(System.Collections.IEnumerable elements)
        {
            try
            {
                WriteLog("INFO", "    HoleElementsInfo:");
                // The index advances for null elements too, so printed indexes match list
                // positions: a list of a, null, b logs entries [0] and [2].
                int index = 0;

                foreach (var element in elements)
                {
                    if (element is not null)
                    {
                        var elementType = element.GetType();
                        WriteLog("INFO", $"      [{index}]:");

                        foreach (var prop in elementType.GetProperties())
                        {
                            var value = prop.GetValue(element);
                            WriteLog("INFO", $"        {prop.Name}: {value}");
                        }
                    }
                    index++;
                }
            }
            catch (Exception ex)
            {
                WriteLog("ERROR", $"Failed to log HoleElementsList: {ex.Message}");
            }
        }


        /// <summary>
        /// Write log entry with timestamp and type
        /// </summary>
        private static void WriteLog(string logType, string message)
        {
            try
            {
                // Taken from the stored path, so the folder name cannot drift from the file name.
                string directory = Path.GetDirectoryName(logFilePath)!;

                // Recreates the folder if it was deleted after startup.
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                lock (lockObject)
                {
                    // Opening in append mode and disposing after each line flushes every entry at
                    // once, at the cost of reopening the file for each call.
                    using (var writer = new StreamWriter(logFilePath, true))
                    {
                        // Each line has the form of date, time with milliseconds, the level in
                        // brackets, then the message.
                        writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{logType}] {message}");
                    }
                }
            }
            catch (Exception)
            {
                // Silently fail to avoid breaking the application
            }
        }
    }
}
