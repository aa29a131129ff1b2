namespace Analysis.GUI {
	/// <summary>
	/// The kind of node a CurrentNodeImage was made from.
	/// </summary>
	public enum NODE_TYPE {
		TYPE_ELEMENT,
		TYPE_TEXT,
		TYPE_ATTRIBUTE
	}
}
