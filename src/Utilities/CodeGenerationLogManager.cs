using System;
using System.Collections.Generic;
using System.IO;
using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
using torneTec.Veos.Common.Libraries.BuilderTypes.Output;

namespace torneTec.Veos.Common.Libraries.CodeGenerationBase.Utilities
{
    /// <summary>
    /// Writes the log messages of the code generators into log files within their target directories.
    /// </summary>
    public static class CodeGenerationLogManager
    {
        /// <summary>
        /// The file extension (including a leading dot) of code generation log files.
        /// </summary>
        private const string LogFileExtension = ".log";

        /// <summary>
        /// Stores the log file paths of the registered code generators.
        /// </summary>
        private static readonly IDictionary<ICodeGenerator, string> logFiles = new Dictionary<ICodeGenerator, string>();

        /// <summary>
        /// Writes a message into the log files of all registered code generators.
        /// </summary>
        /// <param name="message">The message to write.</param>
        /// <param name="verbosity">The verbosity level of the message.</param>
        public static void LogMessage(string message, VerbosityLevel verbosity = VerbosityLevel.Maximum)
        {
            // Each registered generator gets its own copy of the message. With none registered,
            // the message is dropped.
            foreach (string logFile in logFiles.Values)
            {
                WriteLine(logFile, message, verbosity);
            }
        }

        /// <summary>
        /// Writes a message into the log file of the given code generator, if it is registered.
        /// </summary>
        /// <param name="source">The code generator the message belongs to.</param>
        /// <param name="message">The message to write.</param>
        /// <param name="verbosity">The verbosity level of the message.</param>
        public static void LogMessage(ICodeGenerator source, string message, VerbosityLevel verbosity)
        {
            string logFile;
            // A generator that was never registered, or was unregistered, loses its messages
            // silently. A null source makes the dictionary lookup throw.
            if (logFiles.TryGetValue(source, out logFile))
            {
                WriteLine(logFile, message, verbosity);
            }
        }

        /// <summary>
        /// Registers a log file for the given code generator within its target directory.
        /// </summary>
        /// <param name="source">The code generator to register.</param>
        /// <param name="targetDirectory">The directory that receives the log file.</param>
        public static void RegisterLogWriter(ICodeGenerator source, string targetDirectory)
        {
            // The directory is created at registration so that later appends don't fail on a
            // missing directory. An existing directory is left as it is.
            Directory.CreateDirectory(targetDirectory);

            // The file is named after the generator's runtime type, so a type Foo writes to
            // Foo.log. Two generators of one type with the same target directory append to the
            // same file. Registering the same generator again replaces its previous path.
            logFiles[source] = Path.Combine(targetDirectory, source.GetType().Name + LogFileExtension);
        }

        /// <summary>
        /// Stops writing the messages of the given code generator into its log file.
        /// </summary>
        /// <param name="source">The code generator to unregister.</param>
        public static void UnregisterLogWriter(ICodeGenerator source)
        {
            logFiles.Remove(source);
        }

        /// <summary>
        /// Unregisters the log files of all code generators.
        /// </summary>
        public static void Reset()
        {
            // Only the stored paths are forgotten; log files already written stay on disk.
            logFiles.Clear();
        }

        /// <summary>
        /// Appends a message line to a log file.
        /// </summary>
        /// <param name="logFile">The path of the log file.</param>
        /// <param name="message">The message to write.</param>
        /// <param name="verbosity">The verbosity level of the message.</param>
        private static void WriteLine(string logFile, string message, VerbosityLevel verbosity)
        {
            // Each call opens, appends to and closes the file, creating it if needed. Lines look
            // like "yyyy-MM-dd HH:mm:ss [Maximum] text" in local time, with the level written as
            // its enum name. No level is filtered out.
            File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}", DateTime.Now, verbosity, message, Environment.NewLine));
        }
    }
}
