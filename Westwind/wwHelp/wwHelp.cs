/*
 * Wraps a late-bound COM help object so .NET code can drive it. CreateInstance builds the COM
 * object from its ProgID. After that, every member passes a COM member name and its arguments
 * through wwUtils to the instance held in m_Inst. Results are cast straight to the .NET type, so
 * each COM member must return a value of that type. Topic and HelpForm return new wrappers around
 * COM sub-objects, so callers can move from the project to its current topic or form. GetTopics is
 * the one member that reshapes a result, turning the returned XML into data rows.
 */
using System;
using System.Data;             
using System.IO;
using Westwind.wwReflection.Tools;

namespace Westwind.wwHelp
{
    public class wwHelp : wwHelpComWrapper 
    {
        public wwHelp(object wwHelpInstance) 
        {
            m_Inst = wwHelpInstance;
        }

        /// <summary>
        /// Type.GetTypeFromProgID returns null when the ProgID is not registered.
        /// Activator.CreateInstance then throws on the null type, and the empty catch swallows that
        /// or any other creation failure. The method then returns null, so callers must check the
        /// result.
        /// </summary>
        public static wwHelp CreateInstance()
        {
            Type ComType = Type.GetTypeFromProgID("wwHelp.wwHelp");
            
            try
            {
                return new wwHelp(Activator.CreateInstance(ComType));
            }
            catch  {}

            return null;
        }

        #region Property Wrappers

       
        /// <summary>
        /// A new wwHelpTopic is built on every read around whatever "oTopic" returns at that
        /// moment, so two reads give two separate wrapper objects.
        /// </summary>
        public wwHelpTopic Topic
        {
            get { return new wwHelpTopic(wwUtils.GetPropertyCom(m_Inst,"oTopic"));  }
        }

        public wwHelpForm HelpForm
        {
            get { return new wwHelpForm(wwUtils.GetPropertyCom(m_Inst,"oForm")); }
        }

        #endregion

        #region Methods


