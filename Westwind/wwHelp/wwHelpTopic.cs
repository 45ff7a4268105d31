using System;
using System.Reflection;
using Westwind.wwReflection.Tools;

namespace Westwind.wwHelp
{
    /// <summary>
    /// Typed wrapper over the late-bound COM topic held in m_Inst. Each property reads and writes
    /// the COM property named in its accessor, which is not always the C# property name.
    /// </summary>
    public class wwHelpTopic : wwHelpComWrapper
    {

		/// <summary>
		/// The COM instance is stored as given, so all reads and writes go to that object.
		/// </summary>
		public wwHelpTopic(object ComInstance)
		{
			m_Inst = ComInstance;
		}

		public object this[string index]
		{
			get { return wwUtils.GetPropertyCom(m_Inst,index); }
			set { wwUtils.SetPropertyCom(m_Inst, index, value); }
		}

        /// <summary>
        /// Navigation Field
        /// use: ::navigation::pk
        /// </summary>
        public string Pk
        {
            // A string cast passes a null COM value through as null, but throws if the COM value
            // is some other type.
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Pk"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Pk", value); }
        }

        /// <summary>
        /// Navigation Field
        /// use: ::navigation::parentpk
        /// </summary>
        public string ParentPk
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "ParentPk"); }
            set { wwUtils.SetPropertyCom(m_Inst, "ParentPk", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::topic
        /// </summary>
        public string Topic
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Topic"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Topic", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::body
        /// </summary>
        public string Body
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Body"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Body", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::type
        /// </summary>
        public string Type
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Type"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Type", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::external
        /// </summary>
        public bool External
        {
            // Unboxing to bool throws InvalidCastException when the COM value is null or not a
            // bool.
            get { return (bool)wwUtils.GetPropertyCom(m_Inst, "External"); }
            set { wwUtils.SetPropertyCom(m_Inst, "External", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::class
        /// </summary>
        public string Class
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Class"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Class", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::method
        /// </summary>
        public string Member
        {
            // Exposed as Member, but bound to the COM property named Method.
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Method"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Method", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::scope
        /// </summary>
        public string Scope
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Scope"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Scope", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::syntax
        /// </summary>
        public string Syntax
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Syntax"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Syntax", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::parameters
        /// </summary>
        public string Parameters
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Parameters"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Parameters", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::returns
        /// </summary>
        public string Returns
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Returns"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Returns", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::remarks
        /// </summary>
        public string Remarks
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Remarks"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Remarks", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::example
        /// </summary>
        public string Example
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Example"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Example", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::seealso
        /// </summary>
        public string SeeAlso
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "SeeAlso"); }
            set { wwUtils.SetPropertyCom(m_Inst, "SeeAlso", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::keywords
        /// </summary>
        public string Keywords
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Keywords"); }
            set { wwUtils.SetPropertyCom(m_Inst, "KeyWords", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::helpid
        /// </summary>
        public Int32 HelpId
        {
            // Convert.ToInt32 rounds half to even when the COM value is fractional, so 2.5 reads
            // back as 2 and 3.5 as 4.
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst, "HelpId")); }
            // Widened to double before the write. Every Int32 fits in a double exactly, so no
            // value is lost on the way out.
            set { wwUtils.SetPropertyCom(m_Inst, "HelpId", Convert.ToDouble(value)); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::sortorder
        /// </summary>
        public Int32 SortOrder
        {
            // Rounds the same way as HelpId, so 7.5 reads as 8 and 6.5 as 6.
            get { return Convert.ToInt32(wwUtils.GetPropertyCom(m_Inst, "SortOrder"));}
            set { wwUtils.SetPropertyCom(m_Inst, "SortOrder", Convert.ToDouble( value) ); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::updated
        /// </summary>
        public DateTime Updated
        {
            // Unboxing throws when the COM value is null or not a DateTime.
            get { return (DateTime)wwUtils.GetPropertyCom(m_Inst, "Updated"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Updated", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::followup
        /// </summary>
        public bool FollowUp
        {
            // Same bool unboxing rule as External: a null or non-bool COM value throws.
            get { return (bool)wwUtils.GetPropertyCom(m_Inst, "FollowUp"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Followup", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::signature
        /// </summary>
        public string Signature
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Signature"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Signature", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::assembly
        /// </summary>
        public string Assembly
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Assembly"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Assembly", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::namespace
        /// </summary>
        public string Namespace
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Namespace"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Namespace", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::inherits
        /// </summary>
        public string Inherits
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Inherits"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Inherits", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::inh_tree
        /// </summary>
        public string Inh_Tree
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Inh_Tree"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Inh_tree", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::implements
        /// </summary>
        public string Implements
        {
            get { return (string)wwUtils.GetPropertyCom(m_Inst, "Implements"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Implements", value); }
        }

        /// <summary>
        /// Help Metadata Field
        /// use: ::help_metadata::static
        /// </summary>
        public bool Static
        {
            // Same bool unboxing rule as External: a null or non-bool COM value throws.
            get { return (bool)wwUtils.GetPropertyCom(m_Inst, "Static"); }
            set { wwUtils.SetPropertyCom(m_Inst, "Static", value); }
        }

    }
}
