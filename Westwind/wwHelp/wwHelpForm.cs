/*
 * Wraps the help tool's main COM form so .NET code can open projects, move between topics, switch
 * editor viewers, show status text and position the window. CreateInstance builds the form from
 * its ProgID, while the other constructor adopts an existing instance. Help and Config expose the
 * form's help and configuration objects as new wrappers from this namespace. The remaining members
 * pass a member name and arguments to the instance in m_Inst, casting or converting the result.
 */
using System;
using Westwind.wwReflection.Tools;

namespace Westwind.wwHelp
{
	public class wwHelpForm :wwHelpComWrapper 
	{

        /// <summary>
        /// Constructor to create the COM object from an existing COM instance.
        /// </summary>
		public wwHelpForm(object ComInstance)
		{
			m_Inst = ComInstance;
		}

        /// <summary>
        /// Returns null when the ProgID is not registered or creation fails, because the empty
        /// catch swallows the exception from the null type or from creation.
        /// </summary>
        public static wwHelpForm CreateInstance()
        {
            Type ComType = Type.GetTypeFromProgID("wwHelp.wwHelpForm");
            
            try
            {
                return new wwHelpForm(Activator.CreateInstance(ComType));
            }
            catch  {}

            return null;
        }

        #region Property Wrappers
        /// <summary>
        /// A new wwHelp wrapper is built on each read; Config below works the same way with
        /// wwHelpConfig.
        /// </summary>
        public wwHelp Help
        {
            get { return new wwHelp(wwUtils.GetPropertyCom(m_Inst,"oHelp")); }
        }

        public wwHelpConfig Config
        {
            get { return new wwHelpConfig(wwUtils.GetPropertyCom(m_Inst,"oConfig")); }
        }