        public bool OpenForm(string Pk,TopicTypes TopicType)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"OpenForm",Pk,TopicType);
        }
        public bool OpenForm(string Pk) 
        {
            return this.OpenForm(Pk,TopicTypes.Pk);
        }
        public void RunWizard(string WizardName)
        {
            // The COM method gets the wizard name plus a fixed false second argument; the form
            // wrapper's RunWizard sends an empty string there instead.
            wwUtils.CallMethodCom(m_Inst,"RunWizard",new object[2] {WizardName, false});
        }

        #region Properties

        /// <summary>
        /// Each property in this region reads or writes the named COM property on the same
        /// instance. A null COM value passes through the string casts as null, but unboxing null to
        /// bool in Error throws NullReferenceException.
        /// </summary>
        public string Filename
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cFileName");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cFileName",value);}
        }


        public string ErrorMsg
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cErrorMsg");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cErrorMsg",value); }
        }

        public bool Error
        {
            get { return (bool)wwUtils.GetPropertyCom(m_Inst,"lError");  }
            set { wwUtils.SetPropertyCom(m_Inst,"lError",value);}
        }

        public string AppStartPath
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cAppStartPath");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cAppStartPath",value);}
        }

        public string ProjectName
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cProjectName");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cProjectName",value);}
        }

        public string ProjectLanguage
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cProjectLanguage");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cProjectLanguage",value);}
        }

        public string OutputPath
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cOutputPath");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cOutputPath",value);}
        }

        public string ProjectPath
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cProjPath");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cProjPath",value);}
        }


        /// <summary>
        /// The company for a given project.
        /// </summary>
        public string ProjectCompany
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cProjCompany");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cProjCompany",value);}
        }


        /// <summary>
        /// The File name of an icon that's shown in the 
        /// project window of the help generator.
        /// </summary>
        public string ProjectIconFile
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"cProjectIconFile");  }
            set { wwUtils.SetPropertyCom(m_Inst,"cProjectIconFile",value);}
        }


        #endregion

        #region Public methods and functions

        /// <summary>
        /// Loads a Topic by primary key or other key field.
        /// </summary>
        /// <param name="Pk">Key value you're looking to load.</param>
        /// <param name="TopicType">The type of the key value sent in the PK key value.</param>
        public bool LoadTopic(string Pk,TopicTypes TopicType)
        {
            // TopicType is cast to int, so the COM side receives a plain number rather than a .NET
            // enum value.
            return (bool) wwUtils.CallMethodCom(m_Inst,"LoadTopic",Pk,(int) TopicType);
        }
        public bool LoadTopic(string Pk)
        {
            return this.LoadTopic(Pk,TopicTypes.Pk);
        }

        public bool SaveTopic()
        {
            // Passes a single fixed false argument to the COM SaveTopic.
            return (bool) wwUtils.CallMethodCom(m_Inst,"SaveTopic",new object[1] {false});
        }

        public bool NewTopic()
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"NewTopic");
        }
        
        public void DeleteTopic(bool DeleteChildren)
        {
            wwUtils.CallMethodCom(m_Inst,"DeleteTopic",DeleteChildren);
        }

        public bool IsTopic(string Pk)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"IsTopic",Pk);
        }

        public bool SaveTableAs(string Filename)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"SaveTableAs",new object[1] {Filename});
        }

        public bool Open(string Filename,bool Reopen, bool Silent)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"Open", Filename,Reopen,Silent);
        }

        public bool Open(string Filename) 
        {
            // Defaults Reopen to false and Silent to true, whereas the form wrapper's one-argument
            // Open uses Silent false.
            return this.Open(Filename,false,true);
        }

        public void Close()
        {
            wwUtils.CallMethodCom(m_Inst,"Close");
        }

        public void SetError(string Message)
        {
            wwUtils.CallMethodCom(m_Inst,"SetError",Message);
        }

        public string RenderTopic(string Pk)
        {
            return (string) wwUtils.CallMethodCom(m_Inst,"RenderTopic",Pk);
        }

        public string RenderTopic()
        {
            return this.RenderTopic("");
        }

        public string FormatHtml(string TopicText)
        {
            // A fixed false is sent as the second COM argument.
            return (string) wwUtils.CallMethodCom(m_Inst,"FormatHtml",TopicText,false);
        }

        public string GetHrefLink(string Title,string Pk,string ExtraTags,string Anchor)
        {
            return (string) wwUtils.CallMethodCom(m_Inst,"GetHrefLink",Title,Pk,ExtraTags,Anchor);
        }



        public string SetTemplate(string TopicType)
        {
            return (string) wwUtils.CallMethodCom(m_Inst,"SetTemplate",TopicType);
        }

        public string InsertSeeAlsoTopics()
        {
            return (string) wwUtils.CallMethodCom(m_Inst,"InsertSeeAlsoTopics");
        }

        public string InsertInheritanceTree()
        {
            // Sends a fixed empty string as the only argument.
            return (string) wwUtils.CallMethodCom(m_Inst,"InsertInheritanceTree","");
        }


        public bool Reindex()
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"Reindex");
        }


        public bool CreateProject(string ProjectFilename, string Title, string Company)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"CreateProject", ProjectFilename, Title, Company);
        }


        /// <summary>
        /// Returns the topic rows based on the fields and
        /// Where clause sent to the topics.
        /// </summary>
        public DataRowCollection GetTopics(string FieldList, string WhereClause, string Order)
        {
            // The COM call takes its arguments in a different order from this method: a fixed
            // "XML" first, then WhereClause, Order, FieldList and a fixed false. FieldList, which
            // comes first here, therefore goes fourth to COM.
            string Xml = (string) wwUtils.CallMethodCom(m_Inst,"GetTopics",new object[5] {"XML", WhereClause, Order, FieldList, false});

            DataSet XData  = new DataSet();

            // The returned value must be a string and not null, because StringReader throws
            // ArgumentNullException on null. ReadXml infers the tables from the XML itself.
            XData.ReadXml(new StringReader(Xml));
           
            // When the XML yields no table, the error is recorded on the COM object through
            // SetError and null is returned, so callers must check for null before using the rows.
            if (XData.Tables.Count <1)
            {
                this.SetError("Invalid result set");
                return null;
            }
                            
            // Only the first table's rows are returned; any further tables in the XML are dropped.
            return XData.Tables[0].Rows;
        }


        /// <summary>
        /// Returns properties of the object if you didn't expose the property through the interface
        /// </summary>
        public object GetProperty(string Property)
        {
            // The COM result is returned as it comes, whatever its type.
            return wwUtils.CallMethodCom(m_Inst,"GetProperty",new object[2] {Property, String.Empty});
        }


        /// <summary>
        /// Sets properties that are not otherwise exposed through the interface
        /// </summary>
        public void SetProperty(string Property, object Value)
        {
            // The COM setter gets the property name and the value.
            wwUtils.CallMethodCom(m_Inst,"SetProperty",new object[2] { 
                                              Property,
                                              Value
                                          });
        }

        /// <summary>
        /// Generates the HTML output for a project.
        /// </summary>
        public bool GenerateHtml()
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"GenerateHtml");
        }       
   
        public bool GenerateIndex()
        {
           return (bool) wwUtils.CallMethodCom(m_Inst,"GenerateIndex");
        }


        public bool GenerateToc(int LimitSize, bool AllowServerSearch, string IconFile)
        {
            // COM argument order is LimitSize, two fixed false values, IconFile, then
            // AllowServerSearch last. So GenerateToc(500, true, "icon.ico") sends 500, false,
            // false, "icon.ico", true.
            return (bool) wwUtils.CallMethodCom(m_Inst,"GenerateToc",new object[5] {LimitSize, false, 
                                                                                false, IconFile, AllowServerSearch});
        }

        /// <summary>
        /// Compiles the project.
        /// </summary>
        public bool CompileProject()
        {
            // Sends fixed arguments: false and an empty string.
            return (bool) wwUtils.CallMethodCom(m_Inst,"CompileProject", new object[2] {false,""});
        }


        #endregion
        #endregion

        }
}
