// Stand-in for the Jet OLEDB provider (OleDb over SQLite): the error the data layers catch.
// Raised for the stand-in's own errors and for SQLite's, always with Jet's HRESULT E_FAIL as ErrorCode.
using System.Runtime.InteropServices;

namespace System.Data.OleDb
{
	public sealed class OleDbException : ExternalException
	{
		internal const int E_FAIL = unchecked((int)0x80004005);

		internal OleDbException(string message) : base(message, E_FAIL)
		{
		}
	}
}
