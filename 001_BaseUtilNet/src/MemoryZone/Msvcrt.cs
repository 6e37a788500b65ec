/*
 * Exposes the C runtime memcmp from msvcrt.dll: it compares countInBytes bytes of two blocks, and
 * zero means equal.
 */
using System.Runtime.InteropServices;

namespace BaseUtil.Net.MemoryZone
{
	internal static class Msvcrt
	{
		[DllImport("msvcrt.dll", EntryPoint = "memcmp", CallingConvention = CallingConvention.Cdecl)]
		public static extern int Memcmp(System.IntPtr a1, System.IntPtr a2, uint countInBytes);
	}
}
