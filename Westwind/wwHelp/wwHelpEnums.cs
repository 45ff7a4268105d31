namespace Westwind.wwHelp
{
	/// <summary>
	/// The kind of key a topic is looked up by: Pk (global unique) or Key (specific topic key).
	/// </summary>
	public enum TopicTypes
	{
		Pk,
		Key
	}

	/// <summary>
	/// The editor's viewer panels, as the help program numbers them.
	/// </summary>
	public enum ViewerModes
	{
	}

	/// <summary>
	/// The editor's status message kinds, as the help program numbers them.
	/// </summary>
	public enum StatusTypes
	{
	}
}
