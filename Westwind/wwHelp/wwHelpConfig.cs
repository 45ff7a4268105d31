/*
 * Wraps a COM configuration object for the help tool. Values are reached either by key through the
 * indexer, which calls the COM GetValue and SetValue methods, or through typed properties mapped
 * to named COM properties. Load and Save forward to the COM object with a fixed false argument.
 * The wrapped instance comes from the constructor. After the parameterless constructor it must be
 * assigned through ComInstance before any member is used, since m_Inst stays null until then.
 */
using System;
using Westwind.wwReflection.Tools;

namespace Westwind.wwHelp
{
    public class wwHelpConfig : wwHelpComWrapper 
    {
        public wwHelpConfig(object ComInstance)
        {
            m_Inst = ComInstance;
        }

        public wwHelpConfig()
        {

        }

        #region Function Wrappers
        /// <summary>
        /// The getter returns the COM result unconverted, so callers cast it themselves; the setter
        /// passes the key, then the value.
        /// </summary>
        public object this[string index]
        {
            get { return wwUtils.CallMethodCom(m_Inst,"GetValue",index); }
            set { wwUtils.CallMethodCom(m_Inst,"SetValue",index,value); }
        }

        /// <summary>
        /// Load and Save each send a single fixed false argument and unbox the result to bool, so
        /// the COM methods must return a logical value.
        /// </summary>
        public bool Load()
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"Load",false);
        }

        public bool Save()
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"Save",false);
        }
        #endregion


        #region Property Wrappers

        /// <summary>
        /// The string properties cast directly, so a null COM value comes back as null; the bool
        /// properties throw NullReferenceException when unboxing null.
        /// </summary>
        public string LastFile
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cLastFile"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cLastFile",value);         }
        }
        public string LastTopic
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cLastTopic"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cLastTopic",value);         }
        }
        public string EditFont
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cEditFont"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cEditFont",value);         }
        }

        public string CodeFont
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cCodeFont"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cCodeFont",value);         }
        }

        public bool TabsOnBottom
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"lTabsOnBottom"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"lTabsOnBottom",value);         }
        }
        public string TemplateEditor
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cTemplateEditor"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cTemplateEditor",value);         }
        }
        public bool WordWrapImports
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"lWordWrapImports"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"lWordWrapImports",value);         }
        }

        /// <summary>
        /// Maps to the COM property cDotNetLanguageImports, whose name differs from this property's
        /// name.
        /// </summary>
        public string DotNetImportLanguage
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cDotNetLanguageImports"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cDotNetLanguageImports",value);         }
        }

        public string RecentList
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cRecentList"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cRecentList",value);         }
        }

        public int MaxRecent
        {
            // Convert.ToInt32 accepts any numeric COM value instead of requiring a boxed int. For
            // example, a boxed double 10.0 gives 10, and 2.5 rounds to the even value 2.
            get { return Convert.ToInt32( wwUtils.GetPropertyCom(m_Inst,"nMaxRecent")); }
            set  { wwUtils.SetPropertyCom(m_Inst,"nMaxRecent",value);}
        }

        public DateTime LastVersionCheck
        {
            // Unboxed directly, so the COM value must arrive as a boxed DateTime.
            get { return (DateTime) wwUtils.GetPropertyCom(m_Inst,"dLastVersionCheck"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"dLastVersionCheck",value);         }
        }

        public string SnagItOptions
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cSnagItOptions"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cSnagItOptions",value);         }
        }
        public bool UseSnagItForScreenCapture
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"lUseSnagItForScreenCapture"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"lUseSnagItForScreenCapture",value);         }
        }

        public string FtpServer
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cFtpServer"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cFtpServer",value);         }
        }

        public string FtpUsername
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cFtpUsername"); }
            set  { wwUtils.SetPropertyCom(m_Inst,"cFtpUsername",value);         }
        }



        #endregion 
    }
}
