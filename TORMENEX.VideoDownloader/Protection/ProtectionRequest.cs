/*
 * Exposes one static Process call that takes text and a byte array and returns null for any input.
 * IsAvailable and IsReady both return true. The static constructor calls rKEqodyut before the
 * class is first used.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
namespace Protection
{
	[gfSB4uXRvfqbqvypxy.rfhu0FvNd1PYAwfcvS(ApplyToMembers=true, Exclude=true, StripAfterObfuscation=true)]
	internal class ProtectionRequest
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static byte[] Process(string text, byte[] data)
		{
			return default(byte[]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProtectionRequest()
		{
		}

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

		static ProtectionRequest()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
		}
	}
}
