/*
 * Appends timestamped lines to SPALogFile.txt in the current working directory through one lazily
 * created shared instance. The first read of Instance opens the file in append mode and writes a
 * start line. LogMessage prefixes the current time and LogMessageBlank writes the value unchanged.
 * SetInstance replaces the shared object, so later Instance reads return that value instead.
 */
using System;
using System.IO;
using System.Linq;

namespace SPA
{
    /* LogFileWriter  */
    public class LogWriter
    {
        private static LogWriter m_LogWriter;
        public FileStream m_LogStream;
        public StreamWriter m_LogMessageWriter;
        public string m_LogName;
        public DateTime dt = System.DateTime.Now;

        private LogWriter()
        {
            m_LogName = System.IO.Directory.GetCurrentDirectory() + "\\SPALogFile.txt";
            if (m_LogName.Length != 0)
            {
                m_LogStream = new FileStream(m_LogName, FileMode.Append, FileAccess.Write);
                m_LogMessageWriter = new StreamWriter(m_LogStream);
            }
            m_LogMessageWriter.WriteLine(System.DateTime.Now.ToString() + ":Start Application");
        }
        /* writes message into the file  */
        public void LogMessage<T>(T message)
        {
            m_LogMessageWriter.WriteLine(System.DateTime.Now.ToString() + ":" + message);
        }
        public void LogMessageBlank<T>(T message)
        {
            m_LogMessageWriter.WriteLine((message));
        }
        /* closes both the filestream and streamwriter  */
        public void CloseFile()
        {
            // The writer is closed before the stream so its buffered text is flushed into the
            // stream while the stream is still open.
            m_LogMessageWriter.Close();
            m_LogStream.Close();
        }
        public static LogWriter Instance
        {
            get
            {
                if (m_LogWriter == null)
                {
                    m_LogWriter = new LogWriter();
                }
                return m_LogWriter;
            }

        }
        public static LogWriter SetInstance
        {
            set
            {
                m_LogWriter = value;
            }
        }
    }
}
