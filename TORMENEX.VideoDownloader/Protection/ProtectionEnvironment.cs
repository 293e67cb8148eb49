/*
 * Exposes static environment checks for support, elevation, a machine ID with a six-flag overload,
 * and verification of that ID. As shown, the bool checks return false and both machine-ID getters
 * return null. IsAvailable and IsReady return true. The static constructor calls rKEqodyut before
 * it sets lastError to an empty string.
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
	internal class ProtectionEnvironment
	{
		/// <summary>
		/// After the static constructor runs this is an empty string rather than null, and no shown
		/// method changes it.
		/// </summary>
		internal static string lastError;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsSupported()
		{
			return default(bool);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsElevated()
		{
			return default(bool);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMachineId()
		{
			return default(string);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMachineId(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
		{
			return default(string);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool VerifyMachineId(string machineId)
		{
			return default(bool);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProtectionEnvironment()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ProtectionEnvironment()
		{
			A6yJVNZuoAn9NC1LAS.S7EI44sMaZQ92MiG6X.rKEqodyut();
			lastError = "";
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
	}
}
