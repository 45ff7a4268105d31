/*
 * Base class for these COM wrappers. Subclasses store their COM object in m_Inst. Dispose calls
 * Release only while m_Inst is non-null; Release frees it with Marshal.ReleaseComObject and clears
 * the field.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection.Emit;

namespace Westwind.wwHelp
{
    public abstract class wwHelpComWrapper : IDisposable
    {
        protected object m_Inst = null;

        public object ComInstance
        {
            set
            {
                m_Inst = value;
            }
            get { return m_Inst; }
        }

        public void Release()
        {
            Marshal.ReleaseComObject(m_Inst);
            m_Inst = null;
        }

        public void Dispose()
        {
            if (m_Inst != null)
                Release();
        }

    }
}