        /// <summary>
        /// No prompt for file
        /// </summary>
        public bool NoOpenFile
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"lNoOpenFile"); }
            set { wwUtils.SetPropertyCom(m_Inst,"lNoOpenFile",value); }
        }

        /// <summary>
        /// No prompt for topic
        /// </summary>
        public bool NoOpenTopic
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"lNoOpenTopic"); }
            set { wwUtils.SetPropertyCom(m_Inst,"lNoOpenTopic",value); }
        }
        #endregion

        #region Method Wrappers

        /// <summary>
        /// Goes to a specific topic based on the key and type of key passed.
        /// </summary>
        /// <param name="Pk">Key value to load. By default this is the Pk global unique primary key value.</param>
        /// <param name="TopicType">Pk (global unique) or Key (specific Topic key)</param>
        public void GoTopic(string Pk,TopicTypes TopicType,bool NoSave, string JumpToAnchor)
        {
            // TopicType is passed as an int; NoSave and JumpToAnchor go to the COM method
            // unchanged.
            wwUtils.CallMethodCom(m_Inst,"GoTopic",Pk,(int) TopicType, NoSave, JumpToAnchor);
        }

        public void GoTopic() 
        {
            this.GoTopic("",TopicTypes.Pk,false,"");
        }

        public void GoTopic(string Pk)
        {
            // Uses a Pk key type, NoSave false and an empty anchor.
            this.GoTopic(Pk,TopicTypes.Pk,false,"");
        }

        /// <summary>
        /// Runs a named wizard in the wizard directory
        /// </summary>
        public void RunWizard(string WizardName)
        {
            // The second COM argument is a fixed empty string.
            wwUtils.CallMethodCom(m_Inst,"RunWizard",new object[2] {WizardName,String.Empty});
        }

        /// <summary>
        /// Opens a project.
        /// </summary>
        public bool Open(string Filename,bool Force,bool Silent)
        {
            return (bool) wwUtils.CallMethodCom(m_Inst,"Open",Filename,Force, Silent);
        }
        public bool Open(string Filename) 
        {
            // Defaults Force to false and Silent to false, unlike the help wrapper's one-argument
            // Open, which defaults Silent to true.
            return this.Open(Filename,false, false);
        }

        /// <summary>
        /// Closes the currently open project.
        /// </summary>
        public void CloseProject()
        {
            wwUtils.CallMethodCom(m_Inst,"CloseProject");
        }

  
        public void SaveTopic()
        {
            wwUtils.CallMethodCom(m_Inst,"SaveTopic",new object[1] {false});
        }

        public void DeleteTopic()
        {
            wwUtils.CallMethodCom(m_Inst,"DeleteTopic");
        }
        #endregion

        #region View Controller Methods

        /// <summary>
        /// Returns the active viewer (one of the Editor windows)
        /// </summary>
        public ViewerModes ViewerMode
        {
            get { 
                // Convert.ToInt32 turns whatever numeric type the COM property returns into an int
                // before the enum cast, so a boxed double 2.0 becomes the enum value 2.
                return (ViewerModes) Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst,"nViewMode"));
            }

            set {
                // Setting the mode does not write nViewMode. It calls AddViewer instead, so a
                // later read shows whatever mode the COM method left.
                this.AddViewer(value);
            }
        }


        /// <summary>
        /// Adds a viewer panel to the tab windows.
        /// </summary>
        public void AddViewer(ViewerModes ViewerMode)
        {
            wwUtils.CallMethodCom(m_Inst,"AddViewer",(int) ViewerMode);
        }
        #endregion


        #region Status Messages

        public StatusTypes StatusType
        {
            // The getter unboxes straight to StatusTypes, so the COM value must be boxed as the
            // enum's exact underlying type. The setter passes the enum value itself.
            get { return (StatusTypes) wwUtils.GetPropertyCom(m_Inst,"nStatusType"); }
            set { wwUtils.SetPropertyCom(m_Inst,"nStatusType",value); }
        }



        /// <summary>
        /// Shows a status message with various modes.
        /// </summary>
        public void StatusMessage(string Message,string Panel,int Percent, string Header)
        {
            wwUtils.CallMethodCom(m_Inst,"StatusMessage",new object[4] {Message, Panel, Percent, Header});
        }

        public void StatusMessage(string Message)
        {
            // Sends the message with an empty panel, an empty header and a percent of 0.
            this.StatusMessage(Message,"",0,"");
        }
        #endregion
        #region Form Manipulation Methods


        public bool AlwaysOntop
        {
            get { return (bool) wwUtils.GetPropertyCom(m_Inst,"AlwaysOntop");  }
            set { wwUtils.SetPropertyCom(m_Inst,"AlwaysOntop",value); }
        }

        public string Caption
        {
            get { return (string) wwUtils.GetPropertyCom(m_Inst,"Caption"); }
            set { wwUtils.SetPropertyCom(m_Inst,"Caption",value);}
        }

        public void ActivateBodyField()
        {
            wwUtils.CallMethodCom(m_Inst,"ActivateBodyField");
        }
        

        public void SetToolBar()
        {
            wwUtils.CallMethodCom(m_Inst,"SetToolbar");
        }

        #region Rather than override Form methods, we'll re-implement here
        public void Activate()
        {
            wwUtils.CallMethodCom(m_Inst,"Activate");
        }

        public void Show()
        {
            wwUtils.CallMethodCom(m_Inst,"Show");
        }
        public void Close()
        {
            wwUtils.CallMethodCom(m_Inst,"Close");
        }

        /// <summary>
        /// The position and size getters use Convert.ToInt32, so any numeric COM value converts to
        /// int; the setters pass the int unchanged.
        /// </summary>
        public int Top
        {
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst,"Top")); }
            set { wwUtils.SetPropertyCom(m_Inst,"Top",value); }
        }

        public int Left
        {
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst,"Left")); }
            set { wwUtils.SetPropertyCom(m_Inst,"Left",value); }
        }

        public int Width
        {
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst,"Width")); }
            set { wwUtils.SetPropertyCom(m_Inst,"Width",value); }
        }

        public int Height
        {
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst,"Height")); }
            set { wwUtils.SetPropertyCom(m_Inst,"Height",value); }
        }
        #endregion
        #endregion
    }
}
