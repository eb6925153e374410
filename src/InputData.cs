using System;
using System.IO;

namespace SPA
{
    /// <summary>
    /// Base of the .spa file reader and writer: opens the file for reading when T is StreamReader
    /// and for writing otherwise, creating or truncating it. The subclass wraps m_FileHandle in
    /// m_readerWriter.
    /// </summary>
    public abstract class InputData<T> : IDisposable
    {
        protected T m_readerWriter;
        protected FileStream m_FileHandle;

        protected InputData(string fileName)
        {
            if (typeof(T) == typeof(StreamReader))
            {
                m_FileHandle = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            }
            else
            {
                m_FileHandle = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            }
        }

        public virtual void close()
        {
            m_FileHandle.Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_FileHandle.Dispose();
            }
        }
    }
}
