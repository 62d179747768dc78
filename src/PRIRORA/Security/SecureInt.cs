namespace PRIRORA.Security
{
	/// <summary>
	/// The int the save keeps coins and gems in
	/// </summary>
	public struct SecureInt
	{
		private int m_value;

		public SecureInt( int value )
		{
			m_value = value;
		}

		public static implicit operator int( SecureInt s )
		{
			return s.m_value;
		}
	}
}
