namespace BLEConsole.Interfaces
{
	/// <summary>
	/// Property names are lower case, matching the BGLib event argument fields.
	/// </summary>
	public interface IAttributeValueEventArgs
	{
		/// <summary>
		/// Gets or sets the connection.
		/// </summary>
		byte connection { get; set; }

		/// <summary>
		/// Gets or sets the atthandle.
		/// </summary>
		ushort atthandle { get; set; }

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		byte type { get; set; }

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		byte[] value { get; set; }
	}
}
