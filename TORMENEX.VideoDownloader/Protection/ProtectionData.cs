/*
 * Offers static byte-array operations named for validating, encoding, decoding and transforming
 * data, and for fetching public and internal data. As shown, every byte-array method returns null
 * and IsValid returns false, whatever the input. IsAvailable and IsReady return true. The static
 * constructor calls rKEqodyut and then sets emptyData.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Diagnostics.CodeAnalysis;
namespace Protection
{
	[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(ApplyToMembers=true, Exclude=true, StripAfterObfuscation=true)]
	internal class ProtectionData
	{
		/// <summary>
		/// A shared zero-length array, assigned in the static constructor, so it is non-null once
		/// any member of the class has been touched.
		/// </summary>
		internal static byte[] emptyData;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsValid(byte[] data)
		{
			// Returns false for every input, including null and empty arrays.
			return default(bool);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] Encode(byte[] data)
		{
			// Encode, Decode and Transform each return null for any input, so callers must check
			// for null before they read the result.
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] Decode(byte[] data)
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] Transform(byte[] data)
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] GetPublicData()
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static byte[] GetInternalData()
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProtectionData()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ProtectionData()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
			// Runs after the rKEqodyut call, so that call sees emptyData still null.
			emptyData = new byte[0];
		}

		/// <summary>
		/// IsAvailable and IsReady return true unconditionally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsAvailable()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsReady()
		{
			return true;
		}
	}
}
