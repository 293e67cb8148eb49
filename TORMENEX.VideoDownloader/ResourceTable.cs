/*
 * Declares four private structs with explicit layout, with sizes of 256, 32, 16 and 18 bytes and
 * no fields. It also holds a static dictionary from strings to ints. Each struct and the table
 * itself call rKEqodyut from their static constructors.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
internal class ResourceTable
{
	/// <summary>
	/// Pack=1 removes padding, so with no fields the Size value alone sets the footprint: 0x100 is
	/// 256 bytes, and the blocks below are 32, 16 and 18 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack=1, Size=0x100)]
	private struct Block256
	{
		static Block256()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}

	[StructLayout(LayoutKind.Explicit, Pack=1, Size=0x20)]
	private struct Block32
	{
		static Block32()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}

	[StructLayout(LayoutKind.Explicit, Pack=1, Size=0x10)]
	private struct Block16
	{
		static Block16()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}

	[StructLayout(LayoutKind.Explicit, Pack=1, Size=0x12)]
	private struct Block18
	{
		static Block18()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}

	/// <summary>
	/// Nothing in this class assigns indexes, so lookups on it throw NullReferenceException unless
	/// it is set first.
	/// </summary>
	internal static Dictionary<string, int> indexes;

	static ResourceTable()
	{
		A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
	}
}
