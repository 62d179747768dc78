// Stands in for DamienG's Crc32 (DamienG.Security.Cryptography): a HashAlgorithm giving the CRC-32/IEEE
// of the input as 4 big-endian bytes. The sum itself comes from the NuGet package System.IO.Hashing.
using System.Security.Cryptography;

namespace DamienG.Security.Cryptography
{
	public sealed class Crc32 : HashAlgorithm
	{
		readonly System.IO.Hashing.Crc32 m_crc = new System.IO.Hashing.Crc32();

		public Crc32() { HashSizeValue = 32; }

		public override void Initialize() { m_crc.Reset(); }

		protected override void HashCore(byte[] array, int ibStart, int cbSize)
		{
			m_crc.Append(new System.ReadOnlySpan<byte>(array, ibStart, cbSize));
		}

		/// <summary>Big-endian, so the hex of the bytes reads as the usual %08x sum.</summary>
		protected override byte[] HashFinal()
		{
			uint sum = m_crc.GetCurrentHashAsUInt32();
			return new byte[] { (byte)(sum >> 24), (byte)(sum >> 16), (byte)(sum >> 8), (byte)sum };
		}
	}
}
